// The prefabs the scripts load or the scenes reference: fighters, arenas, weapons, effects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
	/// <summary>
	/// Indexed by Fighter's colour argument, so that argument must be 0..4; the second local player
	/// takes 1.
	/// </summary>
	public static readonly Color[] FighterColors = { Color.white, new Color(0.2f, 0.6f, 1), Color.green, new Color(1, 0.5f, 0), Color.red };
	public static GameObject Player, Player2, MPPlayer, MenuLevel, LeaderboardText;
	public static readonly List<LevelInfo> Arenas = new List<LevelInfo>();
	/// <summary>A jump gives the eleven parts (mass 1 each) about 10 u/s up in one step: a lift of about three units.</summary>
	const float JumpHeight = 5500;

	public static void Register()
	{
		// Cleared first so that starting the game again does not list each arena twice.
		Arenas.Clear();
		Host.MakePrefab("Rounded_Part", () =>
		{
			var go = Obj("Rounded_Part", null, typeof(SpriteRenderer), typeof(CircleCollider2D));
			go.layer = Fighters;
			return go;
		});
		// Each factory captures its own name, because a foreach variable is fresh on every pass,
		// so every effect is named after its path.
		foreach (var name in new[] { "Jump", "TouchSmoke", "PlayerHit", "Sparks", "Leaves", "Explosion" })
			Host.MakePrefab("Effects/" + name, () =>
			{
				var go = Obj(name, null, typeof(ParticleSystem), typeof(GameEffect));
				if (name == "Sparks") go.AddComponent<SparkEffect>().Set("particle", go.GetComponent<ParticleSystem>());
				return go;
			});
		Host.MakePrefab("Weapons/Bullet", () =>
		{
			var go = Obj("Bullet", null);
			// Gravity is off so projectiles fly straight. This line needs Body to leave a
			// Rigidbody2D on the object; otherwise attachedRigidbody is null.
			Body<CircleCollider2D>(go, 0.2f).attachedRigidbody.gravityScale = 0;
			go.AddComponent<Bullet>().damagedLayers = 1 << Fighters;
			return go;
		});
		Host.MakePrefab("Weapons/Rocket", () =>
		{
			var go = Obj("Rocket", null);
			Body<CircleCollider2D>(go, 0.3f).attachedRigidbody.gravityScale = 0;
			go.AddComponent<MPRocket>().damagedLayers = 1 << Fighters;
			return go;
		});
		// Same object name as Weapons/Bullet but a separate prefab: this one has a PhotonView and
		// MPBullet, and is loaded by the bare path "Bullet".
		Host.MakePrefab("Bullet", () =>
		{
			var go = Obj("Bullet", null, typeof(PhotonView));
			Body<CircleCollider2D>(go, 0.2f).attachedRigidbody.gravityScale = 0;
			go.AddComponent<MPBullet>().damagedLayers = 1 << Fighters;
			return go;
		});
		// No path, so this prefab is reached only through the field, never by loading it by name.
		Player = Host.MakePrefab(null, () => Fighter("Player", false, false, 0));
		Player2 = Host.MakePrefab(null, () => Fighter("Player_Blue", false, false, 1));
		MPPlayer = Host.MakePrefab("MPPlayer", () => Fighter("MPPlayer", false, true, 0));
		Host.MakePrefab("MPBot", () => Fighter("MPBot", true, true, 0));
		MenuLevel = Host.MakePrefab(null, () => Level("MenuLevel", true, false).gameObject);
		// The order here is the order of LevelChanger's level list, which copies Arenas.
		Arenas.Add(Host.MakePrefab(null, () => Level("Arena_1", false, false).gameObject).GetComponent<LevelInfo>());
		Arenas.Add(Host.MakePrefab(null, () => Level("Arena_2", false, false).gameObject).GetComponent<LevelInfo>());
		LeaderboardText = Host.MakePrefab(null, () => Obj("LeaderboardText", null, typeof(Text)));
	}

	/// <summary>
	/// One ragdoll part on the Fighters layer. Its collider is a circle of radius 0.5 or a unit
	/// box, scaled by w and h like the sprite. The damage flag picks whether hits on this part
	/// count.
	/// </summary>
	static Rigidbody2D Part(string name, Transform parent, float x, float y, float w, float h, bool circle, bool mp, bool damage, bool rounder)
	{
		var go = Obj(name, parent, typeof(SpriteRenderer)).At(x, y).Scaled(w, h);
		go.layer = Fighters;
		var rb = go.AddComponent<Rigidbody2D>();
		rb.drag = 1;
		if (circle) go.AddComponent<CircleCollider2D>().radius = 0.5f; else go.AddComponent<BoxCollider2D>();
		if (mp) go.AddComponent<MPBodyPart>().allowDamage = damage;
		else go.AddComponent<BodyPart>().allowDamage = damage;
		if (rounder) go.AddComponent<PartRounder>();
		return rb;
	}

	/// <summary>Hinges a part to the one it hangs from at its top (anchorY 0.5) or its bottom (-0.5).</summary>
	static void Join(Rigidbody2D part, Rigidbody2D to, float anchorY)
	{
		var joint = part.gameObject.AddComponent<HingeJoint2D>();
		joint.connectedBody = to;
		// The anchor is in the part's own units; every part is 1 tall, so ±0.5 is exactly its top
		// or bottom edge.
		joint.anchor = new Vector2(0, anchorY);
	}

	static List<GameObject> Garments(string kind, Transform parent)
	{
		var list = new List<GameObject>();
		// Three of each, named kind0 to kind2, parented to the part so they move with it.
		for (int i = 0; i < 3; i++) list.Add(Obj(kind + i, parent, typeof(SpriteRenderer)));
		return list;
	}

	/// <summary>A ragdoll fighter: a root tagged Player with eleven parts, label, colour, garderobe, weapons, physics.</summary>
	public static GameObject Fighter(string name, bool ai, bool mp, int colour)
	{
		var root = Obj(name, null);
		// Tagged Player even for bots and network fighters.
		root.tag = "Player";
		root.layer = Fighters;
		var parts = root.AddComponent<CharacterParts>();
		if (mp)
		{
			root.AddComponent<PhotonView>();
			root.AddComponent<MPCharacterParams>().Set("damagedLayers", (LayerMask)(1 << Fighters)).Set("worldLayers", (LayerMask)(1 << Ground));
			var controller = root.AddComponent<MPCharacterController>();
			controller.isAI = ai;
			controller.jumpHeight = JumpHeight;
			root.AddComponent<MPCharacterWeapons>();
		}
		else
		{
			root.AddComponent<CharacterParams>().Set("damagedLayers", (LayerMask)(1 << Fighters)).Set("worldLayers", (LayerMask)(1 << Ground));
			var controller = root.AddComponent<CharacterController>();
			controller.isAI = ai;
			controller.jumpHeight = JumpHeight;
			root.AddComponent<CharacterWeapons>();
		}
		var label = Obj("Label", root.transform, typeof(TextMesh)).GetComponent<TextMesh>();
		if (mp) root.AddComponent<MPNickname>().Set("textMesh", label); else root.AddComponent<Nickname>().Set("textMesh", label);
		// Random colour only for offline bots; characterColor is set either way.
		root.AddComponent<CharacterColor>().Set("colors", FighterColors).Set("randomColor", ai && !mp).characterColor = FighterColors[colour];

		// Layout from the root: head 2.5..3.5, upper spine 1.3..2.3, lower spine 0.3..1.3, upper
		// legs -0.7..0.3, feet -1.7..-0.7. That is about 5.2 units head to foot. The head hinges
		// at its bottom (2.5), 0.2 above the spine's top.
		parts.head = Part("Head", root.transform, 0, 3, 1, 1, true, mp, true, false);
		if (mp) parts.head.gameObject.AddComponent<MPHeadForcer>(); else parts.head.gameObject.AddComponent<HeadForcer>();
		parts.spineUpper = Part("SpineUpper", root.transform, 0, 1.8f, 0.4f, 1, false, mp, true, true);
		parts.spineLower = Part("SpineLower", root.transform, 0, 0.8f, 0.4f, 1, false, mp, true, true);
		// The upper and lower part of each limb share an empty parent, so the limb can be handled
		// as one transform.
		parts.leftHand = Obj("LeftHand", root.transform).transform;
		parts.leftHandUpper = Part("LeftHandUpper", parts.leftHand, -0.6f, 1.6f, 0.3f, 1, false, mp, false, true);
		parts.leftHandLower = Part("LeftHandLower", parts.leftHand, -0.6f, 0.7f, 0.3f, 1, false, mp, false, true);
		parts.rightHand = Obj("RightHand", root.transform).transform;
		parts.rightHandUpper = Part("RightHandUpper", parts.rightHand, 0.6f, 1.6f, 0.3f, 1, false, mp, false, true);
		parts.rightHandLower = Part("RightHandLower", parts.rightHand, 0.6f, 0.7f, 0.3f, 1, false, mp, false, true);
		parts.leftLeg = Obj("LeftLeg", root.transform).transform;
		parts.leftLegUpper = Part("LeftLegUpper", parts.leftLeg, -0.3f, -0.2f, 0.3f, 1, false, mp, false, true);
		parts.leftLegLower = Part("LeftLegLower", parts.leftLeg, -0.3f, -1.2f, 0.3f, 1, false, mp, false, true);
		parts.rightLeg = Obj("RightLeg", root.transform).transform;
		parts.rightLegUpper = Part("RightLegUpper", parts.rightLeg, 0.3f, -0.2f, 0.3f, 1, false, mp, false, true);
		parts.rightLegLower = Part("RightLegLower", parts.rightLeg, 0.3f, -1.2f, 0.3f, 1, false, mp, false, true);
		// Joints come after every part exists, since each joint names its neighbour.
		Join(parts.head, parts.spineUpper, -0.5f);
		Join(parts.spineUpper, parts.spineLower, -0.5f);
		// Upper limbs hang from their top edge off the spine.
		foreach (var limb in new[] { parts.leftHandUpper, parts.rightHandUpper }) Join(limb, parts.spineUpper, 0.5f);
		foreach (var limb in new[] { parts.leftLegUpper, parts.rightLegUpper }) Join(limb, parts.spineLower, 0.5f);
		Join(parts.leftHandLower, parts.leftHandUpper, 0.5f);
		Join(parts.rightHandLower, parts.rightHandUpper, 0.5f);
		Join(parts.leftLegLower, parts.leftLegUpper, 0.5f);
		Join(parts.rightLegLower, parts.rightLegUpper, 0.5f);
		foreach (var leg in new[] { parts.leftLegUpper, parts.rightLegUpper }) leg.gameObject.AddComponent<LegsMover>();
		// Part gave each foot either MPBodyPart or BodyPart, so the flag goes to whichever matches
		// mp; the cast gives both branches one type.
		foreach (var foot in new[] { parts.leftLegLower, parts.rightLegLower })
			(mp ? (Component)foot.GetComponent<MPBodyPart>() : foot.GetComponent<BodyPart>()).Set("makeSmoke", true);

		var masks = Garments("Mask", parts.head.transform);
		var bodys = Garments("Body", parts.spineUpper.transform);
		var pants = Garments("Pants", parts.spineLower.transform);
		Component garderobe = mp ? (Component)root.AddComponent<MPCharacterGarderobe>() : root.AddComponent<CharacterGarderobe>();
		garderobe.Set("masks", masks).Set("bodys", bodys).Set("pants", pants).Set("randomGardorebe", ai);
		// Only the network controller is told whether it drives a bot.
		if (mp) root.AddComponent<MPPhysicsController>().Set("isBot", ai); else root.AddComponent<PhysicsController>();
		root.AddComponent<SelfCollision>();
		return root;
	}

	/// <summary>
	/// A weapon lies at y -7, two above the ground's top at -9, on the Weapons layer. A 2 by 2
	/// pickup trigger, centred on it, reacts to fighters.
	/// </summary>
	static GameObject Weapon<T>(string name, Transform parent, float x) where T : Component
	{
		var go = Obj(name, parent, typeof(SpriteRenderer)).At(x, -7);
		go.layer = Weapons;
		Body<BoxCollider2D>(go, 1);
		var weapon = go.AddComponent<T>();
		var pickup = Trigger(name + "Pickup", go.transform, 0, 0, 2, 2);
		// Held, a weapon hangs along the arm pointing down, out beside the holder: its shots go into the ground.
		var muzzle = Obj("ShootingPos", go.transform).At(1.5f, 0);
		weapon.Set("pickUpTrigger", pickup).Set("shootingPos", muzzle.transform).Set("bulletSpeed", 3000f).Set("shootingSpeed", 0.5f).Set("offset", new Vector3(1.5f, -0.5f, 0));
		// Only MPAutomatic gets a PhotonView and the network pickup; any other T, MPRocketLauncher
		// included, gets the offline PickupTrigger.
		if (typeof(T) == typeof(MPAutomatic)) { go.AddComponent<PhotonView>(); pickup.AddComponent<MPPickupTrigger>().Set("weapon", weapon).Set("triggerMask", (LayerMask)(1 << Fighters)); }
		else pickup.AddComponent<PickupTrigger>().Set("weapon", weapon).Set("triggerMask", (LayerMask)(1 << Fighters));
		return go;
	}

	/// <summary>Ground, walls and a ceiling that keep the fighters in: inside, x -30..30 and y -9..43.</summary>
	public static void Room(Transform parent)
	{
		// Ground top at -19 + 20/2 = -9; the walls' inner faces at ±(35 - 5) = ±30; the ceiling's
		// bottom at 48 - 5 = 43.
		Solid("Ground", parent, 0, -19, 80, 20);
		// Walls span y -25..55, past the ground and the ceiling, so the corners are closed.
		Solid("WallLeft", parent, -35, 15, 10, 80);
		Solid("WallRight", parent, 35, 15, 10, 80);
		Solid("Ceiling", parent, 0, 48, 80, 10);
	}

	/// <summary>An arena: ground and walls, four spawn points, hazards, weapons, a turret, a crate, a bush, a laser.
	/// The menu level holds the start zone and the wardrobe door instead.</summary>
	public static LevelInfo Level(string name, bool menu, bool mp)
	{
		var root = Obj(name, null, typeof(Animator));
		if (mp) root.AddComponent<PhotonView>();
		var level = root.AddComponent<LevelInfo>();
		level.anim = root.GetComponent<Animator>();
		level.backgroundSprite = new Sprite { name = name + "Background" };
		level.levelColor = menu ? Color.white : new Color(1, 0.4f, 0.2f);
		Room(root.transform);
		level.spawnPoints = new Transform[4];
		// Spawn points at x -15, -5, 5 and 15, y -5: four units above the ground.
		for (int i = 0; i < 4; i++) level.spawnPoints[i] = Obj("SpawnPoint" + i, root.transform, typeof(SpawnPoint)).At(-15 + i * 10, -5).transform;
		// The menu level stops here: no crate, bush, laser, hazards or weapons.
		if (menu)
		{
			Trigger("StartZone", root.transform, 22, -6, 4, 6).AddComponent<GameTrigger>().Set("triggerMask", (LayerMask)(1 << Fighters));
			Trigger("WardrobeDoor", root.transform, -22, -6, 4, 6).AddComponent<GarderobeTrigger>().Set("triggerMask", (LayerMask)(1 << Fighters));
			return level;
		}
		// The crate is 3 tall and centred at -7.5, so it rests on the ground (bottom at -9). It is
		// on the Ground layer, which is the fighters' worldLayers.
		var crate = Obj("Crate", root.transform, typeof(SpriteRenderer), typeof(Explodable)).At(-27, -7.5f);
		crate.layer = Ground;
		crate.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
		var bush = Obj("Bush", root.transform, typeof(SpriteRenderer)).At(10, -8);
		bush.AddComponent<BoxCollider2D>().isTrigger = true;
		bush.AddComponent<Bush>().Set("spriteRenderer", bush.GetComponent<SpriteRenderer>()).Set("bushes", new List<Sprite> { new Sprite { name = "Bush0" }, new Sprite { name = "Bush1" } });
		Obj("Laser", root.transform, typeof(Laser)).At(-29, 10);
		// The network arena returns here with one gun, a synced crate and network spikes. The
		// MPLevel scene looks up the names MPGun and SyncCrate to set their view IDs.
		if (mp)
		{
			Weapon<MPAutomatic>("MPGun", root.transform, -8);
			var box = Obj("SyncCrate", root.transform, typeof(PhotonView)).At(8, -7.5f);
			Body<BoxCollider2D>(box, 2);
			box.AddComponent<MPSyncObject>();
			Trigger("MPSpikes", root.transform, -21, -8.5f, 4, 1).AddComponent<MPKillerTrigger>().Set("triggerMask", (LayerMask)(1 << Fighters));
			return level;
		}
		// Spikes 1 tall, centred at -8.5, lie on the ground (-9..-8).
		Trigger("Spikes", root.transform, -21, -8.5f, 4, 1).AddComponent<KillerTrigger>().Set("triggerMask", (LayerMask)(1 << Fighters));
		Trigger("Saw", root.transform, 27, -6, 2, 2).AddComponent<KillerTrigger>().Set("triggerMask", (LayerMask)(1 << Fighters)).Set("killer", false);
		Weapon<Automatic>("Gun", root.transform, -8);
		Weapon<MPRocketLauncher>("RocketLauncher", root.transform, -24);
		var turret = Obj("Turret", root.transform).At(0, 12);
		turret.AddComponent<BoxCollider2D>();
		// The muzzle sits one unit below the turret.
		turret.AddComponent<Turret>().Set("shootingPos", Obj("Muzzle", turret.transform).At(0, -1).transform).Set("shootSpeed", 3f).Set("bulletSpeed", 2000f);
		return level;
	}
}
