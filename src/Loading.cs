/*
 * Plays a loading overlay's Show and Hide animations through an Animator. The static instance is
 * overwritten by each one that wakes, so other scripts reach the most recent one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public static Loading instance;

    [SerializeField] private bool autoHide;
    [SerializeField] private bool autoShow;

    private RawImage image;
    private Animator anim;

    [SerializeField] private float speed = 0.2f;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        image = GetComponentInChildren<RawImage>();

        instance = this;

        if (autoShow)
        {
            // Invoke with a zero delay defers the call instead of running it inside Awake.
            Invoke("Show", 0);
        }

        if (autoHide)
        {
            Invoke("Hide", 0);
        }
    }

    public void Show()
    {
        // Stopping this behaviour's coroutines first drops a pending Show or Hide that has not
        // played yet, so the most recent call wins.
        StopAllCoroutines();
        StartCoroutine(IShow());
    }

    public void Hide()
    {
        StopAllCoroutines();
        StartCoroutine(IHide());
    }

    private IEnumerator IShow()
    {
        yield return null;
        anim.Play("Show");
    }

    private IEnumerator IHide()
    {
        yield return null;
        anim.Play("Hide");
    }
}
