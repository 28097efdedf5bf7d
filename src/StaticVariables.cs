using System.Collections.Generic;

public enum eGAMESTATE
{
	None,
	Menu,
	LevelSelection,
	CarSelection,
	Settings,
	Store,
	Shop,
	Credits,
	FreeCash,
	GamePlay,
	Pause,
	Instruction,
	LevelComplete,
	LevelFail,
	RetriveLevel
}

/// <summary>
/// The values index SoundsHandler._BGSounds; NOSound lies outside it, so the first request always plays.
/// </summary>
public enum eBGSoundSource
{
	Menu,
	Theme1,
	Theme2,
	NOSound
}

public enum eEffectSoundSource
{
	Button,
	LevelFail,
	LevelComplete,
	Drone
}

/// <summary>
/// Values shared by all scenes; the defaults are those of a new player.
/// </summary>
public static class StaticVariables
{
	public static eGAMESTATE mGameState = eGAMESTATE.None;
	// 1 for sound on, 0 for off.
	public static int iSoundStatus = 1;
	public static int iUnlockedLevels = 1;
	public static int iSelectedLevel = 1;
	public static int iTotalLevels = 15;
	public static int iTotalCoins = 0;
	// One character a car, "1" for unlocked.
	public static string strUnlockedCars = "1000000000";
	public static string sSceneToBeLoaded = string.Empty;
	public static bool b_isShowLevelSelection = false;
	public static bool b_isShowCharacterSelection = false;
	// The levels played in the Theme2 scene.
	public static List<int> SnowLevelsArray = new List<int> { 3, 6, 9, 12, 15 };
}
