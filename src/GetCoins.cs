/*
 * Coin reward popup: one panel offers a rewarded video, the other announces coins received, and
 * awarded coins are added to the stored Money balance. A static instance is set in Awake so other
 * code can open it.
 */
using cdi.ad;
using UnityEngine;
using UnityEngine.UI;

public class GetCoins : MonoBehaviour
{
	private FadeGroup fadeGroup;

	[SerializeField]
	private GameObject videoGet;

	[SerializeField]
	private GameObject geted;

	[SerializeField]
	private Text getMoneyText;

	public static GetCoins instance;

	public GetCoins()
	{
	}

	private void Awake()
	{
		GetCoins.instance = this;
		this.fadeGroup = base.GetComponent<FadeGroup>();
	}

	public void ShowVideoGet()
	{
		this.fadeGroup.UnFade(0.1f);
		this.geted.SetActive(false);
		this.videoGet.SetActive(true);
	}

	public void GetVideo()
	{
		UIShop.instance.UpdateUI();
		// Only a successful ad result grants 300 coins; the popup is already visible, so no fade
		// is requested.
		AdsMaster.ShowReward(delegate(bool success)
		{
			if (success)
			{
				this.ShowGeted(300, false);
				UIShop.instance.UpdateUI();
			}
		});
	}

	public void Close()
	{
		this.fadeGroup.Fade(0.1f);
	}

	public void ShowGeted(int money, bool needFade)
	{
		if (needFade)
		{
			this.fadeGroup.UnFade(0.1f);
		}
		this.geted.SetActive(true);
		this.videoGet.SetActive(false);
		this.getMoneyText.text = string.Concat(new object[]
		{
			"You got <color=#FFAE00FF><i>",
			money,
			"</i></color> coins!"
		});
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + money);
	}
}
