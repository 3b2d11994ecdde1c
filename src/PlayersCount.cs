/*
 * Refreshes a label with the Photon player count every 2.5 seconds in an endless loop; the first
 * update appears only after the first wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayersCount : MonoBehaviour
{
    Text label;

    void Awake()
    {
        label = GetComponent<Text>();
        StartCoroutine(GetPlayerList());
    }

    IEnumerator GetPlayerList()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.5f);

            Debug.Log(PhotonNetwork.countOfPlayers);

            label.text = "Players: " + PhotonNetwork.countOfPlayers;
        }
    }
}
