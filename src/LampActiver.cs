/*
 * Runs a list of lamp objects in sequence. In Lamp mode, Start lights each lamp for delay seconds,
 * fires onEnded after the last one, waits waitForNext and repeats. Each Fade call instead fades
 * one lamp's Image in and out, then moves a shared index on to the next lamp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LampActiver : MonoBehaviour {

	public enum Mode
	{
		Lamp,
		Fade
	}

	private int currentLamp;
	[SerializeField] private Mode mode;
	[SerializeField] private UnityEvent onEnded;
	[SerializeField] private List<GameObject> lamps = new List<GameObject>();
	[SerializeField] private float delay = 0.2f;
	[SerializeField] private float waitForNext = 0.2f;

	private void Start()
	{
		if(mode == Mode.Lamp)
		{
			StartCoroutine(IActiveLamp());
		}
	}

	IEnumerator IActiveLamp()
	{
		for(int i = 0; i < lamps.Count; i++)
		{
			lamps[i].SetActive(true);
			yield return new WaitForSeconds(delay);
			lamps[i].SetActive(false);
		}

		onEnded.Invoke();

		yield return new WaitForSeconds(waitForNext);
		// Starting a fresh coroutine keeps the cycle going until the object is disabled or
		// destroyed.
		StartCoroutine(IActiveLamp());
		
	}

	IEnumerator IActiveFade()
	{
		for(int i = 0; i < lamps.Count; i++)
		{
			lamps[i].SetActive(true);
			var img = lamps[i].GetComponent<Image>();
			var color = img.color;

			float value = 0;
			while(value<1)
			{
				color.a = value;
				img.color = color;
				yield return null;
				value += 0.01f;
			}
			yield return new WaitForSeconds(delay);

			float value2 = 1;
			while(value2>=0)
			{
				color.a = value2;
				img.color = color;
				yield return null;
				value2 -= 0.01f;
			}

			lamps[i].SetActive(false);

			yield return new WaitForSeconds(waitForNext);
		}

		StartCoroutine(IActiveFade());
} 

	public void Fade()
	{
		Debug.Log("Start Fade");
		StartCoroutine(IFade());
	}
	
	IEnumerator IFade()
	{ 
		lamps[currentLamp].SetActive(true);
		var img = lamps[currentLamp].GetComponent<Image>();
		var color = img.color;

		float value = 0;
		while (value < 1)
		{
			color.a = value;
			img.color = color;
			yield return null;
			// At 0.04 per frame each half of the fade takes about 25 frames.
			value += 0.04f;
		}
		yield return new WaitForSeconds(delay);

		float value2 = 1;
		while (value2 >= 0)
		{
			color.a = value2;
			img.color = color;
			yield return null;
			value2 -= 0.04f;
		}

		lamps[currentLamp].SetActive(false);

		// The index advances only after the fade out. With three lamps, successive calls show 0,
		// 1, 2, then 0 again.
		currentLamp++;
		if(currentLamp >= lamps.Count)
		{
			currentLamp = 0;
		}
	}
}
