/*
 * Plays the level-fail panel's entry in the same sequence as the level-complete panel: hide the
 * parts, fade the center in, pop the title, count time and reward up, scale the bottom items in,
 * then show the play button. It pays a smaller reward into StaticVariables.iTotalCoins, but it
 * unlocks no level and leaves the stored score untouched. The passed state is written to
 * StaticVariables.mGameState only after the last step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelFailAnimation : MonoBehaviour 
{
	public GameObject[] BottomMoveObjs;
	public GameObject btn_Play;
	public GameObject Title;
	public CanvasGroup obj_CenterFade;
	public iTween.EaseType mType = iTween.EaseType.linear;

	public Text txt_TimeVal, txt_RewardsVal;
	int rewards;
	//===============================================================
	public IEnumerator EntryAnimation(eGAMESTATE mState)
	{
		for (int i = 0; i < BottomMoveObjs.Length; i++)
		{
			BottomMoveObjs[i].transform.localScale = Vector3.zero;
		}
		if(Title)
		{
			Title.transform.localScale = Vector3.zero;
		}
		if(btn_Play)
		{
			btn_Play.SetActive(false);
		}

		UpdateTimerVal(0);
		UpdateRewardsVal(0);

		if(obj_CenterFade)
		{
			iTween.ValueTo(obj_CenterFade.gameObject,
					   iTween.Hash("from", 0.0f,
								   "to", 1.0f,
								   "time", 0.5f,
								   "easetype", iTween.EaseType.linear,
							       "onupdate", "FadeCenterObject",
							       "onupdatetarget", gameObject));
		}
		//==========
		if(Title)
		{
			// Delayed 0.5 s so the title pops in after the 0.5 s center fade has finished.
			iTween.ScaleTo(Title, iTween.Hash("scale", Vector3.one,
											 "time", 0.15f,
											 "easetype", mType,
										     "islocal", true,
										     "delay", 0.5f));
			yield return new WaitForSeconds(0.1f);
		}
		// The reward is 500 minus 5 per unit of level time, floored at zero, plus 25 per level
		// number. For example, time 60 and level 4 give 500 - 300 = 200, then + 100 = 300.
		rewards = 500 - (int)(GameTimerHandler.Instance.iLevelTime * 5);
		if (rewards <= 0)
			rewards = 0;
		rewards += 25 * StaticVariables.iSelectedLevel;
		StaticVariables.iTotalCoins += rewards;
		//==============
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f,
									"to", GameTimerHandler.Instance.iLevelTime,
									"time", 0.5f,
									"easetype", iTween.EaseType.linear,
									"onupdate", "UpdateTimerVal",
									"onupdatetarget", gameObject));
		yield return new WaitForSeconds(0.35f);
		// The label counts up from 0 to the reward over one second through UpdateRewardsVal.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0,
									"to", rewards,
									"time", 1f,
									"easetype", iTween.EaseType.linear,
									"onupdate", "UpdateRewardsVal",
									"onupdatetarget", gameObject));
		//==============
		yield return new WaitForSeconds(0.35f);
		for(int i = 0; i < BottomMoveObjs.Length; i++)
		{
			iTween.ScaleTo(BottomMoveObjs[i], iTween.Hash("scale", Vector3.one,
												 "time", 0.25f,
												 "easetype", mType,
											     "islocal", true,
											     "delay", 0.5f));
			yield return new WaitForSeconds(0.12f);
		}
		// An extra pause after the last bottom item lets its scale finish before the play button
		// appears.
		yield return new WaitForSeconds(0.5f);
		//==========
		if(btn_Play)
		{
			btn_Play.SetActive(true);
			iTween.PunchScale(btn_Play, iTween.Hash("amount", Vector3.one * 0.25f, 
										   "time", 0.35f,
										   "islocal", true,
											"easetype", iTween.EaseType.spring));
			yield return new WaitForSeconds(0.35f);
		}
		StaticVariables.mGameState = mState;
	}
	public void FadeCenterObject(float Val)
	{
		obj_CenterFade.alpha = Val;
	}

	public void UpdateTimerVal (int val)
	{
		int secondsLeft = Mathf.FloorToInt(val % 60f);
		int minutesLeft = Mathf.FloorToInt(val / 60f);

		txt_TimeVal.text = string.Empty + minutesLeft + ":" + secondsLeft.ToString ("00");
	}

	public void UpdateRewardsVal (int val)
	{
		txt_RewardsVal.text = string.Empty + val;
	}
	//===============================================================
	public IEnumerator ExitAnimation()
	{
		yield return new WaitForSeconds(0.25f);
		this.gameObject.SetActive(false);
	}

	public void Video2XRewards()
	{
	
	}
}
