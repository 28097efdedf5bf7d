/*
 * Mirrors the global coin total into a label, checking each frame and rewriting the text only when
 * the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateCoinCount : MonoBehaviour
{
	public Text _CoinText;
 	private int currentCoinVal = -1;
	void Awake()
	{
		currentCoinVal = StaticVariables.iTotalCoins;
		_CoinText.text = ""+currentCoinVal;
	}
	void Update()
	{
		if(currentCoinVal != StaticVariables.iTotalCoins)
		{
			currentCoinVal = StaticVariables.iTotalCoins;
			_CoinText.text = ""+currentCoinVal;
		}
	}
}
