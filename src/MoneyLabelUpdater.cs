/*
 * Shows the saved "Money" value in this object's Text, refreshed once a second by an endless
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MoneyLabelUpdater : MonoBehaviour
{
    Text moneyLabel;

    void Start()
    {
        moneyLabel = GetComponent<Text>();
        StartCoroutine(IUpdateUI());
    }

    IEnumerator IUpdateUI()
    {
        while (true)
        {
            // A missing key reads as 0.
            moneyLabel.text = PlayerPrefs.GetInt("Money") + string.Empty;

            yield return new WaitForSeconds(1);
        }
    }
}
