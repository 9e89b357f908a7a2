/*
 * Writes a reward amount into textCoin with a leading plus sign; for example, "50" becomes "+50".
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRewardUI : MonoBehaviour {
	public Text textCoin;
	public void SetReward(string str)
	{
		textCoin.text = "+" + str;
	}
}
