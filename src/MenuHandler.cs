/*
 * Runs the main menu's page flow. Each page (menu, level select, car select, settings, store,
 * shop, credits, free cash) is a GameObject animated by its own MenuPageAnimation. A button click
 * goes to OnButtonClick, which acts according to StaticVariables.mGameState. Each page change sets
 * that state to None, starts the current page's close coroutine and, 0.1 s later, the next page's
 * show coroutine, whose entry animation sets the new state when it ends. Because None matches no
 * case, clicks during a change are ignored. The shop stores the page that opened it in mPrevState
 * so that Back returns there.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuHandler : MonoBehaviour 
{
	/// <summary>
	/// Static handle to the live menu: set in Awake, set again on enable if it is empty, and
	/// cleared on disable.
	/// </summary>
	public static MenuHandler Instance = null;

	public GameObject obj_Menu;
	public GameObject obj_LS;
	public GameObject obj_CS;
	public GameObject obj_Settings;
	public GameObject obj_Store;
	public GameObject obj_Shop;
	public GameObject obj_Credits;
	public GameObject obj_DailyBous;
	public GameObject obj_FirstTimeBonus;
	public GameObject obj_FreeCash;
	public GameObject obj_StorePlus;
	public GameObject btn_UnlockLevel_LS, btn_UnlockLevel_Store;
	public GameObject btn_UpgradeAll_CS, btn_UpgradeAll_Store;
	public GameObject btn_UnlockAll;
	public GameObject btn_WatchVideo, btn_Rate;
	public Transform obj_LevelContent;
    public Text txt_SignIn;

    public Text _SoundTxt;

    [Header("SOCIAL")]
    public GameObject obj_BtnFB;
    public GameObject obj_BtnTweet;
    public GameObject obj_BtnInsta;
    public GameObject obj_BtnYoutube;
    //======================================================
	eGAMESTATE mPrevState;
	void Awake()
	{
		
        // Applies the stored sound setting first so the label and the menu music match it from the
        // start.
        AudioListener.volume = StaticVariables.iSoundStatus;
        SetSoundState();
        // SoundsHandler may be absent, so the music switch is skipped when it is.
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Menu);
        }

        Instance = this;
    }

	void OnEnable()
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}

	void OnDisable()
	{
		if(Instance)
		{
			Instance = null;
		}
	}

    void SetSoundState()
    {
        if(StaticVariables.iSoundStatus == 1)
        {
            _SoundTxt.text = "Sound On";
        }
        else
        {
            _SoundTxt.text = "Sound Off";
        }
    }
    //======================================================

    void Start()
	{
		// Keeps the screen from dimming while the menu is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// These two flags let the menu open straight on level or car selection; level selection
		// wins if both are set. Both are cleared after use so the next visit opens on the main
		// menu.
		if(StaticVariables.b_isShowLevelSelection)
			StartCoroutine(ShowLevelSelectionPage());
		else if(StaticVariables.b_isShowCharacterSelection)
			StartCoroutine(ShowCharacterSelection());
		else
			StartCoroutine(ShowMenuPage());

		CheckForButtonVisibility();
		StaticVariables.b_isShowCharacterSelection = false;
		StaticVariables.b_isShowLevelSelection = false;
        CheckSocialBtnVisibility();
        // Checked once, half a second after start, so the label shows the sign-in state at that
        // moment only.
        Invoke("CheckForAuthenticationSuccess", 0.5f);
	}
	//======================================================
	void CheckForAuthenticationSuccess()
	{
		if(Social.localUser.authenticated)
			txt_SignIn.text = "Sign Out";
		else
			txt_SignIn.text = "Sign In";
	}
	//======================================================
	void SetLevelContentPos()
	{
		// Scrolls the level list so the row holding the highest unlocked level is in view, at 170
		// units per row of five. For example, 12 unlocked gives (12 - 1) / 5 = 2.2, floored to 2,
		// for a height of 340.
		float ContentHeight = 170 * Mathf.FloorToInt((StaticVariables.iUnlockedLevels-1) / 5.0f);
		obj_LevelContent.transform.localPosition = new Vector3(obj_LevelContent.transform.localPosition.x,
															   ContentHeight,
															   obj_LevelContent.transform.localPosition.z);
	}

	/// <summary>
	/// The button sound plays on every click, but the page change depends on both the button name
	/// and the current state. A name that the current state does not handle does nothing.
	/// </summary>
	public void OnButtonClick(string _btnName)
	{
		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
		}
		switch (StaticVariables.mGameState)
		{
			case eGAMESTATE.Menu:
			{
				if (_btnName == "Settings")
				{
					// Setting the state to None here, before the coroutines run, blocks a second
					// click until the settings page finishes its entry.
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseMenuPage());
					StartCoroutine(ShowSettingsPage(0.1f));
				}
				else if (_btnName == "Store")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseMenuPage());
					StartCoroutine(ShowStorePage(0.1f));
				}
                else if (_btnName == "Shop")
				{
					// Recorded before leaving so that the shop's Back returns to the menu.
					mPrevState = eGAMESTATE.Menu;
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseMenuPage());
					StartCoroutine(ShowShopPage(0.1f));
				}
				else if(_btnName == "Play")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseMenuPage());
					StartCoroutine(ShowLevelSelectionPage(0.1f));
				}
				break;
			}
			case eGAMESTATE.LevelSelection:
			{
				if (_btnName == "Back")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseLevelSelectionPage());
					StartCoroutine(ShowMenuPage(0.1f));
				}
				else if(_btnName == "Lvls")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseLevelSelectionPage());
					StartCoroutine(ShowCharacterSelection(0.1f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = eGAMESTATE.LevelSelection;
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseLevelSelectionPage());
					StartCoroutine(ShowShopPage(0.1f));
				}
				break;
			}
			case eGAMESTATE.Settings:
			{
				if (_btnName == "Back")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseSettingsPage());
					StartCoroutine(ShowMenuPage(0.1f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = eGAMESTATE.Settings;
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseSettingsPage());
					StartCoroutine(ShowShopPage(0.1f));
				}
				else if(_btnName == "Credits")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseSettingsPage());
					StartCoroutine(ShowCreditsPage(0.1f));
				}
                else if (_btnName == "Sound")
                {
                    // Sound toggles in place without leaving the settings page; the label is
                    // refreshed from StaticVariables.iSoundStatus afterwards.
                    if (SoundsHandler.Instance)
                    {
                        SoundsHandler.Instance.ChangeSoundState();
                    }
                    SetSoundState();
                }
				break;
			}
			case eGAMESTATE.Store:
			{
				if (_btnName == "Back")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseStorePage());
					StartCoroutine(ShowMenuPage(0.1f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = eGAMESTATE.Store;
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseStorePage());
					StartCoroutine(ShowShopPage(0.1f));
				}
				break;
			}
			case eGAMESTATE.Credits:
			{
				if (_btnName == "Back")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseCreditsPage());
					StartCoroutine(ShowSettingsPage(0.1f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = eGAMESTATE.Credits;
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseCreditsPage());
					StartCoroutine(ShowShopPage(0.1f));
				}
				break;
			}
			case eGAMESTATE.CarSelection:
			{
				if (_btnName == "Back")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseCharacterSelection());
					StartCoroutine(ShowLevelSelectionPage(0.1f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = eGAMESTATE.CarSelection;
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseCharacterSelection());
					StartCoroutine(ShowShopPage(0.1f));
				}
				else if(_btnName == "Play")
				{
					// Levels listed in SnowLevelsArray use the "Theme2" scene and all others use
					// "Theme1"; LoadingPage reads this name to know what to load.
					if(StaticVariables.SnowLevelsArray.Contains(StaticVariables.iSelectedLevel))
					{
						StaticVariables.sSceneToBeLoaded = "Theme2";
					}
					else
					{
						StaticVariables.sSceneToBeLoaded = "Theme1";
					}
					// The state stays None while the scene changes, so no further clicks are
					// handled.
					StaticVariables.mGameState = eGAMESTATE.None;
                    SceneManager.LoadScene("LoadingScene");
                }
				else if(_btnName == "FreeCash")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseCharacterSelection());
					StartCoroutine(ShowFreeCash(0.1f));
				}
				break;
			}
			case eGAMESTATE.Shop:
			{
				if (_btnName == "Back")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseShopPage());
					// Returns to the page stored when the shop opened; a value not listed here
					// shows no page.
					switch(mPrevState)
					{
						case eGAMESTATE.Menu:
							StartCoroutine(ShowMenuPage(0.1f));
							break;
						case eGAMESTATE.LevelSelection:
							StartCoroutine(ShowLevelSelectionPage(0.1f));
							break;
						case eGAMESTATE.Settings:
							StartCoroutine(ShowSettingsPage(0.1f));
							break;
						case eGAMESTATE.Store:
							StartCoroutine(ShowStorePage(0.1f));
							break;
						case eGAMESTATE.Credits:
							StartCoroutine(ShowCreditsPage(0.1f));
							break;
						case eGAMESTATE.CarSelection:
							StartCoroutine(ShowCharacterSelection(0.1f));
							break;
						default:
							break;
					}
				}
				break;
			}
			case eGAMESTATE.FreeCash:
			{
				if (_btnName == "Close")
				{
					StaticVariables.mGameState = eGAMESTATE.None;
					StartCoroutine(CloseFreeCash());
					StartCoroutine(ShowCharacterSelection(0.1f));
				}
				break;
			}
			default:
				break;
		}
	}
	//======================================================
    void CheckSocialBtnVisibility()
    {
        // Each social button stays hidden once its PlayerPrefs key exists, whatever value that key
        // holds.
        if(PlayerPrefs.HasKey("FB_CC"))
        {
            obj_BtnFB.SetActive(false);
        }
        if(PlayerPrefs.HasKey("TWEET_CC"))
        {
            obj_BtnTweet.SetActive(false);
        }
        if(PlayerPrefs.HasKey("INSTA_CC"))
        {
            obj_BtnInsta.SetActive(false);
        }
        if(PlayerPrefs.HasKey("YT_CC"))
        {
            obj_BtnYoutube.SetActive(false);
        }
    }
    //======================================================
    public void CheckForButtonVisibility()
	{
		// Hides the unlock-level buttons once every level is unlocked, and the upgrade-all buttons
		// once strUnlockedCars equals that fixed string; the unlock-all button hides only when
		// both conditions hold. Level tiles are refreshed only while level selection is the
		// current state.
		bool blevels = false;
		bool bCar = false;
		if(StaticVariables.iUnlockedLevels >= StaticVariables.iTotalLevels)
		{
			btn_UnlockLevel_LS.SetActive(false);
			btn_UnlockLevel_Store.SetActive(false);
			blevels = true;
		}
		if(StaticVariables.strUnlockedCars == "1111111111")
		{
			btn_UpgradeAll_CS.SetActive(false);
			btn_UpgradeAll_Store.SetActive(false);
			bCar = true;
		}
		if(blevels && bCar)
		{
			btn_UnlockAll.SetActive(false);
		}
		
		if(StaticVariables.mGameState == eGAMESTATE.LevelSelection)
		{
			CheckForLevelVisibility();
		}
	}

	void CheckForLevelVisibility()
	{
		// Finds every active LSLevelDetails in the scene and lets each one update its own display.
		LSLevelDetails[] goLevelsDetails = FindObjectsOfType<LSLevelDetails>();

		foreach(LSLevelDetails goLevelDetails in goLevelsDetails)
		{
			goLevelDetails.Visibility();
		}
	}
	//======================================================

	IEnumerator ShowLevelSelectionPage(float delayTime = 0)
	{
		// The state goes to None at once, so no click is handled during the delay or the entry
		// animation; the entry animation sets LevelSelection when it is done.
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		CheckForButtonVisibility();
		obj_LS.SetActive(true);
		// Positioned after activation so the list opens scrolled to the latest unlocked level.
		SetLevelContentPos();
		StartCoroutine(obj_LS.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.LevelSelection));
	}

	IEnumerator CloseLevelSelectionPage()
	{
		// Starts the page's exit, which deactivates it after 0.25 s; the 0.1 s wait only sets this
		// coroutine's own length, and callers start it without waiting on it.
		StartCoroutine(obj_LS.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
	}
	//======================================================
	IEnumerator ShowSettingsPage(float delayTime = 0)
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		obj_Settings.SetActive(true);
		StartCoroutine(obj_Settings.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.Settings));
	}

	IEnumerator CloseSettingsPage()
	{
		StartCoroutine(obj_Settings.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
	}
	//======================================================
	IEnumerator ShowMenuPage(float delayTime = 0)
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		obj_Menu.SetActive(true);
		StartCoroutine(obj_Menu.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.Menu));

		// Callers start this coroutine without waiting for it, so this trailing wait holds back
		// none of their steps.
		yield return new WaitForSeconds(0.75f);
	}

	IEnumerator CloseMenuPage()
	{
		StartCoroutine(obj_Menu.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
	}

    IEnumerator ShowFreeCash(float delayTime = 0)
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		obj_FreeCash.SetActive(true);
		StartCoroutine(obj_FreeCash.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.FreeCash));
	}

	IEnumerator CloseFreeCash()
	{
		StartCoroutine(obj_FreeCash.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
		// The state stays None: ShowCharacterSelection, which the caller also starts, sets
		// CarSelection once its animation ends.
		StaticVariables.mGameState = eGAMESTATE.None;
	}
	//======================================================
	IEnumerator ShowStorePage(float delayTime = 0)
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		CheckForButtonVisibility();
		obj_Store.SetActive(true);
		StartCoroutine(obj_Store.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.Store));
	}

	IEnumerator CloseStorePage()
	{
		StartCoroutine(obj_Store.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
	}
	//======================================================
	IEnumerator ShowShopPage(float delayTime = 0)
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		obj_Shop.SetActive(true);
		// The StorePlus object is hidden while the shop is open and shown again 0.1 s after the
		// shop starts closing.
		obj_StorePlus.SetActive(false);
		StartCoroutine(obj_Shop.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.Shop));
	}

	IEnumerator CloseShopPage()
	{
		StartCoroutine(obj_Shop.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
		obj_StorePlus.SetActive(true);
	}
	//======================================================
	IEnumerator ShowCreditsPage(float delayTime = 0)
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		obj_Credits.SetActive(true);
		StartCoroutine(obj_Credits.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.Credits));
	}

	IEnumerator CloseCreditsPage()
	{
		StartCoroutine(obj_Credits.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
	}
	//======================================================
	IEnumerator ShowCharacterSelection(float delayTime = 0)
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		yield return new WaitForSeconds(delayTime);

		// Refreshes the button visibility before the car page appears.
		CheckForButtonVisibility();
		obj_CS.SetActive(true);
		StartCoroutine(obj_CS.GetComponent<MenuPageAnimation>().EntryAnimation(eGAMESTATE.CarSelection));
	}

	IEnumerator CloseCharacterSelection()
	{
		StartCoroutine(obj_CS.GetComponent<MenuPageAnimation>().ExitAnimation());
		yield return new WaitForSeconds(0.1f);
	}
	//======================================================
}
