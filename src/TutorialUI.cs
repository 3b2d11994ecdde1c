/*
 * Fades a tutorial panel's CanvasGroup out once and then deactivates it.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour
{
    CanvasGroup group;

    bool hasClosed = false;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();   
    }

    /// <summary>
    /// hasClosed makes every call after the first do nothing.
    /// </summary>
    public void CloseTutorial()
    {
        if (hasClosed)
            return;

        hasClosed = true;

        StopAllCoroutines();
        StartCoroutine(IClose());
    }

    IEnumerator IClose()
    {
        group.alpha = 1;

        // Alpha drops by 0.1 per frame, so the fade takes about ten frames whatever the frame
        // time.
        float t = 1;
        while (t >= 0)
        {
            group.alpha = t;

            t-=0.1f;
            yield return null;
        }

        group.alpha = 0;
        group.gameObject.SetActive(false);
    }
}
