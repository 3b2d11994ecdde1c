/*
 * Unlocks level-select buttons from saved progress. On wake, every button under both the regular
 * and the holiday containers is made non-interactable. Then the first N+1 buttons of each
 * container become interactable, where N is a count stored in PlayerPrefs. The reset has to run
 * first so that only buttons backed by saved progress stay clickable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour
{
    [SerializeField] private GameObject levelsContent;
    [SerializeField] private GameObject halloweenLevels;

    private void Awake()
    {
        CloseLevels();
        LoadLevels();
    }

    public void LoadLevels()
    {
        // A missing key reads as 0, so with no saved progress the first button is still enabled; a
        // stored value of 3 enables children 0 through 3.
        int levels = PlayerPrefs.GetInt("OpenedLevels");

        for (int i = 0; i < levels + 1; i ++)
        {
            Transform levelButton = levelsContent.transform.GetChild(i);
            levelButton.GetComponent<Button>().interactable = true;
        }

        int hLevels = PlayerPrefs.GetInt("HOpenedLevels");
        for (int i = 0; i < hLevels + 1; i++)
        {
            Transform levelButton = halloweenLevels.transform.GetChild(i);
            levelButton.GetComponent<Button>().interactable = true;
        }
    }

    public void CloseLevels()
    {
        int totalChild = levelsContent.transform.childCount;

        for (int i = 0; i < totalChild; i++)
        {
            Transform levelButton = levelsContent.transform.GetChild(i);
            levelButton.GetComponent<Button>().interactable = false;
        }

        int hTotalChild = halloweenLevels.transform.childCount;

        for (int i = 0; i < hTotalChild; i++)
        {
            Transform levelButton = halloweenLevels.transform.GetChild(i);
            levelButton.GetComponent<Button>().interactable = false;
        }
    }
}
