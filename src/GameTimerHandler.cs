using UnityEngine;

/// <summary>
/// Counts the seconds that the level has been played; only GamePlay counts.
/// </summary>
public class GameTimerHandler : MonoBehaviour
{
	public static GameTimerHandler Instance;
	public float iLevelTime = 0;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if(StaticVariables.mGameState == eGAMESTATE.GamePlay)
		{
			iLevelTime += Time.deltaTime;
		}
	}
}
