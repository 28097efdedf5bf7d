/*
 * Drives the game's scripts through the scene builders and Engine's frame loop, then checks
 * states, open pages, texts, sounds and the static player values. Each test first gets Fresh from
 * the constructor, which empties the engine and puts StaticVariables back to their starting
 * values; Scenes.Start then builds the menu. Input goes through Do, which clicks a line and plays
 * frames until the engine settles. Click plus Frames is used instead when a test must look at a
 * state before it settles.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static eGAMESTATE;

// The scripts share static state, so the tests of this one class run one at a time, each from a
// fresh start, through the scenes that the start builds and the lines that a user types.
public class GameTests
{
	// A new player's values, as read before any test changes them.
	static readonly (FieldInfo field, object value)[] NewPlayer = typeof(StaticVariables).GetFields().Select(f => (f, f.GetValue(null))).ToArray();

	/// <summary>
	/// xUnit builds a new instance for each test, so every test begins with Fresh.
	/// </summary>
	public GameTests() => Fresh();

	static void Fresh()
	{
		Engine.Reset();
		// Engine.Reset leaves StaticVariables alone, so each field is written back to its captured
		// value afterwards.
		foreach (var (field, value) in NewPlayer) field.SetValue(null, value);
	}

	static eGAMESTATE State => StaticVariables.mGameState;
	static MenuHandler Menu => MenuHandler.Instance;

	static void Do(params string[] lines)
	{
		// Each line is followed by a full settle, so checks made after Do see animations, delayed
		// calls and loads already finished.
		foreach (var line in lines)
		{
			Scenes.Click(line);
			Scenes.Play();
		}
	}

	static void Frames(int count)
	{
		// Plays an exact count of frames with no Busy check; 30 frames make one second.
		for (int i = 0; i < count; i++) Engine.Frame(1 / 30f);
	}

	/// <summary>From the menu into a level, past its first-time instructions.</summary>
	static void ToLevel(int level)
	{
		Do("Play", "level " + level, "Play");
		// Instructions appear only until Ok has been pressed once, so later entries go straight to
		// play.
		if (State == Instruction) Do("Ok");
	}

	/// <summary>
	/// First throws when no active Text has the name, so a hidden label also fails the test.
	/// </summary>
	static string Text(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
	static AudioSource Source(string name) => Object.FindObjectsOfType<AudioSource>().First(s => s.name == name);
	/// <summary>
	/// Only active pages are found, so this names the page on show.
	/// </summary>
	static string Pages() => string.Join(", ", Object.FindObjectsOfType<MenuPageAnimation>().Select(p => p.name));

	[Fact]
	public void MenuPagesOpenWhenTheirAnimationEndsAndShopGoesBackToItsOpener()
	{
		Scenes.Start();
		Assert.Equal(eGAMESTATE.Menu, State);
		Scenes.Click("Settings");
		// After a single frame the state is still None, because the page sets it only when its
		// animation ends; the Store click made meanwhile is not acted on.
		Frames(1);
		Assert.Equal(None, State);
		Scenes.Click("Store");
		Scenes.Play();
		Assert.Equal("obj_Settings", Pages());
		// Each step is a button, the state expected after it and the page then on show; Back from
		// Shop returns to whichever page opened it.
		var walk = new (string, eGAMESTATE, string)[]
		{
			("Credits", Credits, "obj_Credits"), ("Shop", Shop, "obj_Shop"), ("Back", Credits, "obj_Credits"),
			("Back", Settings, "obj_Settings"), ("Back", eGAMESTATE.Menu, "obj_Menu"), ("Back", eGAMESTATE.Menu, "obj_Menu"),
			("Store", Store, "obj_Store"), ("Back", eGAMESTATE.Menu, "obj_Menu"), ("Shop", Shop, "obj_Shop"),
			("Back", eGAMESTATE.Menu, "obj_Menu"), ("Play", LevelSelection, "obj_LS"), ("level 1", CarSelection, "obj_CS"),
			("FreeCash", FreeCash, "obj_FreeCash"), ("Close", CarSelection, "obj_CS"), ("Back", LevelSelection, "obj_LS"),
		};
		foreach (var (button, state, page) in walk)
		{
			Do(button);
			Assert.Equal((button, state, page), (button, State, Pages()));
		}
	}

	[Fact]
	public void ComingBackFromALevelOpensThePageThatItsButtonAsksFor()
	{
		foreach (var (end, button, state) in new[] { ("complete", "Next", LevelSelection), ("fail", "Retry", CarSelection), ("fail", "Home", eGAMESTATE.Menu) })
		{
			// The constructor's Fresh ran only once, so each case starts its own.
			Fresh();
			Scenes.Start();
			ToLevel(1);
			Do(end, button);
			Assert.Equal(("MenuScene", state), (Engine.Scene, State));
		}
	}

	[Fact]
	public void SoundSwitchesInSettingsAndInPauseAndHoldsAcrossScenes()
	{
		Scenes.Start();
		Do("Settings", "Sound");
		Assert.Equal(("Sound Off", 0f), (Text("_SoundTxt"), AudioListener.volume));
		Do("Back");
		ToLevel(1);
		Do("Pause");
		Assert.Equal(("Sound Off", 0f), (Text("_SoundTxt"), AudioListener.volume));
		Do("Sound");
		Assert.Equal(("Sound On", 1f), (Text("_SoundTxt"), AudioListener.volume));
	}

	[Fact]
	public void LockedTilesIgnoreClicksAndUnlockedOnesOpenCarSelection()
	{
		// Set before Start so the tiles' OnEnable sees it when the page first shows.
		StaticVariables.iUnlockedLevels = 7;
		Scenes.Start();
		Do("Play");
		var tiles = Object.FindObjectsOfType<LSLevelDetails>();
		Assert.Equal(StaticVariables.iTotalLevels, tiles.Length);
		Assert.All(tiles, t => Assert.Equal(t.iLevelNo > 7, t.obj_Lock.activeSelf));
		// The builder leaves the level list at zero, so this position must come from the scripts.
		Assert.Equal(170, Menu.obj_LevelContent.localPosition.y);
		Do("level 8");
		// A locked tile leaves both the state and the selected level, which is still the default
		// 1.
		Assert.Equal((LevelSelection, 1), (State, StaticVariables.iSelectedLevel));
		Do("level 7");
		Assert.Equal((CarSelection, 7), (State, StaticVariables.iSelectedLevel));
	}

	[Fact]
	public void PlayShowsTheLoadingPageThenTheLevelsTheme()
	{
		foreach (var (level, theme) in new[] { (1, "Theme1"), (3, "Theme2") })
		{
			Fresh();
			StaticVariables.iUnlockedLevels = 3;
			Scenes.Start();
			Do("Play", "level " + level);
			// Clicked without Play so that the loop below can read the loading page frame by
			// frame.
			Scenes.Click("Play");
			var seen = new List<string>();
			for (int i = 0; i < 300 && Engine.Scene != theme; i++)
			{
				Frames(1);
				if (Engine.Scene == "LoadingScene") seen.Add(Text("txt_Loading1") + " " + Text("txt_Loading"));
			}
			Assert.Equal(theme, Engine.Scene);
			// The page's first frame is the one after the switch, once its Start has run.
			Assert.Equal("0 % ", seen[1]);
			Assert.Contains(seen, s => s.StartsWith("5"));
			Assert.Contains(seen, s => s.StartsWith("100 % "));
			Assert.Contains(seen, s => s.EndsWith(" Loading..."));
		}
		// With no scene named to load, the page stays at 0 %.
		StaticVariables.sSceneToBeLoaded = string.Empty;
		SceneManager.LoadScene("LoadingScene");
		Scenes.Play();
		Assert.Equal(("LoadingScene", "0 %"), (Engine.Scene, Text("txt_Loading1")));
	}

	[Fact]
	public void InstructionsShowUntilOkIsPressedOnce()
	{
		Scenes.Start();
		// Pause pressed while the instructions show leaves the state at Instruction.
		Do("Play", "level 1", "Play", "Pause");
		Assert.Equal(Instruction, State);
		Assert.True(UIHandler.Instance.obj_Instruction.activeSelf);
		Do("Ok");
		Assert.Equal((GamePlay, false, 1), (State, UIHandler.Instance.obj_Instruction.activeSelf, PlayerPrefs.GetInt("Ins_CC")));
		// After a retry the instructions stay hidden, since Ins_CC is already set.
		Do("Pause", "Retry", "Play");
		Assert.Equal(("Theme1", GamePlay, false), (Engine.Scene, State, UIHandler.Instance.obj_Instruction.activeSelf));
	}

	[Fact]
	public void PauseStopsTheLevelClockAndFadesTheMusicUntilResume()
	{
		Scenes.Start();
		ToLevel(1);
		Do("Pause");
		float time = GameTimerHandler.Instance.iLevelTime;
		// The clock counts only in GamePlay, so it must stand still through a second of pause.
		Frames(30);
		Assert.Equal((Pause, true, 0f, time), (State, UIHandler.Instance.obj_Pause.activeSelf, Source("BGSource").volume, GameTimerHandler.Instance.iLevelTime));
		Do("Resume");
		Assert.Equal((GamePlay, false, 0.25f), (State, UIHandler.Instance.obj_Pause.activeSelf, Source("BGSource").volume));
		// Only the frames played by the Resume settle can add these two seconds.
		Assert.True(GameTimerHandler.Instance.iLevelTime > time + 2);
	}

	[Fact]
	public void ExtraRewardShowsForTwoSecondsAndJoinsTheWinPayout()
	{
		Scenes.Start();
		ToLevel(1);
		// Clicked without Play so the text is read on the frame it was set.
		Scenes.Click("reward");
		string shown = Text("_cointoAdd");
		int extra = int.Parse(shown.TrimStart('+'));
		Assert.Equal("+" + extra, shown);
		Assert.InRange(extra, 50, 149);
		// 55 frames are about 1.83 s, just under the two seconds the extra reward stays shown.
		Frames(55);
		Assert.True(UIHandler.Instance._cointoAddParent.activeSelf);
		Scenes.Play();
		Assert.False(UIHandler.Instance._cointoAddParent.activeSelf);
		GameTimerHandler.Instance.iLevelTime = 100;
		Do("complete");
		// With 100 s on the clock, the asserted win pays 600 plus the extra.
		Assert.Equal(500 + 100 + extra, StaticVariables.iTotalCoins);
	}

	[Fact]
	public void WinPaysForSpeedAndLevelAndUnlocksOnlyAfterTheNewestLevel()
	{
		Scenes.Start();
		ToLevel(1);
		GameTimerHandler.Instance.iLevelTime = 125;
		Scenes.Click("complete");
		// Pause pressed over the result panel must leave the state at LevelComplete.
		Scenes.Click("Pause");
		Scenes.Play();
		// 125 s prints as 2:05 and pays 475, and the same sum becomes the CC_Score preference.
		Assert.Equal((LevelComplete, "2:05", "475"), (State, Text("txt_TimeVal"), Text("txt_RewardsVal")));
		Assert.Equal((475, 475, 2), (StaticVariables.iTotalCoins, PlayerPrefs.GetInt("CC_Score"), StaticVariables.iUnlockedLevels));
		// A slow win on an older level pays the level bonus alone and unlocks nothing.
		Do("Home");
		ToLevel(1);
		GameTimerHandler.Instance.iLevelTime = 300;
		Do("complete");
		// At 300 s the second win adds 100 (575 - 475), and the unlocked count stays at 2.
		Assert.Equal((575, 575, 2), (StaticVariables.iTotalCoins, PlayerPrefs.GetInt("CC_Score"), StaticVariables.iUnlockedLevels));
		// The last level unlocks nothing past it.
		StaticVariables.iUnlockedLevels = StaticVariables.iTotalLevels;
		Do("Home");
		ToLevel(StaticVariables.iTotalLevels);
		Do("complete");
		Assert.Equal(StaticVariables.iTotalLevels, StaticVariables.iUnlockedLevels);
	}

	[Fact]
	public void LossPaysLessAndNeitherUnlocksNorScores()
	{
		StaticVariables.iUnlockedLevels = 4;
		Scenes.Start();
		ToLevel(4);
		GameTimerHandler.Instance.iLevelTime = 60;
		Do("fail");
		// A 60 s loss prints 1:00 and pays 300; the second loss, at 200 s, adds 100.
		Assert.Equal((LevelFail, "1:00", "300", 300), (State, Text("txt_TimeVal"), Text("txt_RewardsVal"), StaticVariables.iTotalCoins));
		Assert.Equal((4, false), (StaticVariables.iUnlockedLevels, PlayerPrefs.HasKey("CC_Score")));
		Do("Retry", "Play");
		GameTimerHandler.Instance.iLevelTime = 200;
		Do("fail");
		Assert.Equal(400, StaticVariables.iTotalCoins);
	}

	[Fact]
	public void UnlockButtonsHideWhenAllIsUnlockedAndSocialButtonsOnceUsed()
	{
		StaticVariables.iUnlockedLevels = StaticVariables.iTotalLevels;
		// Set before Start so the menu finds it when it is built; the tweet button is then hidden.
		PlayerPrefs.SetInt("TWEET_CC", 1);
		Scenes.Start();
		Assert.Equal((false, false, true, true), (Menu.btn_UnlockLevel_LS.activeSelf, Menu.btn_UnlockLevel_Store.activeSelf, Menu.btn_UpgradeAll_CS.activeSelf, Menu.btn_UnlockAll.activeSelf));
		Assert.Equal((true, false, true, true), (Menu.obj_BtnFB.activeSelf, Menu.obj_BtnTweet.activeSelf, Menu.obj_BtnInsta.activeSelf, Menu.obj_BtnYoutube.activeSelf));
		// Changed after the menu is built; opening the store must still hide the upgrade and
		// unlock-all buttons.
		StaticVariables.strUnlockedCars = "1111111111";
		Do("Store");
		Assert.Equal((false, false, false), (Menu.btn_UpgradeAll_CS.activeSelf, Menu.btn_UpgradeAll_Store.activeSelf, Menu.btn_UnlockAll.activeSelf));
	}

	[Fact]
	public void MusicPlaysEachTrackOnceAtItsVolumeAndEffectsTheirClips()
	{
		Scenes.Start();
		var music = Source("BGSource");
		var effects = Source("EffectsSource");
		Assert.Equal(("Menu", 0.5f), (music.clip.name, music.volume));
		SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Menu);
		// Asking again for the track already playing does not play it a second time.
		Assert.Single(music.played);
		Do("Play");
		Assert.Equal("Button", effects.played.Last().name);
		foreach (var (effect, clip) in new[] { (eEffectSoundSource.LevelFail, "LevelFail"), (eEffectSoundSource.LevelComplete, "LevelComplete"), (eEffectSoundSource.Drone, "Blast") })
		{
			SoundsHandler.Instance.OnPlayEffect(effect);
			Assert.Equal(clip, effects.played.Last().name);
		}
		ToLevel(1);
		// Entering the level adds only its theme, the second clip played, at volume 0.25.
		Assert.Equal(("Theme1", 0.25f, 2), (music.clip.name, music.volume, music.played.Count));
	}

	[Fact]
	public void CoinCounterFollowsTheTotal()
	{
		StaticVariables.iTotalCoins = 40;
		Scenes.Start();
		Assert.Equal("40", Text("txt_Coins"));
		StaticVariables.iTotalCoins = 90;
		// One frame is enough for the counter to show a changed total.
		Frames(1);
		Assert.Equal("90", Text("txt_Coins"));
	}

	[Fact]
	public void SignInLabelSaysNobodyIsSignedIn()
	{
		Scenes.Start();
		Assert.Equal("Sign In", Text("txt_SignIn"));
	}

	[Fact]
	public void PopUpsSetTheirStateWhenTheyEndAndSwitchOffOnExitAndTheCarTurns()
	{
		Scenes.Start();
		Do("Play", "level 1");
		var car = Object.FindObjectsOfType<RotateObject>().Single().transform;
		float angle = car.localEulerAngles.y;
		Frames(30);
		// Thirty frames, one second, turn the car by 25 degrees the negative way.
		Assert.Equal(angle - 25, car.localEulerAngles.y, 2);

		// The builders make no pop-ups, so one is built here and kept switched off while its
		// fields are set.
		var panel = new GameObject("PopUp");
		panel.SetActive(false);
		var popUp = panel.AddComponent<PopUpAnimation>();
		popUp.obj_FadeObj = Scenes.Make("Fade", panel);
		var fade = popUp.obj_FadeObj.AddComponent<CanvasGroup>();
		popUp.obj_MoveCenterObject = Scenes.Make("Center", panel);
		popUp.obj_MoveCenterObject.transform.localPosition = new Vector3(0, 500, 0);
		popUp.obj_Eagle_Left = Scenes.Make("Left", panel);
		popUp.obj_Eagle_Right = Scenes.Make("Right", panel);
		popUp.obj_ScalingObj = Scenes.Make("Middle", panel);
		panel.SetActive(true);
		popUp.StartCoroutine(popUp.OnEntryAnimation(Shop));
		Frames(1);
		// After one frame the entry animation has not ended, so the state is still CarSelection.
		Assert.Equal(CarSelection, State);
		Scenes.Play();
		Assert.Equal((Shop, 1f, 0f, -230f, 230f, 1f), (State, fade.alpha, popUp.obj_MoveCenterObject.transform.localPosition.y,
			popUp.obj_Eagle_Left.transform.localPosition.x, popUp.obj_Eagle_Right.transform.localPosition.x, popUp.obj_ScalingObj.transform.localScale.x));
		popUp.StartCoroutine(popUp.OnExitAnimation());
		Scenes.Play();
		// The exit hides the panel and puts the center and the fade back to 500 and 0.
		Assert.Equal((false, 500f, 0f), (panel.activeSelf, popUp.obj_MoveCenterObject.transform.localPosition.y, fade.alpha));

		// A new GameObject is active, so this handler wakes before its fields are filled.
		var handler = new GameObject("Handler").AddComponent<PopUpAnimationHandler>();
		handler.obj_CenterFade = Scenes.Make("Fade", handler.gameObject).AddComponent<CanvasGroup>();
		handler.ScaleObjs = new[] { Scenes.Make("Item", handler.gameObject) };
		handler.StartCoroutine(handler.EntryAnimation(Credits));
		Frames(1);
		Assert.Equal(Shop, State);
		Scenes.Play();
		Assert.Equal((Credits, 1f, 1f), (State, handler.obj_CenterFade.alpha, handler.ScaleObjs[0].transform.localScale.x));
		handler.StartCoroutine(handler.ExitAnimation());
		Scenes.Play();
		Assert.False(handler.gameObject.activeSelf);
	}
}
