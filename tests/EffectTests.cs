/*
 * Drives the started game with typed commands and direct calls to check localization, visual
 * effects, pooled effects and the Photon utility scripts. Each test first gets past the first
 * start with ToMenu, then reads state through the shared Play helpers, which take the first object
 * with a given name. Every timed assertion depends on the waits, frames or Host.Run calls just
 * before it.
 */
using System.Globalization;
using System.Linq;
using ExitGames.Client.GUI;
using ExitGames.UtilityScripts;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EffectTests : Play
{
	[Fact]
	public void Language_TextsFollowIt_OurGamesShowsTheSystemLanguagesPanelAndOpensTheStore()
	{
		ToMenu();
		Assert.Equal("Stickman", Find<Text>("Title").text);
		LanguageManager.Instance.ChangeLanguage("ru-RU");
		Assert.Equal("Стикмен", Find<Text>("Title").text);
		Assert.True(Obj("OurGamesPanel").activeSelf);
		Do("click StoreButton");
		Assert.True(Logged("OpenURL https://play.google.com/store/apps/developer?id=LanbeRia"));
		var culture = CultureInfo.CurrentUICulture;
		// The UI culture would carry over to later tests on the same thread, so finally restores
		// it even when an assertion fails.
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		try
		{
			// The Russian panel appears only after a restart under a Russian UI culture, not after
			// the language manager switched, so the panel is chosen at start-up from the system
			// culture.
			Restart();
			Do("wait 1");
			Assert.True(Obj("OurGamesPanelRus").activeSelf);
			Assert.False(Obj("OurGamesPanel").activeSelf);
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void EffectsAndTransitions()
	{
		ToMenu();
		var menu = Find<CanvasGroup>("MainMenuUI");
		Assert.Equal(1, menu.alpha);
		Assert.True(menu.blocksRaycasts);
		Assert.Equal("Hide", Find<Animator>("Loading").state);
		// Two rounded joint pieces are expected under the upper left leg, so a third spawned copy
		// would fail this count.
		Assert.Equal(2, Parts(Player).leftLegUpper.transform.Cast<Transform>().Count(t => t.name == "Rounded_Part(Clone)"));
		Assert.True(Find<Button>("DelayedButton").interactable);
		Assert.Equal(1f, Find<SpriteRenderer>("Outline").Get<MaterialPropertyBlock>("block").GetFloat("_Outline"));
		Assert.Equal("Sprites/Default", Find<Image>("Blurred").material.name);
		Color before = Find<SpriteRenderer>("RainbowLamp").color;
		Quaternion turn = Obj("Rotator").transform.rotation;
		Do("wait 0.5");
		Assert.NotEqual(before, Find<SpriteRenderer>("RainbowLamp").color);
		Assert.NotEqual(turn.eulerAngles, Obj("Rotator").transform.rotation.eulerAngles);
		// The camera rig must rest tilted between 1 and 10 degrees about z.
		Assert.InRange(Obj("CameraRig").transform.eulerAngles.z, 1, 10);
		Assert.True(Vector3.Distance(Obj("BotMarker").transform.position, Parts(GameController.instance.characters[0]).head.position) < 0.5f);
		Assert.Contains(Obj("Lamps").transform.Cast<Transform>(), l => l.gameObject.activeSelf);
		Do("click CloseTutorialButton", "wait 0.5");
		Assert.False(Obj("Tutorial").activeSelf);

		Enter(Parts(Player).rightLegLower, "StartZone");
		Do("wait 3");
		// With time scale at zero the timer must still count down to 2 within 1.2 s, so it has to
		// run on unscaled time.
		Time.timeScale = 0;
		Find<Timer>("Timer").Play(3, 0.5f);
		Do("wait 1.2");
		Assert.Equal("2", Find<Text>("TimerText").text);
		Time.timeScale = 1;
		var explosion = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Explosion"));
		Do("wait 1");
		Assert.True(explosion.activeSelf);
		Do("wait 1.1");
		Assert.False(explosion.activeSelf);
		// The explosion showed after 1 s and hid after 2.1 s; the next spawn of the prefab must
		// hand back that same object, so the pool reuses inactive copies.
		Assert.Same(explosion, PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Explosion")));
		var sparks = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Sparks"));
		// One frame lets the sparks take their trail color from the current level.
		Host.Frame();
		Assert.Equal(LevelChanger.instance.currentLevel.levelColor, sparks.GetComponent<ParticleSystem>().trails.colorOverLifetime);
		Enter(Parts(Player).rightLegLower, "Bush");
		Assert.Contains(Host.Objects, g => g.name == "Leaves(Clone)" && g.activeSelf);
		var laser = Obj("Laser").transform;
		// Both values are rounded to three decimals, so the laser's x scale must be 59 within
		// 0.0005.
		Assert.Equal(59, laser.localScale.x, 3);
		WinText.instance.Show();
		Do("wait 1");
		// The shown word only has to occur somewhere in the word list file.
		Assert.Contains(Find<Text>("WinWord").text, System.IO.File.ReadAllText("Resources/WinWords.txt"));
		Assert.Equal(1, Find<CanvasGroup>("WinText").alpha);
	}

	[Fact]
	public void PunUtilityScripts()
	{
		ToMenu();
		Do("click StartButton", "wait 3");
		Assert.True(Logged("SupportLogger: state"));
		Do("press MPJumpButton");
		Restart();
		Do("wait 3");
		var list = Find<ScrollRect>("ScrollList");
		((IPointerDownHandler)Find<ButtonInsideScrollList>("ListButton")).OnPointerDown(new PointerEventData());
		Assert.False(list.enabled);
		Do("press ListButton");
		Assert.True(list.enabled);
		var title = Find<TextButtonTransition>("Title");
		title.OnPointerEnter(new PointerEventData());
		Assert.Equal(title.HoverColor, Find<Text>("Title").color);
		title.OnPointerExit(new PointerEventData());
		Assert.Equal(title.NormalColor, Find<Text>("Title").color);
		GizmoTypeDrawer.Draw(Vector3.zero, GizmoType.WireCube, Color.red, 1);
		Assert.Equal(Color.red, Gizmos.color);
		// The replace puts "friend" before the tab, so a fresh FriendInfo must print nothing
		// before its tab.
		Assert.Equal("friend\t is: offline", new FriendInfo().ToString().Replace(string.Empty + "\t", "friend\t"));
	}
}
