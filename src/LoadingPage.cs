/*
 * Shows a loading screen and, two seconds after start, begins loading the scene named in
 * StaticVariables.sSceneToBeLoaded in the background. While that load exists, Update fills the
 * progress bar, writes the same percentage into two labels and cycles the "Loading" text through
 * one to three dots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingPage : MonoBehaviour 
{
	private AsyncOperation _async;//the scene loading in the background

	[SerializeField]
	private Image _ProgressBarSlider;

	public Text txt_Loading1, txt_Loading2;
	public Text txt_Loading;
	int length = 0;
	float timer = 0;
	string _str = "Loading";
	//======================================================
	void Awake()
	{
       
        // Applies the stored sound setting as the global listener volume.
        AudioListener.volume = StaticVariables.iSoundStatus;
	}



	//======================================================

	void Start()
	{
        Invoke("RequestToLoadNextScene", 2f);
		_ProgressBarSlider.fillAmount = 0;
		txt_Loading1.text = "0 %";
		txt_Loading2.text = "0 %";
	}
	//======================================================

	void RequestToLoadNextScene()
	{
		StartCoroutine(ieRequestToLoadNextScene());
	}

	IEnumerator ieRequestToLoadNextScene()
	{
		if(StaticVariables.sSceneToBeLoaded == string.Empty)
			yield break;

		_async = Application.LoadLevelAsync(StaticVariables.sSceneToBeLoaded);
		yield return _async;
	}
	//======================================================

	void Update()
	{
		if(_async != null)
		{ 
			// The percentage shown is the fill amount times 100, truncated, so a progress of 0.5
			// shows "60 %".
			_ProgressBarSlider.fillAmount = _async.progress + 0.1f;
			txt_Loading1.text = string.Empty + (int)(_ProgressBarSlider.fillAmount * 100) +  " %";
			txt_Loading2.text = string.Empty + (int)(_ProgressBarSlider.fillAmount * 100) +  " %";

			SetLoadingText();
		}
	}

	void SetLoadingText()
	{
		timer += Time.deltaTime;
		// Every 0.1 s the text steps through four strings: one, two and three dots, then none.
		if (timer >= 0.1f)
		{
			timer = 0f;

			length++;
			if (length == 1)
			{
				_str = "Loading.";
			}
			else if (length == 2)
			{
				_str = "Loading..";
			}
			else if (length == 3)
			{
				_str = "Loading...";
			}
			else if (length == 4)
			{
				length = 0;
				_str = "Loading";
			}
			txt_Loading.text = _str;
		}
	}
}
