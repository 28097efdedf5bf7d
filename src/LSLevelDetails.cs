using UnityEngine;

/// <summary>
/// A level tile on the level-selection page: its lock shows while the level is above iUnlockedLevels.
/// </summary>
public class LSLevelDetails : MonoBehaviour
{
	public int iLevelNo;
	public GameObject obj_Lock;

	void OnEnable()
	{
		Visibility();
	}

	public void Visibility()
	{
		obj_Lock.SetActive(iLevelNo > StaticVariables.iUnlockedLevels);
	}

	/// <summary>
	/// The tile's button: an unlocked level is selected and car selection opens; a locked one does nothing.
	/// </summary>
	public void OnLevelClick()
	{
		if(iLevelNo > StaticVariables.iUnlockedLevels)
			return;
		StaticVariables.iSelectedLevel = iLevelNo;
		MenuHandler.Instance.OnButtonClick("Lvls");
	}
}
