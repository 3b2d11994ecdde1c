// The scenes the scripts load, built in code as Unity would load them from scene files.
using System.Collections.Generic;
using SmartLocalization.Editor;
using ExitGames.UtilityScripts;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
	/// <summary>
	/// The stick command multiplies its X and Y by this, so 1 is a full deflection.
	/// </summary>
	public const float StickRadius = 100;

	public static void Register()
	{
		// 0, 2 and 5 are Unity's built-in layer numbers; the others come from Build.
		LayerMask.names[0] = "Default";
		LayerMask.names[2] = "Ignore Raycast";
		LayerMask.names[5] = "UI";
		LayerMask.names[Build.Ground] = "Ground";
		LayerMask.names[Fighters] = "Fighters";
		LayerMask.names[Weapons] = "Weapon";
		// These are the names the scripts pass to load a scene. MPLevel_1 is also the network
		// game's next level, so a finished match reloads the same arena.
		Host.RegisterScene("Preloader", () => Obj("Preloader", null, typeof(Preloader)));
		Host.RegisterScene("MainMenu_2", MainMenu);
		Host.RegisterScene("MPMenu", MPMenu);
		Host.RegisterScene("MPLobby", MPLobby);
		Host.RegisterScene("MPLevel_1", MPLevel);
	}

	static GameObject Camera()
	{
		var cam = Obj("Main Camera", null, typeof(Camera), typeof(GameCamera), typeof(Animator), typeof(ScreenShoot)).At(0, 0);
		// z -10 puts the camera in front of the scene at z 0; the positions NewMainMenu sends it
		// to share that z.
		cam.transform.localPosition = new Vector3(0, 0, -10);
		cam.tag = "MainCamera";
		return cam;
	}

	static Stick Stick(Transform parent) => Obj("Stick", parent).At(-500, -250).AddComponent<Stick>().Set("radius", StickRadius);

	static Timer Timer(Transform parent)
	{
		// The Timer component sits on the "Timer" parent, not on the text; MainMenu finds it by
		// that name.
		var text = Label("TimerText", Obj("Timer", parent).transform);
		text.gameObject.AddComponent<Animator>();
		return text.transform.parent.gameObject.AddComponent<Timer>().Set("timerText", text).Set("timerAnimator", text.GetComponent<Animator>())
			.Set("numberColor", Color.white).Set("goColor", Color.yellow);
	}

	static void WinText(Transform parent)
	{
		var panel = Panel("WinText", parent, false);
		var text = Label("WinWord", panel.transform);
		text.gameObject.AddComponent<Animator>();
		panel.gameObject.AddComponent<WinText>().Set("textField", text);
	}

	static void Loading(Transform parent)
	{
		var go = Obj("Loading", parent, typeof(Animator));
		Obj("LoadingImage", go.transform, typeof(RawImage));
		go.AddComponent<Loading>().Set("autoHide", true);
	}

	static GameObject Canvas() => Obj("Canvas", null);

	static void MainMenu()
	{
		var gcObject = Obj("GameController", null);
		var gc = gcObject.AddComponent<GameController>();
		var camera = Camera();
		var canvas = Canvas().transform;

		var controls = Panel("Controls", canvas, true);
		var stick = Stick(controls.transform);
		var gameUI = Panel("GameUI", canvas, false);
		gameUI.gameObject.SetActive(false);
		Obj("JumpButton", gameUI.transform, typeof(JumpButton));
		var push = Obj("PushButton", gameUI.transform);
		Obj("PushFill", push.transform, typeof(Image));
		push.AddComponent<PushButton>();
		var pauseButton = Button("PauseButton", gameUI.transform, () => gc.Pause()).gameObject;
		var gameTimer = Label("GameTimer", gameUI.transform);

		var pausePanel = Obj("PausePanel", canvas).Off();
		Button("ResumeButton", pausePanel.transform, () => gc.UnPause());
		Button("PauseMenuButton", pausePanel.transform, () => NewMainMenu.instance.StopGame());

		var mainMenuUI = Panel("MainMenuUI", canvas, false);
		var m = mainMenuUI.transform;
		Button<StartGameButton>("StartButton", m, b => b.OnClickButton());
		Button<OpenSettings>("SettingsButton", m, b => b.OnClick());
		Button<AchivementTrigger>("AchievementsButton", m, b => b.OnClick());
		Button<LeaderboardTrigger>("LeaderboardButton", m, b => b.OnClick());
		var roundsText = Label("RoundsText", m);
		var moneyText = Label("MoneyText", m);
		Obj("MoneyLabel", m, typeof(Text), typeof(MoneyLabelUpdater));
		var title = Obj("Title", m, typeof(Text), typeof(EaseLocalizeText), typeof(TextButtonTransition));
		title.GetComponent<EaseLocalizeText>().rus = "Стикмен";
		title.GetComponent<EaseLocalizeText>().eng = "Stickman";

		var nickEditor = Panel("NicknameEditor", canvas, true);
		nickEditor.gameObject.SetActive(false);
		var field = Obj("NicknameField", nickEditor.transform).AddComponent<InputField>();
		var nicknameEditor = nickEditor.gameObject.AddComponent<NicknameEditor>().Set("field", field);
		field.onEndEdit.AddListener(text => nicknameEditor.OnEnded());
		Button("ConfirmNicknameButton", nickEditor.transform, () => nicknameEditor.NicknameConfirmed());

		var settingsPanel = Panel("Settings", canvas, false);
		var s = settingsPanel.transform;
		var toggle = Obj("EffectsToggle", s).AddComponent<Toggle>();
		var settingsEditor = settingsPanel.gameObject.AddComponent<SettingsEditor>().Set("effectToogle", toggle);
		toggle.onValueChanged.AddListener(on => settingsEditor.ChangeEffects());
		Button("CloseSettingsButton", s, () => settingsEditor.CloseSettings());
		Button("EditNicknameButton", s, () => settingsEditor.EditNickname());
		var settings = settingsPanel.gameObject.AddComponent<Settings>();
		foreach (var tab in new[] { "game", "controll", "graphics", "sound" })
		{
			// For "game" this makes GamePanel and GameTab, set into the fields gameButton and
			// gamePanel.
			var panel = Obj(char.ToUpper(tab[0]) + tab.Substring(1) + "Panel", s).Off();
			settings.Set(tab + "Button", Button(char.ToUpper(tab[0]) + tab.Substring(1) + "Tab", s, null)).Set(tab + "Panel", panel);
		}

		var wardrobe = Obj("Garderobe", canvas).Off();
		var w = wardrobe.transform;
		// Items makes, for example, a UIMasks holder with UIMask0..UIMask2.
		var garderobe = wardrobe.AddComponent<GarderobeUI>().Set("nickName", Label("GarderobeNickname", w))
			.Set("masks", Items("UIMask", w)).Set("bodys", Items("UIBody", w)).Set("pants", Items("UIPants", w));
		Button("NextMask", w, () => garderobe.NextMask());
		Button("PrevMask", w, () => garderobe.PrevMask());
		Button("NextBody", w, () => garderobe.NextBody());
		Button("PrevBody", w, () => garderobe.PrevBody());
		Button("NextPants", w, () => garderobe.NextPants());
		Button("PrevPants", w, () => garderobe.PrevPants());
		Button("RandomButton", w, () => garderobe.Randomize());
		Button<BackToMainMenu>("CloseWardrobeButton", w, b => b.OnClick());
		Button<OpenShop>("WardrobeButton", m, b => b.OnClick());

		Shop(canvas);

		var coinsPanel = Panel("GetCoins", canvas, false);
		var getCoins = coinsPanel.gameObject.AddComponent<GetCoins>();
		var videoGet = Obj("VideoOffer", coinsPanel.transform);
		var geted = Obj("CoinsGot", coinsPanel.transform);
		getCoins.Set("videoGet", videoGet).Set("geted", geted).Set("getMoneyText", Label("CoinsText", geted.transform));
		Button("WatchVideoButton", videoGet.transform, () => getCoins.GetVideo());
		Button("CloseCoinsButton", coinsPanel.transform, () => getCoins.Close());
		Button("FreeCoinsButton", m, () => getCoins.ShowVideoGet());

		var moreGames = Obj("MoreGames", canvas, typeof(MoreGames));
		var ourGames = moreGames.AddComponent<OurGames>();
		ourGames.ourGames = Obj("OurGamesPanel", moreGames.transform).Off();
		ourGames.ourGamesRus = Obj("OurGamesPanelRus", moreGames.transform).Off();
		Button("StoreButton", moreGames.transform, () => ourGames.OpenUrl());

		var tutorial = Obj("Tutorial", canvas, typeof(CanvasGroup), typeof(TutorialUI));
		Button("CloseTutorialButton", tutorial.transform, () => tutorial.GetComponent<TutorialUI>().CloseTutorial());

		var levels = Obj("Levels", canvas);
		var content = Obj("LevelsContent", levels.transform);
		for (int i = 0; i < 3; i++) Obj("Level" + (i + 1), content.transform, typeof(Button), typeof(LevelButton));
		var halloween = Obj("HalloweenLevels", levels.transform);
		for (int i = 0; i < 2; i++) Obj("HLevel" + (i + 1), halloween.transform, typeof(Button), typeof(LevelButton));
		levels.AddComponent<Levels>().Set("levelsContent", content).Set("halloweenLevels", halloween);

		var gameEnd = Panel("GameEndUI", canvas, false);
		gameEnd.gameObject.SetActive(false);
		var e = gameEnd.transform;
		var gameEndUI = gameEnd.gameObject.AddComponent<GameEndUI>()
			.Set("gameTime", Label("EndGameTime", e)).Set("score", Label("EndScore", e)).Set("whoWin", Label("EndWinner", e))
			.Set("youWin", Label("YouWin", e, "YOU WIN").gameObject.Off()).Set("youLose", Label("YouLose", e, "YOU LOSE").gameObject.Off())
			.Set("draw", Label("Draw", e, "DRAW").gameObject.Off())
			.Set("nickNameBackground", Obj("NicknameBackground", e).AddComponent<Image>())
			.Set("winColor", Color.green).Set("loseColor", Color.red).Set("drawColor", Color.gray);
		Button("NextLevelButton", e, () => gameEndUI.LoadNextLevel());
		Button("EndMenuButton", e, () => gameEndUI.MainMenu());
		Button("DoubleCoinsButton", e, () => gameEndUI.MultMoney());

		Timer(canvas);
		WinText(canvas);
		Loading(canvas);

		var effects = Obj("GameEffects", null);
		effects.AddComponent<GameEffects>().Set("jumpEffect", Resources.Load("Effects/Jump")).Set("bloodEffect", Resources.Load("Effects/PlayerHit"))
			.Set("sparkEffect", Resources.Load("Effects/Sparks")).Set("bullet", Resources.Load("Weapons/Bullet"))
			.Set("touchEffect", Resources.Load("Effects/TouchSmoke")).Set("hitEffect", Resources.Load("Effects/PlayerHit"));

		var background = Obj("Background", null, typeof(SpriteRenderer));
		// The scene shows an instance of the menu level. LevelChanger's mainMenuLevel points at
		// the prefab, while currentLevel is the instance.
		var menuLevel = (GameObject)Object.Instantiate(Prefabs.MenuLevel);
		menuLevel.name = "MenuLevel";
		var changer = Obj("LevelChanger", null).AddComponent<LevelChanger>();
		changer.Set("mainMenuLevel", Prefabs.MenuLevel.GetComponent<LevelInfo>()).Set("levels", new List<LevelInfo>(Prefabs.Arenas))
			.Set("backgroundSprite", background.GetComponent<SpriteRenderer>());
		changer.currentLevel = menuLevel.GetComponent<LevelInfo>();

		var decor = Obj("Decor", null);
		Obj("RainbowLamp", decor.transform, typeof(SpriteRenderer), typeof(HSVColor));
		Obj("Rotator", decor.transform, typeof(RotateObject));
		var rig = Obj("CameraRig", decor.transform, typeof(CameraRotator)).GetComponent<CameraRotator>().Set("rotationSpeed", 2f);
		rig.rotationAngles = new[] { new Vector3(0, 0, 10) };
		Obj("Outline", decor.transform, typeof(SpriteRenderer), typeof(SpriteOutline));
		var blurred = Obj("Blurred", canvas, typeof(Image));
		blurred.GetComponent<Image>().material = new Material(Shader.Find("UI/Blur"));
		blurred.AddComponent<BlurSprite>();
		var lamps = new List<GameObject>();
		var lampHolder = Obj("Lamps", canvas);
		for (int i = 0; i < 3; i++) lamps.Add(Obj("Lamp" + i, lampHolder.transform, typeof(Image)).Off());
		lampHolder.AddComponent<LampActiver>().Set("lamps", lamps).Set("onEnded", new UnityEngine.Events.UnityEvent());
		var delayed = Obj("DelayedButton", canvas, typeof(Animator), typeof(Button));
		delayed.AddComponent<PlayAnim>().Set("autoStart", true).Set("startDelay", 1f).Set("animName", "Show");
		var scroll = Obj("ScrollList", canvas, typeof(ScrollRect));
		Obj("ListButton", scroll.transform, typeof(Button), typeof(ButtonInsideScrollList));

		var bots = new List<GameObject>();
		// Three offline bots dropped from y 30 at x -10, 0 and 10, inside the room (ceiling at 43,
		// ground at -9).
		for (int i = 0; i < 3; i++)
		{
			var bot = (GameObject)Object.Instantiate(Host.MakePrefab(null, () => Prefabs.Fighter("Bot", true, false, i + 1)));
			bot.name = "Bot" + (i + 1);
			bot.transform.position = new Vector3(-10 + i * 10, 30, 0);
			bots.Add(bot);
		}
		var follower = Obj("BotMarker", canvas, typeof(CanvasFollower));
		// Find("Head") depends on Fighter naming the head part "Head", directly under the root.
		follower.GetComponent<CanvasFollower>().Set("target", bots[0].transform.Find("Head")).Set("smooth", 10f);

		var menu = Obj("NewMainMenu", null).AddComponent<NewMainMenu>();
		// Same x as the menu level's WardrobeDoor (-22); the select-game spot at x 22 matches the
		// StartZone. ShownAtCamera compares against this exact value, so both take the one
		// variable.
		var garderobePos = new Vector3(-22, 0, -10);
		menu.gameObject.AddComponent<ShownAtCamera>().Set("shown", wardrobe).Set("position", garderobePos);
		menu.Set("garderobePos", garderobePos).Set("selectGamePos", new Vector3(22, 0, -10)).Set("mainCamera", camera)
			.Set("nickNameEditor", nickEditor).Set("settingsEditor", settingsPanel).Set("gameUI", controls).Set("mainMenuUI", mainMenuUI);

		gc.characters = bots;
		gc.skins = new List<GameObject> { Prefabs.Player, Prefabs.Player2 };
		gc.gameEndUI = gameEndUI;
		gc.androidJoystick = stick;
		// canvas.Find("Timer") depends on Timer(canvas) above naming its object "Timer".
		gc.Set("levelChanger", changer).Set("timer", canvas.Find("Timer").GetComponent<Timer>()).Set("GameUI", gameUI)
			.Set("pauseButton", pauseButton).Set("gameTimer", gameTimer).Set("roundsText", roundsText).Set("moneyText", moneyText)
			.Set("pausePanel", pausePanel);
	}

	static List<GameObject> Items(string name, Transform parent)
	{
		var list = new List<GameObject>();
		var holder = Obj(name + "s", parent);
		for (int i = 0; i < 3; i++) list.Add(Obj(name + i, holder.transform));
		return list;
	}

	/// <summary>A shop item: the first is free (an icon only); the others carry their price as the first child.</summary>
	static GameObject ShopItem(string name, Transform parent, int index)
	{
		var item = Obj(name + index, parent);
		// Prices rise by 100: item 1 shows 100, item 2 shows 200.
		if (index > 0) Label("Price", item.transform, (index * 100).ToString());
		Obj("Icon", item.transform, typeof(Image));
		return item;
	}

	static void Shop(Transform canvas)
	{
		var shop = Obj("Shop", canvas).transform;
		var shopUI = shop.gameObject.AddComponent<UIShop>();
		var skins = Obj("SkinItems", shop);
		var heads = Obj("HeadItems", shop);
		var bodys = Obj("BodyItems", shop);
		var pants = Obj("PantsItems", shop);
		var preview = Obj("Preview", shop);
		var listSkins = new List<GameObject>();
		var listHeads = new List<GameObject>();
		var listBodys = new List<GameObject>();
		var listPants = new List<GameObject>();
		// Two skins, each with a preview holding Heads, Bodys and Pants groups of three; listSkins
		// takes the previews, not the shop items.
		for (int i = 0; i < 2; i++)
		{
			ShopItem("Skin", skins.transform, i);
			var skin = Obj("PreviewSkin" + i, preview.transform);
			foreach (var part in new[] { "Heads", "Bodys", "Pants" })
			{
				var group = Obj(part, skin.transform);
				for (int j = 0; j < 3; j++) Obj(part + j, group.transform);
			}
			listSkins.Add(skin);
		}
		for (int i = 0; i < 3; i++)
		{
			listHeads.Add(ShopItem("Head", heads.transform, i));
			listBodys.Add(ShopItem("Body", bodys.transform, i));
			listPants.Add(ShopItem("Pants", pants.transform, i));
		}
		// Each tab is a button with a Halo; the shop is given its Image.
		Image Tab(string name, UnityEngine.Events.UnityAction click)
		{
			var b = Button(name, shop, click);
			b.gameObject.AddComponent<Halo>();
			return b.gameObject.AddComponent<Image>();
		}
		shopUI.Set("skins", skins).Set("heads", heads).Set("bodys", bodys).Set("pants", pants)
			.Set("listSkins", listSkins).Set("listheads", listHeads).Set("listbodys", listBodys).Set("listpants", listPants)
			.Set("buttonSkins", Tab("SkinsTab", () => shopUI.SetSkin())).Set("buttonHeads", Tab("HeadsTab", () => shopUI.SetHead()))
			.Set("buttonBodys", Tab("BodiesTab", () => shopUI.SetBody())).Set("buttonPants", Tab("PantsTab", () => shopUI.SetPant()))
			.Set("selector", Obj("Selector", shop)).Set("buyButton", Button("BuyButton", shop, () => shopUI.Buy()).gameObject);
		Button("NextItem", shop, () => shopUI.MoveNext());
		Button("PrevItem", shop, () => shopUI.MovePrev());
	}

	static void MPMenu()
	{
		var canvas = Canvas().transform;
		var menu = Obj("MPMainMenu", canvas).AddComponent<MPMainMenu>();
		var isOpen = Obj("OpenToggle", canvas).AddComponent<Toggle>();
		// The room-open toggle starts on.
		isOpen.isOn = true;
		menu.Set("roomName", Obj("RoomName", canvas).AddComponent<InputField>()).Set("isOpen", isOpen);
		Button("CreateButton", canvas, () => menu.CreateGame());
		Button("QuickMatchButton", canvas, () => menu.QuickMatch());
		Obj("ConnectionStatus", null, typeof(ShowStatusWhenConnecting));
		Obj("SupportLogger", null, typeof(SupportLogger));
		Loading(canvas);
	}

	static void MPLobby()
	{
		Camera();
		Prefabs.Room(Obj("Lobby", null).transform);
		var canvas = Canvas().transform;
		var gameUI = Panel("LobbyUI", canvas, false);
		var stick = Stick(gameUI.transform);
		Obj("MPJumpButton", gameUI.transform, typeof(MPJumpButton));
		Obj("PlayersCount", canvas, typeof(Text), typeof(PlayersCount));
		Obj("QuitOnEscape", null, typeof(QuitOnEscapeOrBack));
		var timer = Timer(canvas);
		var lobbyObject = Obj("MPLobby", null);
		// Fixed view IDs: 1 here and 2 to 5 in MPLevel, one per scene object, none shared.
		lobbyObject.AddComponent<PhotonView>().viewID = 1;
		lobbyObject.AddComponent<MPLobby>().Set("timerLabel", Label("TimerLabel", canvas)).Set("waitingPlayers", Label("WaitingPlayers", canvas))
			.Set("timer", timer).Set("gameTimer", Label("LobbyGameTimer", canvas)).Set("gameUI", gameUI).Set("joyStick", stick)
			.skins = new List<GameObject> { Prefabs.MPPlayer, Prefabs.MPPlayer };
		Loading(canvas);
	}

	static void MPLevel()
	{
		Camera();
		var level = (GameObject)Object.Instantiate(Host.MakePrefab(null, () => Prefabs.Level("MPArena", false, true).gameObject));
		level.name = "MPArena";
		// Level with mp true gave the arena, the gun and the crate their PhotonViews; the names
		// are the ones Level uses.
		level.GetComponent<PhotonView>().viewID = 3;
		level.transform.Find("MPGun").GetComponent<PhotonView>().viewID = 4;
		level.transform.Find("SyncCrate").GetComponent<PhotonView>().viewID = 5;
		var canvas = Canvas().transform;
		var gameUI = Panel("MPGameUI", canvas, false);
		gameUI.gameObject.SetActive(false);
		var stick = Stick(gameUI.transform);
		Obj("MPJumpButton", gameUI.transform, typeof(MPJumpButton));
		var gameTimer = Label("MPGameTimer", canvas);
		var pausePanel = Obj("MPPausePanel", canvas).Off();
		var loadingPlayers = Obj("LoadingPlayers", canvas);
		var board = Obj("Leaderboard", canvas, typeof(GridLayoutGroup));
		var endBoard = Obj("ScoreBoard", canvas, typeof(GridLayoutGroup));
		// No listener yet; one is added once the leaderboard exists.
		var doubleCoins = Button("MPDoubleCoinsButton", canvas, null);
		var game = Obj("MPGame", null);
		game.AddComponent<PhotonView>().viewID = 2;
		var mpGame = game.AddComponent<MPGame>().Set("timer", Timer(canvas)).Set("gameTimer", gameTimer).Set("gameUI", gameUI)
			.Set("pausePanel", pausePanel).Set("loadingPlayers", loadingPlayers).Set("leaderBoard", board).Set("leaderBoardText", Prefabs.LeaderboardText)
			.Set("nextLevelName", "MPLevel_1").Set("joyStick", stick).Set("currentLevel", level.GetComponent<LevelInfo>());
		mpGame.skins = new List<GameObject> { Prefabs.MPPlayer, Prefabs.MPPlayer };
		var leaderboard = game.AddComponent<MPLeaderboard>().Set("leaderBoard", endBoard).Set("leaderBoardText", Prefabs.LeaderboardText)
			.Set("multMoney", doubleCoins.gameObject).Set("money", Label("MPMoney", canvas));
		doubleCoins.onClick.AddListener(() => leaderboard.MultMoney());
		Button("MPPauseButton", canvas, () => mpGame.Pause());
		Button("MPResumeButton", pausePanel.transform, () => mpGame.ClosePause());
		Button("MPMenuButton", pausePanel.transform, () => leaderboard.MainMenu());
		WinText(canvas);
		Loading(canvas);
	}
}

/// <summary>
/// In Unity the wardrobe stands in the menu level where the camera goes, so it is on screen exactly while
/// GameCamera is sent there; with nothing drawn here, it is shown then and hidden otherwise.
/// </summary>
public class ShownAtCamera : MonoBehaviour
{
	public GameObject shown;
	public Vector3 position;

	private void Update()
	{
		// Runs every frame and needs GameCamera.instance set. Unity's Vector3 == allows a tiny
		// tolerance.
		shown.SetActive(GameCamera.instance.moveToPos && GameCamera.instance.movePos == position);
	}
}
