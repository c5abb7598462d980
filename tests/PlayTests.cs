/*
 * Drives the game's scenes frame by frame through the Scenes, Engine and Program harness, then
 * checks what a player would see after each click, key press or wait. The constructor gives every
 * test a fresh preferences file and level 0. Each test loads a scene with Load, acts with Click,
 * Answer or Engine.Press, and advances simulated time with Wait. The shared getters look up the
 * live GENERATOR_GAME object by name, so they only work once a scene that contains it has loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// One test for each thing a player does, on the scenes that `play` builds, then the rules those rest on.
public class PlayTests
{
	/// <summary>
	/// Runs once, before the first test instance, so every scene name is known to
	/// Application.LoadLevel.
	/// </summary>
	static PlayTests() => Scenes.Register();

	public PlayTests()
	{
		// xUnit builds a new instance per test, so each test gets its own temporary file and saved
		// keys such as bestLevel and demo never carry over between tests.
		PlayerPrefs.path = Path.GetTempFileName();
		// The field is static and outlives scene loads, so it is reset by hand here.
		GENERATOR_GAME.currentLevel = 0;
	}

	static void Wait(float seconds)
	{
		// Steps until the summed Program.Step reaches the requested time, so a wait can overshoot
		// by up to one step, plus float rounding.
		for (float t = 0; t < seconds; t += Program.Step) Engine.Frame(Program.Step);
	}

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// Lets the new scene run its first frames, so its objects exist before the test looks them
		// up.
		Wait(0.1f);
	}

	static void Click(string name)
	{
		// Program.Click returns false when nothing by that name was clicked, and the name becomes
		// the failure message; the half second after it lets the screen slides settle.
		Assert.True(Program.Click(name), name);
		Wait(0.5f);
	}

	static void Play(int level)
	{
		// Menu, then level list, then the level button, which is named by its zero-based index.
		Load("game");
		Click("play");
		Click(level.ToString());
	}

	static GENERATOR_GAME Game => GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>();
	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	/// <summary>
	/// Unity's bool conversion drops null or destroyed entries, leaving the names of the live
	/// suggestion buttons.
	/// </summary>
	static string[] Suggestions => Game.flagSuggested.Where(f => f).Select(f => f.name).ToArray();
	/// <summary>
	/// With right true, picks the first suggestion equal to the current flag; otherwise the first
	/// that differs. First throws if no such suggestion exists.
	/// </summary>
	static void Answer(bool right) => Click(Suggestions.First(n => (n == Game.currentFlag) == right));
	/// <summary>
	/// Null while no Panel_result is found; otherwise the title text at child path 0/0.
	/// </summary>
	static string Result => GameObject.Find("Panel_result")?.transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
	static bool Open(string name) => Find<Button>(name).interactable;

	/// <summary>
	/// Compares the summed absolute differences of x, y and z, so tweened values only need to be
	/// close.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) =>
		Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 0.2f, $"{actual} is not {expected}");

	static string Output(Action action)
	{
		var console = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		action();
		Console.SetOut(console);
		return text.ToString();
	}

	[Fact]
	public void Splash_loads_the_game_after_its_time_and_its_logo_opens_the_web_page()
	{
		Load("splash");
		// The logo click prints an open command to the console, which Output captures.
		Assert.Contains("open https://www.facebook.com/ExampleGames", Output(() => Click("logo")));
		// The game scene must not have loaded after two seconds but must have loaded by three.
		Wait(2);
		Assert.Null(GameObject.Find("GENERATOR_GAME"));
		Wait(1);
		Assert.NotNull(GameObject.Find("GENERATOR_GAME"));
	}

	[Fact]
	public void Level_buttons_stand_two_a_row_and_are_the_menu_that_the_game_locks()
	{
		Load("game");
		var buttons = GameObject.Find("Canvas").transform.Cast<Transform>().Where(t => t.GetComponent<Button>()).ToArray();
		// Button names are zero-based, while their labels read from 1 to 15.
		Assert.Equal(Enumerable.Range(0, 15).Select(i => i.ToString()), buttons.Select(b => b.name));
		Assert.Equal(Enumerable.Range(1, 15).Select(i => i.ToString()), buttons.Select(b => b.GetComponentInChildren<Text>().text));
		// Buttons 0 and 1 share a row and buttons 0 and 2 share a column, which gives two buttons
		// per row.
		Assert.Equal(buttons[0].localPosition.y, buttons[1].localPosition.y);
		Assert.Equal(buttons[0].localPosition.x, buttons[2].localPosition.x);
		Assert.Equal(buttons.Select(b => b.gameObject), Game.levelsMenu);
	}

	[Fact]
	public void Screens_slide_and_escape_goes_back_or_opens_quite_in_the_game()
	{
		Load("game");
		var container = GameObject.Find("Container").transform;
		Click("play");
		Wait(0.5f);
		Assert.Equal(2, Game.interface_Game);
		// Screens sit 1400 units apart: interface 1 at x 0, 2 at -1400, 3 at -2800.
		Assert.InRange(container.localPosition.x, -1400, -1399);
		Engine.Press(KeyCode.Escape);
		Wait(1);
		Assert.Equal(1, Game.interface_Game);
		Assert.InRange(container.localPosition.x, -1, 1);
		Click("play");
		Click("0");
		Assert.Equal(3, Game.interface_Game);
		Assert.InRange(container.localPosition.x, -2800, -2790);
		Engine.Press(KeyCode.Escape);
		Wait(0.1f);
		// In a level, Escape opens the Quite panel instead of sliding back, so the interface stays
		// at 3.
		Assert.Equal(1, Find<CanvasGroup>("Quite").alpha);
		Assert.Equal(3, Game.interface_Game);
	}

	[Fact]
	public void Progress_opens_the_levels_won_and_outlives_the_run()
	{
		Load("game");
		Assert.True(Open("0"));
		Assert.False(Open("1"));
		Assert.Equal("locked", Find<Image>("1").overrideSprite.name);
		Click("play");
		Click("0");
		// Level 0 is won with three right answers; reloading the scene then shows that the unlock
		// was saved.
		for (int i = 0; i < 3; i++) Answer(true);
		Load("game");
		Assert.True(Open("1"));
		Assert.False(Open("2"));
	}

	[Fact]
	public void A_level_shows_a_flag_its_names_and_the_score_row()
	{
		Play(0);
		var level = Game.levels[0];
		Assert.Equal("flag " + Game.currentFlag, GameObject.Find("LEVEL").transform.GetChild(0).GetComponent<Image>().sprite.name);
		Assert.Equal(level.numberOfSuggestion, Suggestions.Distinct().Count());
		Assert.Equal(level.numberOfQuestions, GameObject.Find("SCORE").transform.childCount);
		Assert.Equal("Level1", Game.currentLevel_txt.text);
		Assert.Equal("0/3", Game.current_score_txt.text);
	}

	[Fact]
	public void Each_question_asks_a_new_flag_with_its_right_name_among_the_suggestions()
	{
		Play(0);
		var asked = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			asked.Add(Game.currentFlag);
			Assert.Contains(Game.currentFlag, Suggestions);
			Answer(i % 2 == 0);
		}
		Assert.Equal(4, asked.Distinct().Count());
	}

	[Fact]
	public void A_right_answer_scores_and_a_wrong_one_shakes_the_camera()
	{
		Play(0);
		Answer(true);
		Assert.Equal(1, Game.current_score);
		Assert.Equal("right", Game.condition_question[0].GetComponent<Image>().sprite.name);
		Assert.Contains("played correct", Engine.View());
		// Program.Click skips the half-second wait, so the shake can be seen while it is still
		// moving.
		Assert.True(Program.Click(Suggestions.First(n => n != Game.currentFlag)));
		Wait(0.1f);
		Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
		Wait(1);
		// The camera rests at (0, 0, -10) and is back there within a second.
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
		Assert.Equal(1, Game.current_score);
		Assert.Equal("wrong", Game.condition_question[1].GetComponent<Image>().sprite.name);
		Assert.Contains("played wrong", Engine.View());
	}

	[Fact]
	public void Winning_level_three_unlocks_the_next_and_gives_the_first_badge()
	{
		// Starting with bestLevel 2 unlocks button 2; winning it raises bestLevel to 3, unlocks
		// button 3 and earns the Bronze badge.
		PlayerPrefs.SetInt("bestLevel", 2);
		Play(2);
		for (int i = 0; i < 3; i++) Answer(true);
		Assert.Equal("Bravo !", Result);
		Assert.Equal("Bronze", GameObject.Find("Panel_result").transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text);
		Assert.Equal(3, PlayerPrefs.GetInt("bestLevel"));
		Assert.True(Game.levelsMenu[3].GetComponent<Button>().interactable);
		Assert.Equal(Color.white, Game.BadgePlayer[0].GetComponent<RawImage>().color);
		Assert.Equal("Bronze", Find<Text>("title_badge").text);
		Assert.Equal("Bronze", Find<Image>("icon_badge").overrideSprite.name);

		// Winning a lower level afterwards leaves bestLevel at 3.
		Play(0);
		for (int i = 0; i < 3; i++) Answer(true);
		Assert.Equal("Bravo !", Result);
		Assert.Equal(3, PlayerPrefs.GetInt("bestLevel"));
	}

	[Fact]
	public void Too_few_right_answers_once_all_are_asked_show_the_lose_panel()
	{
		Play(0);
		Answer(true);
		Answer(true);
		// Two right and one wrong out of four can still reach three, so no result yet; the second
		// wrong leaves two, and the lose panel shows.
		Answer(false);
		Assert.Null(Result);
		Answer(false);
		Assert.Equal("Perdu !", Result);
	}

	[Fact]
	public void Enough_right_answers_at_the_last_question_win()
	{
		Play(0);
		// One wrong, then three right, gives exactly three by the fourth and last question, which
		// is enough.
		Answer(false);
		for (int i = 0; i < 3; i++) Answer(true);
		Assert.Equal("Bravo !", Result);
	}

	[Fact]
	public void After_the_tutorial_the_timer_counts_down_to_the_lose_panel()
	{
		// With demo set, the tutorial counts as done, so the timer runs.
		PlayerPrefs.SetInt("demo", 1);
		Play(0);
		Wait(2);
		Assert.Equal("00:19", Game.timer_txt.text);
		Wait(19);
		Assert.Equal("Perdu !", Result);
		// On a timeout, the result panel also turns on its fourth child's text.
		Assert.True(GameObject.Find("Panel_result").transform.GetChild(0).GetChild(3).GetComponent<Text>().enabled);
		Assert.Equal("00:00", Game.timer_txt.text);
	}

	[Fact]
	public void The_result_panel_continues_retries_or_goes_back()
	{
		Play(0);
		for (int i = 0; i < 3; i++) Answer(true);
		// Continue moves on to the next level; four wrong answers lose it, retry keeps the same
		// level, and back returns to the level list.
		Click("continue");
		Assert.Null(Result);
		Assert.Equal("Level2", Game.currentLevel_txt.text);
		for (int i = 0; i < 4; i++) Answer(false);
		Click("retry");
		Assert.Null(Result);
		Assert.Equal("Level2", Game.currentLevel_txt.text);
		for (int i = 0; i < 4; i++) Answer(false);
		Click("back");
		Assert.Null(Result);
		Assert.Equal(2, Game.interface_Game);
	}

	[Fact]
	public void The_helper_card_greys_a_wrong_name_each_time_and_ends_the_tutorial()
	{
		Play(0);
		// Each use greys one more wrong suggestion, never the right one, and disables it.
		for (int used = 1; used <= 3; used++)
		{
			Click("helper");
			var greyed = Game.flagSuggested.Where(f => f && !f.GetComponent<Button>().interactable).ToArray();
			Assert.Equal(used, greyed.Length);
			Assert.All(greyed, f => Assert.Equal(Color.gray, f.GetComponent<Image>().color));
			Assert.DoesNotContain(Game.currentFlag, greyed.Select(f => f.name));
		}
		Assert.Equal(1, PlayerPrefs.GetInt("demo"));
	}

	[Fact]
	public void Without_an_ad_the_helper_card_shows_the_wrong_message_for_ten_seconds()
	{
		Play(0);
		// When no ad can be shown, the helper shows the wrong text instead, greys nothing, and
		// still marks the tutorial as done.
		Advertisement.Initialize("1000000", false);
		Click("helper");
		Assert.True(Find<Text>("wrong").enabled);
		Assert.DoesNotContain(Game.flagSuggested, f => f && !f.GetComponent<Button>().interactable);
		Assert.Equal(1, PlayerPrefs.GetInt("demo"));
		Wait(10);
		Assert.False(Find<Text>("wrong").enabled);
	}

	[Fact]
	public void Music_loops_and_the_toggles_mute_and_swap_their_sprites()
	{
		Load("game");
		Assert.True(soundManager.MainAudioSource.isPlaying && soundManager.MainAudioSource.loop);
		// Each toggle flips between on and off, so two clicks on each button restore the sound.
		Click("sfx");
		Click("music");
		Assert.Equal(0, soundManager.SFXAudioSource.volume);
		Assert.False(soundManager.MainAudioSource.isPlaying);
		Assert.Equal("sfx off", Find<Image>("sfx").overrideSprite.name);
		Assert.Equal("music off", Find<Image>("music").overrideSprite.name);
		Click("sfx");
		Click("music");
		Assert.Equal(1, soundManager.SFXAudioSource.volume);
		Assert.True(soundManager.MainAudioSource.isPlaying);
		Assert.Equal("sfx on", Find<Image>("sfx").overrideSprite.name);
	}

	[Fact]
	public void Popups_open_and_close_and_the_in_game_back_stops_the_timer()
	{
		Load("game");
		foreach (var name in new[] { "language", "badge" })
		{
			// The panel object names differ from their button names.
			var panel = GameObject.Find(name == "badge" ? "Panel_badge" : "Panel_language").GetComponent<CanvasGroup>();
			Click(name);
			Assert.Equal(1, panel.alpha);
			Click("close_" + name);
			Assert.Equal(0, panel.alpha);
		}
		// The timer only runs once the tutorial is done, so the freeze under Quite can be seen.
		PlayerPrefs.SetInt("demo", 1);
		Click("play");
		Click("0");
		Wait(1);
		Click("quit");
		Assert.Equal(1, Find<CanvasGroup>("Quite").alpha);
		var time = Game.timer_txt.text;
		Wait(2);
		// The timer text must not change while the Quite panel is open.
		Assert.Equal(time, Game.timer_txt.text);
		Click("quit_no");
		Assert.Equal(0, Find<CanvasGroup>("Quite").alpha);
	}

	[Fact]
	public void Reset_asks_then_clears_progress_locks_levels_and_greys_badges()
	{
		// bestLevel 6 shows the Argent title before the reset.
		PlayerPrefs.SetInt("bestLevel", 6);
		Load("game");
		Assert.Equal("Argent", Find<Text>("title_badge").text);
		Click("reset");
		Assert.Equal(1, Find<CanvasGroup>("reset_confirm").alpha);
		Click("reset_yes");
		Assert.Equal(0, Find<CanvasGroup>("reset_confirm").alpha);
		Assert.False(PlayerPrefs.HasKey("bestLevel"));
		Assert.True(Open("0"));
		Assert.All(Game.levelsMenu.Skip(1), l => Assert.False(l.GetComponent<Button>().interactable));
		Assert.All(Game.BadgePlayer, b => Assert.Equal(Color.gray, b.GetComponent<RawImage>().color));
		Assert.Equal("pas de badge", Find<Text>("title_badge").text);
		Assert.Equal("debutant", Find<Image>("icon_badge").overrideSprite.name);
	}

	[Fact]
	public void The_first_run_tutorial_shows_until_each_overlay_is_closed_or_answered()
	{
		Load("game");
		var overlays = new[] { "demoBadgeList", "demoHelperCard", "demoDeleteItemSuggesed", "demoTimer" };
		// With a fresh preferences file, all four tutorial overlays start visible.
		Assert.All(overlays, o => Assert.Equal(1, Find<CanvasGroup>(o).alpha));
		Click("close_demoBadgeList");
		Click("play");
		Click("0");
		Click("close_demoHelperCard");
		Click("close_demoTimer");
		// Answering a question closes demoDeleteItemSuggesed, which has no close button in this
		// path.
		Answer(true);
		Assert.All(overlays, o => Assert.Equal(0, Find<CanvasGroup>(o).alpha));
	}

	[Fact]
	public void The_web_button_opens_the_given_address()
	{
		Load("game");
		Assert.Contains("open https://www.facebook.com/ExampleGames", Output(() => Click("web")));
	}

	[Fact]
	public void DOTween_examples_move_the_cubes_and_play_the_sequence()
	{
		Load("dotween");
		var target = GameObject.Find("target").transform;
		// Checks the target's position, rotation and scale near 1.95 s, the cubes a second later,
		// and everything back at rest after a further 5.5 s.
		Wait(1.95f);
		Near(new Vector3(4, 2, 0), target.position);
		Near(new Vector3(0, 135, 0), target.eulerAngles);
		Near(new Vector3(1, 0.2f, 1), target.localScale);
		Wait(1);
		Near(new Vector3(-4, 2, 0), GameObject.Find("cubeA").transform.position);
		Near(new Vector3(0, 2, 0), GameObject.Find("cubeB").transform.position);
		Wait(5.5f);
		Near(default, target.position);
		Near(default, target.eulerAngles);
		Near(Vector3.one, target.localScale);
	}
}
