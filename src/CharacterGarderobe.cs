/*
 * Shows one mask, one body and one pants object per character, picked at random or from saved
 * indices when the character starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGarderobe : MonoBehaviour
{
    private int currentMask;
    private int currentBody;
    private int currentPants;

    [SerializeField]
    private bool randomGardorebe;

    [SerializeField]
    private List<GameObject> masks = new List<GameObject>();
    [SerializeField]
    private List<GameObject> bodys = new List<GameObject>();
    [SerializeField]
    private List<GameObject> pants = new List<GameObject>();

    private void Start()
    {
        UpdateCharacter();
    }
    
    public void UpdateCharacter()
    {
        if (randomGardorebe)
        {
            // Random.Range with ints excludes the upper bound, so each pick is a valid index
            // whenever its list is non-empty.
            currentMask = Random.Range(0, masks.Count);
            currentBody = Random.Range(0, bodys.Count);
            currentPants = Random.Range(0, pants.Count);
        }
        else
        {
            // A missing key reads as 0, so an unsaved choice shows the first item.
            currentMask = PlayerPrefs.GetInt("G_Mask");
            currentBody = PlayerPrefs.GetInt("G_Body");
            currentPants = PlayerPrefs.GetInt("G_Pant");
        }

        SetGarderobe(currentMask, currentBody, currentPants);
    }

    public void SetGarderobe(int _mask, int _body, int _pants)
    {
        // Everything is hidden first so only the chosen item in each list stays visible.
        foreach (GameObject m in masks)
        {
            m.SetActive(false);
        }
        foreach (GameObject b in bodys)
        {
            b.SetActive(false);
        }
        foreach (GameObject p in pants)
        {
            p.SetActive(false);
        }

        // An index beyond its list throws here, after all items are already hidden.
        masks[_mask].SetActive(true);
        bodys[_body].SetActive(true);
        pants[_pants].SetActive(true);
    }
}
