using UnityEngine;


/// <summary>
/// Single audio object kept across scene loads; Instance points to the most recently awoken copy.
/// </summary>
public class SoundsHandler : MonoBehaviour
{
	public static SoundsHandler Instance;
	[SerializeField]
	private AudioSource  _BGSoundsource;
	[SerializeField]
	private AudioSource _EffectsSoundssource;
	public AudioClip[] _BGSounds;
	public AudioClip _ButtonSound,_LFSound,_LCSound,_Blast;


	private float BGVolume = 0.5f;
	private eBGSoundSource mState = eBGSoundSource.NOSound;
	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad (this);
	}
	
	public void ChangeSoundState()
	{
		// The sound state is 1 for on and 0 for off; it is used directly as the global listener
		// volume.
		if (StaticVariables.iSoundStatus == 1) {
			StaticVariables.iSoundStatus = 0;
		} else {
			StaticVariables.iSoundStatus = 1;
		}
		AudioListener.volume = StaticVariables.iSoundStatus;
	}

	public void OnChangeBGSound(eBGSoundSource mSource)
	{
		// Asking again for the track already playing does nothing, so the music does not restart
		// on scene reload.
		if(mState == mSource)
			return ;
		mState = mSource;
		// The enum value is used as an index into _BGSounds, so the array order must match
		// eBGSoundSource.
		_BGSoundsource.clip = _BGSounds[(int)mSource];
		_BGSoundsource.Play();
		// Starts silent and fades up over 3 s; the Theme1 and Theme2 tracks aim for 0.25 instead
		// of 0.5.
		_BGSoundsource.volume = 0;
		BGVolume = 0.5f;
		if(mSource == eBGSoundSource.Theme1 || mSource == eBGSoundSource.Theme2)
		{
			BGVolume = 0.25f;
		}
		FadeVolumeOfBG(false);
	}
	
	public void FadeVolumeOfBG(bool FadeOut)
	{
		float endVal = 0;
		if(FadeOut)
		{
			endVal = 0;
		}else{
			endVal = BGVolume;
		}
		// Fades from the current volume, so a fade started midway keeps going smoothly from where
		// it is; the earlier fade stops so that only one sets the volume.
		if(GetComponent<iTween>())
			DestroyImmediate(GetComponent<iTween>());
		iTween.ValueTo(this.gameObject,iTween.Hash("from",_BGSoundsource.volume,"to",endVal,"time",3f,"easetype",iTween.EaseType.linear,"onupdate","updateVolumeItween","onupdatetarget",this.gameObject));	
	}

	public void updateVolumeItween(float vl)
	{
		_BGSoundsource.volume = vl;
	}

	public void OnPlayEffect(eEffectSoundSource mEffects)
	{
		switch(mEffects)
		{
			case eEffectSoundSource.Button:
					PlayButtonSound();
					break;
			case eEffectSoundSource.LevelFail:
					PlayLevelFail();
					break;
			case eEffectSoundSource.LevelComplete:
					PlayLevelComplete();
					break;
			case eEffectSoundSource.Drone:
				PlayBlast();
				break;
		}
	}

	private void PlayButtonSound()
	{
		_EffectsSoundssource.PlayOneShot(_ButtonSound);
	}
	
	private void PlayLevelComplete()
	{
		_EffectsSoundssource.PlayOneShot(_LCSound);
	}
	
	private void PlayLevelFail()
	{
		_EffectsSoundssource.PlayOneShot(_LFSound);
	}
	
	private void PlayBlast()
	{
		_EffectsSoundssource.PlayOneShot(_Blast);
	}
}
