using UnityEngine;

/// <summary>
/// Starts the level's play and fades the music out on pause and back in on resume.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController Instance;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		StaticVariables.mGameState = eGAMESTATE.GamePlay;
	}

	public void OnPause()
	{
		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.FadeVolumeOfBG(true);
		}
	}

	public void OnResume()
	{
		if(SoundsHandler.Instance)
		{
			SoundsHandler.Instance.FadeVolumeOfBG(false);
		}
	}
}
