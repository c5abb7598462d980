// The scenes as Unity would load them: the objects, prefabs, inspector values and button wiring
// that the scripts of src/ find and take. Art is blank: sprites named after what they show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Each builder runs inside Engine.Frame after Application.LoadLevel has named its scene and
	/// every root of the previous scene has been destroyed.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["splash"] = Splash;
		Engine.scenes["game"] = Game;
		Engine.scenes["dotween"] = Dotween;
	}

	/// <summary>
	/// Twenty names with indexes 0 to 19. The level table in Game picks them modulo 20, and each
	/// flag sprite is named "flag " plus the entry.
	/// </summary>
	static readonly string[] countries = { "France", "Allemagne", "Espagne", "Italie", "Portugal", "Belgique", "Suisse", "Maroc", "Tunisie", "Algerie",
		"Senegal", "Japon", "Chine", "Bresil", "Canada", "Mexique", "Inde", "Egypte", "Grece", "Suede" };

	static void Splash()
	{
		var splash = new GameObject("splash").AddComponent<splachScreen>();
		splash.timeToWait = 3;
		splash.scene = "game";
		Btn("logo", UI("Canvas", null).transform, "Example Games", 0, 0, splash.redirectionWebPage);
	}

	/// <summary>
	/// Two cubes four units apart on x and a target at the origin. All three have plain Transforms,
	/// so the view prints their positions, rotations and scales.
	/// </summary>
	static void Dotween()
	{
		var basics = new GameObject("Basics").AddComponent<Basics>();
		basics.cubeA = new GameObject("cubeA").transform;
		basics.cubeB = new GameObject("cubeB").transform;
		basics.cubeA.position = new Vector3(-2, 0, 0);
		basics.cubeB.position = new Vector3(2, 0, 0);
		new GameObject("Sequences").AddComponent<Sequences>().target = new GameObject("target").transform;
	}

	/// <summary>
	/// This builder runs while Engine.loading is set, so AddComponent calls no Awake here. Every
	/// field assigned below is therefore in place before Engine.Frame wakes the new roots once the
	/// builder returns.
	/// </summary>
	static void Game()
	{
		// Camera.main finds the camera by this tag.
		new GameObject("Main Camera", typeof(Camera), typeof(shakeCamera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
		var sound = new GameObject("soundManager").AddComponent<soundManager>();
		sound.correctAnswer = new AudioClip { name = "correct" };
		sound.wrongAnswer = new AudioClip { name = "wrong" };
		sound.background = new AudioClip { name = "background" };
		var ad = new GameObject("AdManager").AddComponent<AdManager>();
		ad.gameID = "1000000";
		ad.isTestMode = true;
		var manager = new GameObject("buttonManager").AddComponent<button_events>();

		var prefabs = new GameObject("prefabs").transform;
		// An inactive parent keeps its children out of Wake, Start, Update and the view.
		// Instantiate copies each template's own activeSelf, which is still true, so a copy comes
		// out live.
		prefabs.gameObject.SetActive(false);
		var flag = Picture("flag", prefabs, "flag");
		var suggestion = Btn("suggestion", prefabs, "", 0, 0);
		// The listener targets this button's own trySuggestion. Instantiate rebinds it to the
		// copy's component, so each suggestion copy calls its own.
		suggestion.onClick.AddListener(suggestion.gameObject.AddComponent<trySuggestion>().trySug);
		var level = Own(Btn("level", prefabs, "", 0, 0), e => e.next);
		level.tag = "level";

		var ui = UI("UI", null).transform;
		// Home, Levels and Panel_Game sit at x 0, 1400 and 2800 under Container. The view drops UI
		// objects more than 700 from the centre unless something under them shows. For example,
		// with Container at x -1400, the back button of Levels lands at world x -250 and shows,
		// while Home's play button moves to -1400 and drops out.
		var container = UI("Container", ui, 0, 0, typeof(GENERATOR_PANELS)).transform;
		var home = UI("Home", container).transform;
		Label("title", home, "Flags Quiz", 0, 300);
		Btn("play", home, "Jouer", 0, 100, manager.levels);
		Btn("language", home, "Langue", -150, -50, manager.language);
		Btn("badge", home, "Badges", 150, -50, manager.badge);
		var sfx = Btn("sfx", home, "Effets", -150, -150, manager.stopSound_SFX);
		var music = Btn("music", home, "Musique", 150, -150, manager.stopSound_MAIN);
		Btn("web", home, "Example Games", 0, -250, () => manager.redirectionWebPage("https://www.facebook.com/ExampleGames"));
		// This is built by hand rather than with Btn, so the confirm popup becomes the button's
		// first child and its label the second.
		var reset = Own(Picture("reset", home, "button", 0, -350).gameObject.AddComponent<Button>(), e => e.displayResetData);
		var confirm = Popup("reset_confirm", reset.transform, "Effacer la progression ?");
		Label("label", reset.transform, "Reset");
		Own(Btn("reset_yes", confirm.transform, "Oui", -100, 0), e => e.resetData).GetComponent<button_events>().beginner_badge = Art("debutant");
		Own(Btn("reset_no", confirm.transform, "Non", 100, 0), e => e.closePopUp);
		var titleBadge = Label("title_badge", home, "pas de badge", 0, 200);
		var iconBadge = Picture("icon_badge", home, "debutant", 150, 200);

		var levels = UI("Levels", container, 1400).transform;
		Btn("back", levels, "Retour", -250, 350, manager.back);
		var menu = UI("Canvas", levels, 0, 0, typeof(GENERATOR_MENU)).GetComponent<GENERATOR_MENU>();
		menu.level_bt = level;
		menu.level_pointer = UI("level_pointer", menu.transform, -34, 250).transform;

		var game = UI("Panel_Game", container, 2800).transform;
		var levelText = Label("level_txt", game, "", -200, 350);
		var scoreText = Label("score_txt", game, "", 0, 350);
		var timerText = Label("timer_txt", game, "", 200, 350);
		UI("LEVEL", game);
		UI("SCORE", game);
		Btn("helper", game, "Carte d'aide", -150, -400, () => ad.ShowAd());
		var quit = Btn("quit", game, "Retour", 150, -400);
		Label("wrong", game, "Pas de publicite disponible", 0, -450).enabled = false;

		var language = Popup("Panel_language", ui, "Langue : Francais");
		Own(Btn("close_language", language.transform, "Fermer", 0, -300), e => e.closePopUp);
		var badges = Popup("Panel_badge", ui, "Badges");
		var names = new[] { "Bronze", "Argent", "Or", "Platine", "Diamant" };
		// Five RawImage slots named 2, 5, 8, 11 and 14 (3 * i + 2), placed 100 apart from x -200
		// to 200. Each gets one child named after its badge.
		var badgeList = names.Select((n, i) => UI((3 * i + 2).ToString(), badges.transform, -200 + 100 * i, 0, typeof(RawImage))).ToArray();
		for (int i = 0; i < names.Length; i++) UI(names[i], badgeList[i].transform);
		Own(Btn("close_badge", badges.transform, "Fermer", 0, -300), e => e.closePopUp);
		var quite = Popup("Quite", ui, "Quitter la partie ?");
		// Listeners run in the order they were added, so back runs before closePopUp, both on this
		// button's own button_events.
		Own(Btn("quit_yes", quite.transform, "Oui", -100, 0), e => e.back, e => e.closePopUp);
		Own(Btn("quit_no", quite.transform, "Non", 100, 0), e => e.closePopUp);

		var demo = new GameObject("GENERATOR_DEMO").AddComponent<GENERATOR_DEMO>();
		demo.demoBadgeList = Demo("demoBadgeList", home, "Tes badges sont ici", manager);
		demo.demoHelperCard = Demo("demoHelperCard", game, "Une pub elimine une mauvaise reponse", manager);
		demo.demoDeleteItemSuggesed = Demo("demoDeleteItemSuggesed", game, "Choisis le nom du drapeau", manager);
		demo.demoTimer = Demo("demoTimer", game, "Reponds avant la fin du temps", manager);

		var g = new GameObject("GENERATOR_GAME").AddComponent<GENERATOR_GAME>();
		quit.onClick.AddListener(g.returnButtonInGame);
		g.flag_obj = flag.gameObject;
		g.suggestion_bt = suggestion;
		g.condition_question_prefab = Picture("condition", prefabs, "question").gameObject;
		g.panel_result_win_obj = Result(prefabs, "Bravo !", "continue", "continuer");
		// The two result panels differ in title, action button name and tag. "Untagged" is the
		// default tag, so only the win button's tag is one of its own.
		g.panel_result_lose_obj = Result(prefabs, "Perdu !", "retry", "Untagged");
		g.flag_pointer = UI("flag_pointer", game, 0, 200).transform;
		g.suggestion_pointer = UI("suggestion_pointer", game, -100, 0).transform;
		g.condition_question_pointer = UI("condition_pointer", game, -135, -300).transform;
		g.condition_question_icon = new[] { Art("question"), Art("right"), Art("wrong") };
		g.stepX = 200;
		g.stepY = 100;
		g.questionProposed = new int[4];
		g.currentLevel_txt = levelText;
		g.current_score_txt = scoreText;
		g.timer_txt = timerText;
		g.levelDisabled = Art("locked");
		g.levelEnabled = Art("unlocked");
		g.BadgePlayer = badgeList;
		g.BadgePlayer_thumber = names.Select(Art).ToArray();
		g.currentBadge_txt = titleBadge;
		g.currentBadge_sprite = iconBadge.gameObject;
		// Fifteen levels. numberOfSuggestion is 4 + i / 6 in integer division: 4 for levels 0-5, 5
		// for 6-11 and 6 for 12-14. Timer falls from 20 at level 0 to 13 at level 14. Each level
		// takes six countries at (i + 3k) mod 20, so level 0 gets France, Italie, Suisse, Algerie,
		// Chine and Mexique. Each flag's six names start with its own country and step by 7 mod
		// 20; 7 and 20 share no factor, so the six differ. For France they are France, Maroc,
		// Canada, Allemagne, Tunisie and Mexique.
		g.levels = Enumerable.Range(0, 15).Select(i => new GENERATOR_GAME.Level_structer
		{
			name = i.ToString(), conditionForSucces = 3, numberOfQuestions = 4, numberOfSuggestion = 4 + i / 6, Timer = 20 - i / 2,
			flags = Enumerable.Range(0, 6).Select(k => (i + 3 * k) % countries.Length).Select(c => new GENERATOR_GAME.Flags_structer
			{
				countryFlag = Art("flag " + countries[c]),
				Fr = Enumerable.Range(0, 6).Select(k => countries[(c + 7 * k) % countries.Length]).ToArray()
			}).ToArray()
		}).ToList();
		menu.nomber_level = g.levels.Count;

		manager.sound_SFX_Obj = new[] { sfx.gameObject };
		// The chained assignment makes the enabled sprite and the button's overrideSprite the same
		// object. Both toggles therefore start on their "on" art, which the view prints ahead of
		// the base sprite.
		manager.sound_SFX_Enabled = sfx.GetComponent<Image>().overrideSprite = Art("sfx on");
		manager.sound_SFX_Disabled = Art("sfx off");
		manager.sound_MAIN_Obj = new[] { music.gameObject };
		manager.sound_MAIN_Enabled = music.GetComponent<Image>().overrideSprite = Art("music on");
		manager.sound_MAIN_Disabled = Art("music off");
	}

	/// <summary>
	/// Builds title &gt; frame under the given parent and returns the outer object named after the
	/// title, not the frame.
	/// </summary>
	static GameObject Result(Transform prefabs, string title, string action, string tag)
	{
		var frame = Picture("frame", UI(title, prefabs).transform, "panel").transform;
		Label("title", frame, title, 0, 150);
		Own(Btn(action, frame, action, -100, -100), e => e.InitGame).tag = tag;
		Own(Btn("back", frame, "Niveaux", 100, -100), e => e.back);
		Label("timeout", frame, "Temps ecoule !", 0, 50).enabled = false;
		var badge = UI("badge", frame, 0, -200);
		Picture("icon", badge.transform, "badge");
		Label("name", badge.transform, "");
		badge.SetActive(false);
		return frame.parent.gameObject;
	}

	static GameObject Demo(string name, Transform parent, string text, button_events manager)
	{
		var overlay = Popup(name, parent, text);
		Btn("close_" + name, overlay.transform, "OK", 0, -100, () => manager.closeDemo(name));
		return overlay;
	}

	/// <summary>
	/// At alpha 0 the view and Click skip the whole subtree, and interactable and blocksRaycasts
	/// are off as well. The popup stays hidden until something raises its alpha.
	/// </summary>
	static GameObject Popup(string name, Transform parent, string title)
	{
		var popup = UI(name, parent, 0, 0, typeof(CanvasGroup));
		var group = popup.GetComponent<CanvasGroup>();
		group.alpha = 0;
		group.interactable = group.blocksRaycasts = false;
		Label("title", popup.transform, title, 0, 100);
		return popup;
	}

	// A button with its own button_events, for the calls that read the button's tag, parent or children.
	static Button Own(Button button, params Func<button_events, UnityAction>[] calls)
	{
		var events = button.gameObject.AddComponent<button_events>();
		foreach (var call in calls) button.onClick.AddListener(call(events));
		return button;
	}

	static Button Btn(string name, Transform parent, string text, float x, float y, params UnityAction[] onClick)
	{
		var button = Picture(name, parent, "button", x, y).gameObject.AddComponent<Button>();
		Label("label", button.transform, text);
		foreach (var call in onClick) button.onClick.AddListener(call);
		return button;
	}

	static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		var label = UI(name, parent, x, y, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, Transform parent, string sprite, float x = 0, float y = 0)
	{
		var image = UI(name, parent, x, y, typeof(Image)).GetComponent<Image>();
		image.sprite = Art(sprite);
		return image;
	}

	/// <summary>
	/// Appending RectTransform makes the GameObject constructor create a RectTransform instead of a
	/// plain Transform. The local position is then set from x and y with z at 0, and a null parent
	/// leaves the object a root.
	/// </summary>
	static GameObject UI(string name, Transform parent, float x = 0, float y = 0, params Type[] components)
	{
		var go = new GameObject(name, components.Append(typeof(RectTransform)).ToArray());
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector2(x, y);
		return go;
	}

	/// <summary>
	/// Each call makes a fresh Sprite that holds only a name, so two calls with the same name give
	/// two distinct objects. The view prints that name.
	/// </summary>
	static Sprite Art(string name) => new Sprite { name = name };
}
