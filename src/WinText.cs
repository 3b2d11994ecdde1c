using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows a random line from the WinWords text resource, then fades it out after three seconds.
/// </summary>
public class WinText : MonoBehaviour
{
    public static WinText instance;

    FadeGroup fadeGroup;

    [SerializeField]
    Text textField;

    Animator anim;

    public void Awake()
    {
        instance = this;
        fadeGroup = GetComponent<FadeGroup>();
        anim = textField.GetComponent<Animator>();

    }

    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine(IShow());
    }

    IEnumerator IShow()
    {
        TextAsset data = (TextAsset)Resources.Load("WinWords");
        // The split is on '\n' only, so lines may keep a '\r'; a trailing newline is trimmed first.
        string[] lineData = data.text.TrimEnd().Split('\n');

        textField.text = lineData[Random.Range(0, lineData.Length)];

        anim.Play("Show");
        fadeGroup.UnFade(0.02f);
        // The wait uses real time, so it still runs out when timeScale is slowed or 0.
        yield return new WaitForSecondsRealtime(3);
        fadeGroup.Fade(0.02f);

    }
}
