/*
 * Drives the in-level UI. OnButtonClick routes each button press: it plays the click effect, then
 * acts only if the button name fits the current global game state, so "Retry" or "Home" does
 * nothing during play. The pause, instruction, fail and complete panels are shown here. Fail and
 * complete first set the state to None and wait 3 s before their entry animation, which sets the
 * final state when it ends. Retry, Home and Next all load LoadingScene with MenuScene as the
 * target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{
	public static UIHandler Instance;
	public GameObject obj_LF,obj_LC,obj_Pause,obj_Instruction;
	private Transform _CheckPoint;
	public Text _SoundTxt;
	public Text _cointoAdd;
	public GameObject _cointoAddParent;
	[HideInInspector]
	public int iTotalExtraRewards = 0;
	void Awake()
    {
		// Applies the saved sound status (1 or 0) as the listener volume before the label is set.
		AudioListener.volume = StaticVariables.iSoundStatus;
		SetSoundState();
		// The null check lets this scene run without the persistent sound object; OnChangeBGSound
		// returns early if Theme1 is already playing.
		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.Theme1);
		}
		Instance = this;
	}
	
	void OnEnable()
	{
		if (Instance == null) 
		{
			Instance = this;
		}
	}
	
	/// <summary>
	/// Instance is cleared while this handler is disabled and restored in OnEnable, so callers that
	/// check Instance see null in between.
	/// </summary>
	void OnDisable()
	{
		if(Instance)
			Instance = null;
	}
	void Start () 
	{
		StaticVariables.b_isShowCharacterSelection = false;
		StaticVariables.b_isShowLevelSelection = false;
		// GetInt returns 0 for a missing key, so the instruction shows 0.75 s after start until Ok
		// stores Ins_CC = 1.
		if(PlayerPrefs.GetInt("Ins_CC") != 1)
		{
			Invoke("ShowInstruction",0.75f);
		}
	}
	// Update is called once per frame
	void Update ()
    {
	    
	}

	#region OnButtonClick
	public void OnButtonClick(string _btnName)
	{
		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
		}
		Debug.Log("State: "+StaticVariables.mGameState+":::"+_btnName);
		// Names that don't fit the state are ignored; None and RetriveLevel accept no button at
		// all.
		switch(StaticVariables.mGameState)
		{
			case eGAMESTATE.GamePlay:
				if(_btnName == "Pause")
				{
					ShowPause();
				}
				break;	
			case eGAMESTATE.LevelFail:
				if(_btnName == "Retry")
				{
					OnRetryClick();     	
				}else if(_btnName == "Home")
				{
					OnHomeClick();		
				}
				break;
			case eGAMESTATE.LevelComplete:
				if(_btnName == "Next")
				{
					OnNextClick();		
				}else if(_btnName == "Retry")
				{
					OnRetryClick();
				}else if(_btnName == "Home")
				{
					OnHomeClick();		
				}
				break;
			case eGAMESTATE.Pause:
				if(_btnName == "Resume")
				{
					OnResumeClick();	
				}else if(_btnName == "Retry")
				{
					OnRetryClick();     	
				}else if(_btnName == "Home")
				{
					OnHomeClick();		
				}
				else if(_btnName == "Sound")
				{
					if(SoundsHandler.Instance)
					{
						SoundsHandler.Instance.ChangeSoundState();
					}
					// The label is refreshed even when SoundsHandler is absent, in which case the
					// status is unchanged.
					SetSoundState();
				}
				break;
			case eGAMESTATE.Instruction:
				if(_btnName == "Ok")
				{
					OnInstructionOkClick();
				}
				break;
			case eGAMESTATE.RetriveLevel:
				break;
		}
	}
	#endregion

	private void SetSoundState()
	{
		if(StaticVariables.iSoundStatus == 1)
		{
			_SoundTxt.text = "Sound On";
		}else{
			_SoundTxt.text = "Sound Off";
		}
	}

	#region ShowPause_Resume
	public void ShowInstruction()
	{
		StaticVariables.mGameState = eGAMESTATE.Instruction;
		obj_Instruction.SetActive(true);
	}
	
	private void OnInstructionOkClick()
	{
		PlayerPrefs.SetInt("Ins_CC",1);
		obj_Instruction.SetActive(false);
		StaticVariables.mGameState = eGAMESTATE.GamePlay;
	}

	public void ShowPause()
	{
		GameController.Instance.OnPause();
		StaticVariables.mGameState = eGAMESTATE.Pause;
		obj_Pause.SetActive(true);
	}

	#endregion

	#region UpdateCheckPoint_CallShowLevelComplete_ShowLevelFail

	public void UpdateCheckPoint(Transform _pt)
	{
		_CheckPoint = _pt;
	}

	public void UpdateReward()
	{
		// The integer Random.Range excludes its upper bound, so the bonus is 50 to 149.
		int tempAdd = Random.Range(50, 150);
		iTotalExtraRewards+=tempAdd;
		_cointoAdd.text = "+"+tempAdd;
		_cointoAddParent.SetActive(true);
		// Removing the running shake stops its oncomplete, so an earlier reward can't hide the new
		// label early.
		if(_cointoAddParent.GetComponent<iTween>())
			DestroyImmediate(_cointoAddParent.GetComponent<iTween>());
		iTween.ShakeScale(_cointoAddParent,iTween.Hash("amount",Vector3.one*0.05f,"time",2f,"easetype",iTween.EaseType.linear,"oncomplete","DisableAfterDelay","oncompletetarget",this.gameObject));
	}

	public void DisableAfterDelay()
	{
		_cointoAddParent.SetActive(false);
	}

	public void ShowLevelFail()
	{
		// State None blocks every button, including Pause, during the 3 s wait.
		StaticVariables.mGameState = eGAMESTATE.None;
		Invoke("EnabledLevelFailAfterDelay",3.0f);
	}

	private void EnabledLevelFailAfterDelay()
	{
		// Set again after the delay; the entry animation sets LevelFail only when it ends.
		StaticVariables.mGameState = eGAMESTATE.None;
		obj_LF.SetActive(true);
		StartCoroutine(obj_LF.GetComponent<LevelFailAnimation>().EntryAnimation(eGAMESTATE.LevelFail));
	}

	public void ShowLevelComplete()
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		Invoke("EnableLevelComplete",3.0f);
	}
	
	private void EnableLevelComplete()
	{
		StaticVariables.mGameState = eGAMESTATE.None;
		obj_LC.SetActive(true);
		StartCoroutine(obj_LC.GetComponent<LevelCompleteAnimation>().EntryAnimation(eGAMESTATE.LevelComplete));
	}

	#endregion

	#region Events_Resume_Retry_Home_Next
	private void OnResumeClick()
	{
		obj_Pause.SetActive(false);
		StaticVariables.mGameState = eGAMESTATE.GamePlay;
		GameController.Instance.OnResume();
	}
	
	private void OnNextClick()
	{
		// Next, Retry and Home differ only in this flag; Home sets none, and Start clears both.
		StaticVariables.b_isShowLevelSelection = true;
		StaticVariables.sSceneToBeLoaded = "MenuScene";
		SceneManager.LoadScene("LoadingScene");
	}
	
	private void OnRetryClick()
	{
		StaticVariables.b_isShowCharacterSelection = true;
		StaticVariables.sSceneToBeLoaded = "MenuScene";
		SceneManager.LoadScene("LoadingScene");
	}
	
	private void OnHomeClick()
	{
		StaticVariables.sSceneToBeLoaded = "MenuScene";
		SceneManager.LoadScene("LoadingScene");
	}

	#endregion
}
