/*
 * Plays a timed pop-up entry and exit for a panel with iTween, as coroutines that the caller
 * starts. On entry, a CanvasGroup fades from 0 to 1 through OnValueChangeFillAmount while the
 * center object slides to local y 0. After 0.55 s the two side objects spread to ±xEagleMovePos,
 * the scaling object grows to x = 1, and the global game state is set. Exit runs the same steps in
 * reverse: it closes the side objects, returns the center to the y saved in Awake, fades out and
 * deactivates the panel.
 */
using UnityEngine;
using System.Collections;

public class PopUpAnimation : MonoBehaviour
{
	public GameObject obj_FadeObj;
	public GameObject obj_MoveCenterObject;
	public GameObject obj_Eagle_Left,obj_Eagle_Right;
	public GameObject obj_ScalingObj;

	public float xEagleMovePos = 230;

	/// <summary>
	/// The center object's resting local y, captured in Awake before any tween moves it, so the
	/// exit can slide it back there.
	/// </summary>
	private float yPosStart;
	void Awake()
	{
		yPosStart = obj_MoveCenterObject.transform.localPosition.y;
	}

	public IEnumerator OnEntryAnimation(eGAMESTATE mState,float delayTime = 0)
	{
		// Alpha is zeroed before the delay so the panel stays invisible while it waits delayTime.
		obj_FadeObj.GetComponent<CanvasGroup>().alpha = 0;
		yield return new WaitForSeconds(delayTime);
		iTween.ValueTo(obj_FadeObj,iTween.Hash("from",0f,"to",1f,"time",0.15f,"easetype",iTween.EaseType.easeOutSine,"onupdate","OnValueChangeFillAmount","onupdatetarget",this.gameObject));
		iTween.MoveTo(obj_MoveCenterObject,iTween.Hash("y",0,"time",0.5f,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
		// Waits out the 0.5 s center slide, plus a small margin, before the side objects start
		// moving.
		yield return new WaitForSeconds(0.55f);
		iTween.MoveTo(obj_Eagle_Left,iTween.Hash("x",-xEagleMovePos,"time",0.1f,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
		iTween.MoveTo(obj_Eagle_Right,iTween.Hash("x",xEagleMovePos,"time",0.1f,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
		iTween.ScaleTo(obj_ScalingObj,iTween.Hash("x",1,"time",0.1f,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
		yield return new WaitForSeconds(0.15f);
		// The state changes only after the whole entry, at delayTime + 0.7 s (0 + 0.55 + 0.15 =
		// 0.7 s for no delay); UIHandler ignores buttons until then.
		StaticVariables.mGameState = mState;
	}
	/// <summary>
	/// iTween calls this by the name given in "onupdate" on every frame of the fade, so renaming it
	/// silently stops the fade.
	/// </summary>
	public void OnValueChangeFillAmount(float val)
	{
		obj_FadeObj.GetComponent<CanvasGroup>().alpha = val;	
	}

	public IEnumerator OnExitAnimation(float delayTime = 0)
	{
		iTween.MoveTo(obj_Eagle_Left,iTween.Hash("x",0,"time",0.15f,"easetype",iTween.EaseType.easeInBack,"islocal",true));
		iTween.MoveTo(obj_Eagle_Right,iTween.Hash("x",0,"time",0.15f,"easetype",iTween.EaseType.easeInBack,"islocal",true));
		iTween.ScaleTo(obj_ScalingObj,iTween.Hash("x",0,"time",0.15f,"easetype",iTween.EaseType.easeInBack,"islocal",true));
		yield return new WaitForSeconds(0.2f);
		iTween.MoveTo(obj_MoveCenterObject,iTween.Hash("y",yPosStart,"time",0.4f,"easetype",iTween.EaseType.easeInBack,"islocal",true));
		yield return new WaitForSeconds(0.4f);
		iTween.ValueTo(obj_FadeObj,iTween.Hash("from",1f,"to",0f,"time",0.15f,"easetype",iTween.EaseType.easeInSine,"onupdate","OnValueChangeFillAmount","onupdatetarget",this.gameObject));
		yield return new WaitForSeconds(0.15f);
		// Deactivation comes 0.75 s after the exit starts (0.2 + 0.4 + 0.15).
		this.gameObject.SetActive(false);
	}

}
