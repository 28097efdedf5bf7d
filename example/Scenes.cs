// Plays the part that Unity's scene files and Inspector play: creates each scene's objects in code,
// with blank placeholders for the art, and fills the scripts' fields before switching the objects on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start must run before Click or Play, since Engine creates only registered scenes; after that
/// Click and Play are called in turns, one line and one settle at a time.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the scenes, creates the SoundsHandler as the first scene does, and loads the menu.</summary>
	public static void Start()
	{
		Engine.Register("MenuScene", Menu);
		Engine.Register("LoadingScene", Loading);
		// Theme1 and Theme2 share one builder, so both levels get the same objects and differ only
		// in the name that Engine.Scene reports.
		Engine.Register("Theme1", Level);
		Engine.Register("Theme2", Level);
		// Created before any scene exists; a scene switch destroys every root not marked through
		// DontDestroyOnLoad, so this object outlasts the menu only if that call is made on it.
		var root = Root("SoundsHandler");
		var sounds = root.AddComponent<SoundsHandler>();
		Set(sounds, "_BGSoundsource", Make("BGSource", root).AddComponent<AudioSource>());
		Set(sounds, "_EffectsSoundssource", Make("EffectsSource", root).AddComponent<AudioSource>());
		// The order must follow eBGSoundSource, whose values index this array.
		sounds._BGSounds = new[] { Clip("Menu"), Clip("Theme1"), Clip("Theme2") };
		sounds._ButtonSound = Clip("Button");
		sounds._LFSound = Clip("LevelFail");
		sounds._LCSound = Clip("LevelComplete");
		sounds._Blast = Clip("Blast");
		// Switched on only once every field is filled, so the Awake and OnEnable that Engine.Sync
		// calls see complete references.
		root.SetActive(true);
		SceneManager.LoadScene("MenuScene");
		// LoadScene only marks the switch as pending; this Play builds the menu on its first frame
		// and returns once nothing is busy, or after the frame cap.
		Play();
	}

	/// <summary>What a typed line does: a button name clicked on the live scene, or the level's own calls.</summary>
	public static void Click(string line)
	{
		// A destroyed handler counts as false, so once its scene's root is gone the other handler
		// is tried; with neither, the line is ignored.
		if (MenuHandler.Instance)
		{
			// FindObjectsOfType skips inactive objects, so "level N" matches a tile only while the
			// level-selection page is shown; otherwise the whole line goes to the menu as a button
			// name.
			var tile = Object.FindObjectsOfType<LSLevelDetails>().FirstOrDefault(t => line == "level " + t.iLevelNo);
			if (tile) tile.OnLevelClick();
			else MenuHandler.Instance.OnButtonClick(line);
		}
		else if (UIHandler.Instance)
		{
			if (line == "complete") UIHandler.Instance.ShowLevelComplete();
			else if (line == "fail") UIHandler.Instance.ShowLevelFail();
			else if (line == "reward") UIHandler.Instance.UpdateReward();
			else UIHandler.Instance.OnButtonClick(line);
		}
	}

	/// <summary>
	/// Plays frames of 1/30 s until nothing is pending, ten seconds of game time at most; shows the
	/// screen on the first frame of each scene that loads.
	/// </summary>
	public static void Play(System.Action show = null)
	{
		int loads = Engine.Loads;
		bool fresh = false;
		// The first frame always runs; after that the loop ends when Engine.Busy turns false or
		// after 300 frames, so something that never settles still returns.
		for (int frame = 0; frame == 0 || frame < 300 && Engine.Busy; frame++)
		{
			Engine.Frame(1 / 30f);
			// show runs on the frame after a switch, because the new scene's Start calls come on
			// that frame; for a switch in frame 5, the screen prints after frame 6.
			if (fresh) show?.Invoke();
			fresh = Engine.Loads != loads;
			loads = Engine.Loads;
		}
	}

	static void Menu()
	{
		var canvas = Root("MenuScene");
		var menu = canvas.AddComponent<MenuHandler>();
		menu.obj_Menu = Page("obj_Menu", canvas);
		menu.obj_LS = Page("obj_LS", canvas);
		menu.obj_CS = Page("obj_CS", canvas);
		menu.obj_Settings = Page("obj_Settings", canvas);
		menu.obj_Store = Page("obj_Store", canvas);
		menu.obj_Shop = Page("obj_Shop", canvas);
		menu.obj_Credits = Page("obj_Credits", canvas);
		menu.obj_FreeCash = Page("obj_FreeCash", canvas);
		menu.obj_StorePlus = Make("obj_StorePlus", canvas);
		menu.btn_UnlockLevel_LS = Make("btn_UnlockLevel_LS", menu.obj_LS);
		menu.btn_UpgradeAll_CS = Make("btn_UpgradeAll_CS", menu.obj_CS);
		menu.btn_UnlockLevel_Store = Make("btn_UnlockLevel_Store", menu.obj_Store);
		menu.btn_UpgradeAll_Store = Make("btn_UpgradeAll_Store", menu.obj_Store);
		menu.btn_UnlockAll = Make("btn_UnlockAll", menu.obj_Store);
		// Placed on the inactive store page, so its Awake and OnEnable wait until that page is
		// switched on.
		menu.obj_Store.AddComponent<StoreHandler>();
		Make("Car", menu.obj_CS).AddComponent<RotateObject>();
		var content = Make("obj_LevelContent", menu.obj_LS);
		menu.obj_LevelContent = content.transform;
		// One tile per level, 15 by default; iLevelNo is the number that Click matches in "level
		// N".
		for (int i = 1; i <= StaticVariables.iTotalLevels; i++)
		{
			var tile = Make("Level" + i, content);
			var details = tile.AddComponent<LSLevelDetails>();
			details.iLevelNo = i;
			tile.AddComponent<Text>().text = "" + i;
			// The lock starts active; the tile's OnEnable sets it from iUnlockedLevels once the
			// page shows.
			details.obj_Lock = Make("Lock" + i, tile);
			details.obj_Lock.AddComponent<Text>().text = "locked";
		}
		menu._SoundTxt = Label("_SoundTxt", menu.obj_Settings);
		menu.txt_SignIn = Label("txt_SignIn", menu.obj_Menu);
		menu.obj_BtnFB = Make("obj_BtnFB", menu.obj_Menu);
		menu.obj_BtnTweet = Make("obj_BtnTweet", menu.obj_Menu);
		menu.obj_BtnInsta = Make("obj_BtnInsta", menu.obj_Menu);
		menu.obj_BtnYoutube = Make("obj_BtnYoutube", menu.obj_Menu);
		Coins(canvas);
		canvas.SetActive(true);
	}

	static void Loading()
	{
		var canvas = Root("LoadingScene");
		var page = canvas.AddComponent<LoadingPage>();
		Set(page, "_ProgressBarSlider", Make("ProgressBar", canvas).AddComponent<Image>());
		page.txt_Loading1 = Label("txt_Loading1", canvas);
		page.txt_Loading2 = Label("txt_Loading2", canvas);
		page.txt_Loading = Label("txt_Loading", canvas);
		canvas.SetActive(true);
	}

	static void Level()
	{
		var canvas = Root("Level");
		var ui = canvas.AddComponent<UIHandler>();
		ui.obj_LF = Result<LevelFailAnimation>("obj_LF", canvas);
		ui.obj_LC = Result<LevelCompleteAnimation>("obj_LC", canvas);
		ui.obj_Pause = Make("obj_Pause", canvas, false);
		ui.obj_Instruction = Make("obj_Instruction", canvas, false);
		// The sound label sits inside the pause panel, so it can be found only while paused.
		ui._SoundTxt = Label("_SoundTxt", ui.obj_Pause);
		ui._cointoAddParent = Make("_cointoAddParent", canvas, false);
		ui._cointoAdd = Label("_cointoAdd", ui._cointoAddParent);
		canvas.AddComponent<GameController>();
		canvas.AddComponent<GameTimerHandler>();
		Coins(canvas);
		canvas.SetActive(true);
	}

	static GameObject Page(string name, GameObject canvas)
	{
		var page = Make(name, canvas, false);
		var animation = page.AddComponent<MenuPageAnimation>();
		animation.Title = Make("Title", page);
		animation.BottomMoveObjs = new[] { Make("Bottom1", page), Make("Bottom2", page) };
		animation.TopMoveObjs = new[] { Make("Top", page) };
		return page;
	}

	/// <summary>A level-complete or level-fail panel; both scripts have the same fields.</summary>
	static GameObject Result<T>(string name, GameObject canvas) where T : MonoBehaviour, new()
	{
		var panel = Make(name, canvas, false);
		var animation = panel.AddComponent<T>();
		// Filled through Set because T is known only as a MonoBehaviour; the Next button goes into
		// the field named btn_Play.
		Set(animation, "BottomMoveObjs", new[] { Make("btn_Home", panel), Make("btn_Retry", panel) });
		Set(animation, "btn_Play", Make("btn_Next", panel));
		Set(animation, "Title", Make("Title", panel));
		Set(animation, "obj_CenterFade", Make("Center", panel).AddComponent<CanvasGroup>());
		Set(animation, "txt_TimeVal", Label("txt_TimeVal", panel));
		Set(animation, "txt_RewardsVal", Label("txt_RewardsVal", panel));
		return panel;
	}

	static void Coins(GameObject canvas) => Make("Coins", canvas).AddComponent<UpdateCoinCount>()._CoinText = Label("txt_Coins", canvas);

	/// <summary>A scene's root, switched off until its fields are filled.</summary>
	static GameObject Root(string name)
	{
		var root = new GameObject(name);
		root.SetActive(false);
		return root;
	}

	/// <summary>
	/// Setting the parent runs Engine.Sync, which calls nothing while the parent is inactive, so
	/// scripts added under an inactive root wait for its SetActive(true).
	/// </summary>
	public static GameObject Make(string name, GameObject parent, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

	static AudioClip Clip(string name) => new AudioClip { name = name };

	/// <summary>Fills a field by name, private ones included, as the Inspector does.</summary>
	static void Set(object script, string field, object value) =>
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
}
