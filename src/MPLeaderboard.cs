/*
 * Rebuilds a kill leaderboard from the Photon player list, highlights the top scorer, and credits
 * the saved "Money" balance with five coins per kill gained since Awake. A rewarded ad can double
 * that payout, and MainMenu shows loading, waits a second, loads the menu scene and disconnects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MPLeaderboard : MonoBehaviour {
	[SerializeField]
	public GameObject leaderBoard;
	[SerializeField]
	public GameObject leaderBoardText;

	[SerializeField]
	public GameObject multMoney;

	[SerializeField]
	public Text money;

	/// <summary>
	/// Coins already credited by earlier UpdateLeaderboard runs.
	/// </summary>
	private int awardedMoney;
	private int levelStartScore;

	void Awake() {
		levelStartScore = PhotonNetwork.player.GetScore();
		UpdateLeaderboard();
	}

	[PunRPC]
	public void UpdateLeaderboard() {
		for (var i = 0; i < leaderBoard.transform.childCount; i++) {
			Destroy(leaderBoard.transform.GetChild(i).gameObject);
		}

		PhotonPlayer[] players = PhotonNetwork.playerList;
		int index = 0;
		// Starting at 0 means nobody is highlighted until a score is positive; ties keep the
		// earlier player.
		int max = 0;
		for (int i = 0; i < players.Length; i++) {
			if (players[i].GetScore() > max) {
				index = i;
				max = players[i].GetScore();
			}
		}
		for (int i = 0; i < players.Length; i++) {
			GameObject text = Instantiate(leaderBoardText);
			text.transform.SetParent(leaderBoard.transform);
			text.transform.localScale = Vector3.one;

			text.GetComponent<Text>().text = players[i].NickName + "                     | " + players[i].GetScore() + " Kill";
			if (index == i && max != 0) {
				text.GetComponent<Text>().color = Color.yellow;
			}
		}
		leaderBoard.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();

		// Five coins per kill made in this level, e.g. 3 kills pay 15.
		var moneyCurrent = (PhotonNetwork.player.GetScore() - levelStartScore) * 5;
		money.text = moneyCurrent + string.Empty;
		// Credits only the change since the last run, e.g. 10 paid earlier and 15 now adds 5.
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + moneyCurrent - awardedMoney);
		awardedMoney = moneyCurrent;
	}

	public void MultMoney() {
		cdi.ad.AdsMaster.ShowReward(success => {
			if (success) {

				var moneyCurrent = (PhotonNetwork.player.GetScore() - levelStartScore) * 5;
				// Takes back the normal payout before adding double it, so the net gain is one
				// extra payout.
				PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - moneyCurrent);

				money.text = moneyCurrent * 2 + string.Empty;
				PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + moneyCurrent * 2);
				multMoney.gameObject.SetActive(false);
			}
		});
	}

	public void MainMenu() {
		StartCoroutine(IMainMenu());
	}

	IEnumerator IMainMenu() {
		Loading.instance.Show();
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene("MainMenu_2");
		PhotonNetwork.Disconnect();
	}
}
