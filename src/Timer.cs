/*
 * Shows a countdown followed by GO, with each step animated in and out. Play is ignored while a
 * countdown runs, since the state stays Show until the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    private enum TimerState
    {
        Idle, Show
    }

    private TimerState currentState;

    [SerializeField] private Text timerText;
    [SerializeField] private Animator timerAnimator;

    [SerializeField] private Color numberColor;
    [SerializeField] private Color goColor;

    public void Play(int secconds, float speed = 0.15f)
    {
        if (currentState == TimerState.Idle)
        {
            StartCoroutine(IPlay(secconds, speed));
        }
    }

    private IEnumerator IPlay(int secconds, float speed)
    {
        currentState = TimerState.Show;

        timerText.color = numberColor;

        for (int i = secconds; i > 0; i--)
        {
            timerText.text = string.Empty + i;
            timerAnimator.Play("Show");
            // Realtime waits keep the countdown running when Time.timeScale is zero. Each step
            // takes two waits, so Play(3) at the default 0.15 lasts 3×0.3 plus 0.3 for GO, 1.2
            // seconds.
            yield return new WaitForSecondsRealtime(speed);
            timerAnimator.Play("Hide");
            yield return new WaitForSecondsRealtime(speed);
        }

        timerText.text = "GO";
        timerText.color = goColor;
        timerAnimator.Play("Show");
        yield return new WaitForSecondsRealtime(speed);
        timerAnimator.Play("Hide");
        yield return new WaitForSecondsRealtime(speed);

        currentState = TimerState.Idle;
    }
}
