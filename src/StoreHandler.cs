/*
 * Holds Inspector references to the store's buy and coin labels and its unlock and upgrade
 * buttons, with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreHandler : MonoBehaviour
{
	
	public Text txt_Buy1,txt_Buy2,txt_Buy3,txt_Buy4,txt_Buy5,txt_UnlockLevels,txt_UpgradeComplete,txt_UnlockAll;	
	public Text txt_Coin1,txt_Coin2,txt_Coin3,txt_Coin4,txt_Coin5,txt_VideoCoins;
	public GameObject btn_UnlockLevels,btn_Upgrades,btn_UnlockAll;

	void OnEnable()
	{
		
	}
}
