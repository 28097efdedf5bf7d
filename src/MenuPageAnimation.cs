/*
 * Provides the entry and exit animation shared by the menu pages. Entry hides the bottom items,
 * title and play button, fades the center group in over 0.5 s, pops the title, scales the bottom
 * items in one by one, slides the top items to a local height of 6, then punches the play button
 * into view. Only after all of that does it write the passed state to StaticVariables.mGameState,
 * which is what lets MenuHandler handle clicks again. Exit waits 0.25 s and then deactivates the
 * page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuPageAnimation : MonoBehaviour 
{
	public GameObject[] BottomMoveObjs;
	public GameObject[] TopMoveObjs;
	public GameObject btn_Play;
	public GameObject Title;
	public CanvasGroup obj_CenterFade;
	public iTween.EaseType mType = iTween.EaseType.linear;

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
			iTween.ScaleTo(Title, iTween.Hash("scale", Vector3.one,
											 "time", 0.15f,
											 "easetype", mType,
										     "islocal", true,
										     "delay", 0.5f));
			yield return new WaitForSeconds(0.1f);
		}
		//==========
		for(int i = 0; i < BottomMoveObjs.Length; i++)
		{
			iTween.ScaleTo(BottomMoveObjs[i], iTween.Hash("scale", Vector3.one,
												 "time", 0.25f,
												 "easetype", mType,
											     "islocal", true,
											     "delay", 0.5f));
			yield return new WaitForSeconds(0.12f);
		}
		for(int i = 0; i < TopMoveObjs.Length; i++)
		{
			// All top items move together, with no stagger, each after its own 0.5 s delay.
			iTween.MoveTo(TopMoveObjs[i], iTween.Hash("y", 6f,
												 "time", 0.25f,
												 "easetype", mType,
											     "islocal", true,
											     "delay", 0.5f));
		}
		yield return new WaitForSeconds(0.5f);
		//==========
		if(btn_Play)
		{
			btn_Play.SetActive(true);
			// A short spring punch around the button's scale makes it bounce as it appears.
			iTween.PunchScale(btn_Play, iTween.Hash("amount", Vector3.one * 0.25f, 
										   "time", 0.35f,
										   "islocal", true,
											"easetype", iTween.EaseType.spring));
			yield return new WaitForSeconds(0.35f);
		}
		StaticVariables.mGameState = mState;
	}

	/// <summary>
	/// Receives the tweened value each frame, rising from 0 to 1, and uses it as the group's alpha.
	/// </summary>
	public void FadeCenterObject(float Val)
	{
		obj_CenterFade.alpha = Val;
	}
	//===============================================================
	public IEnumerator ExitAnimation()
	{
		yield return new WaitForSeconds(0.25f);
		this.gameObject.SetActive(false);
	}
	//===============================================================
}
