/*
 * Shows a staggered pop-in: every ScaleObjs entry is collapsed to zero scale, an optional center
 * CanvasGroup fades in, and then each object springs to full size 0.15 s after the previous one.
 * The global state is set at the end. Exit fades the center out and deactivates after 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class PopUpAnimationHandler : MonoBehaviour
{
	public CanvasGroup obj_CenterFade;
	public GameObject[] ScaleObjs;
	
	public IEnumerator EntryAnimation(eGAMESTATE mState)
	{
		for(int i = 0 ; i < ScaleObjs.Length ;i++)
		{
			ScaleObjs[i].transform.localScale = Vector3.zero;
		}
		
		if(obj_CenterFade)
		{
			iTween.ValueTo(obj_CenterFade.gameObject,iTween.Hash("from",0f,"to",1f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeCenterObject","onupdatetarget",this.gameObject));
			// Waits only 0.4 s, so the scaling starts before the 0.5 s fade ends.
			yield return new WaitForSeconds(0.4f);
		}
		for(int i = 0 ; i < ScaleObjs.Length ;i++)
		{
			iTween.ScaleTo(ScaleObjs[i],iTween.Hash("scale",Vector3.one,"time",0.25f,"easetype",iTween.EaseType.spring));
			yield return new WaitForSeconds(0.15f);
		}
		// For example, with a fade and three objects the state changes at 0.4 + 3 × 0.15 = 0.85 s.
		StaticVariables.mGameState = mState;
	}

	public void FadeCenterObject(float Val)
	{
		obj_CenterFade.alpha = Val;
	}

	public IEnumerator ExitAnimation()
	{
		if(obj_CenterFade)
			iTween.ValueTo(obj_CenterFade.gameObject,iTween.Hash("from",1f,"to",0f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeCenterObject","onupdatetarget",this.gameObject));
		yield return new WaitForSeconds(0.5f);
		this.gameObject.SetActive(false);
	}
}
