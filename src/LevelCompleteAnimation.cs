/*
 * Plays the level-complete panel's entry. It hides the panel's parts, fades the center group in,
 * pops the title, counts the elapsed time and the earned reward up on screen, scales the bottom
 * items in one by one, then shows the play button. Along the way it unlocks the next level and
 * adds the reward both to StaticVariables.iTotalCoins and to the "CC_Score" PlayerPrefs total.
 * Only at the very end does it write the passed state into StaticVariables.mGameState, so anything
 * keyed on that state waits until the animation is over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelCompleteAnimation : MonoBehaviour 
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
		// Unlocks the next level only when the level just played is the highest unlocked one and
		// is not the last; replaying an earlier level leaves the count unchanged.
		if (StaticVariables.iUnlockedLevels == StaticVariables.iSelectedLevel)
		{
			if (StaticVariables.iUnlockedLevels < StaticVariables.iTotalLevels)
				StaticVariables.iUnlockedLevels ++;
		}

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

		// Resets both labels to zero before the tweens start counting them up.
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
			// The 0.5 s delay lets the center fade, which also lasts 0.5 s, finish before the
			// title pops in.
			iTween.ScaleTo(Title, iTween.Hash("scale", Vector3.one,
											 "time", 0.15f,
											 "easetype", mType,
										     "islocal", true,
										     "delay", 0.5f));
			yield return new WaitForSeconds(0.1f);
		}
		// The reward is 1000 minus 5 per unit of level time, floored at zero, plus 100 per level
		// number, plus UIHandler's extra rewards. For example, time 120, level 3 and extras 50
		// give 1000 - 600 = 400, then + 300 = 700, then + 50 = 750.
		rewards = 1000 - (int)(GameTimerHandler.Instance.iLevelTime * 5);
		if (rewards <= 0)
			rewards = 0;
		rewards += 100 * StaticVariables.iSelectedLevel;
		rewards += UIHandler.Instance.iTotalExtraRewards;

		StaticVariables.iTotalCoins += rewards;
		int score = rewards + PlayerPrefs.GetInt ("CC_Score");

        PlayerPrefs.SetInt ("CC_Score", score);



        //==============
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f,
                                    "to", GameTimerHandler.Instance.iLevelTime,
                                    "time", 0.5f,
                                    "easetype", iTween.EaseType.linear,
                                    "onupdate", "UpdateTimerVal",
                                    "onupdatetarget", gameObject));
		yield return new WaitForSeconds(0.35f);
		// iTween calls UpdateRewardsVal on this object each frame with the tweened value, so the
		// label counts from 0 up to the reward over one second.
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
			// Staggers the bottom items 0.12 s apart; each one still waits its own 0.5 s delay
			// before it starts scaling.
			yield return new WaitForSeconds(0.12f);
		}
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
		// Formats a count of seconds as minutes:seconds with two-digit seconds, so 125 gives
		// "2:05".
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
		// Waits 0.25 s before deactivating the whole panel.
		yield return new WaitForSeconds(0.25f);
		this.gameObject.SetActive(false);
	}
}
