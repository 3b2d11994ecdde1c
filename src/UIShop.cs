/*
 * Runs the cosmetic shop. The player browses one of four categories, previews the chosen skin with
 * its head, body and pants parts, and buys entries with coins stored in PlayerPrefs. LoadShop
 * reads the equipped indices and carousel position, and MoveNext and MovePrev change the browsed
 * index and carousel slot. Every change ends in UpdateUI, which redraws the preview, hides the
 * price tags of owned entries and persists the choice through SaveShop. An entry is owned when its
 * category key plus index holds 1, and Update eases the selector and panels toward positions
 * derived from the carousel state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIShop : MonoBehaviour
{
    public Items selectedItem;

    [SerializeField]
    GameObject skins;

    [SerializeField]
    GameObject heads;

    [SerializeField]
    GameObject bodys;

    [SerializeField]
    GameObject pants;

    [SerializeField]
    List<GameObject> listSkins=new List<GameObject>();

    [SerializeField]
    List<GameObject> listheads = new List<GameObject>();

    [SerializeField]
    List<GameObject> listbodys = new List<GameObject>();

    [SerializeField]
    List<GameObject> listpants = new List<GameObject>();

   
    [SerializeField]
    Image buttonSkins;

    [SerializeField]
    Image buttonHeads;

    [SerializeField]
    Image buttonBodys;

    [SerializeField]
    Image buttonPants;

    /// <summary>
    /// Indices being browsed in each category. They index the lists above and the part groups of
    /// the preview skin.
    /// </summary>
    int selectedSkin;
    int selectedHead;
    int selectedBody;
    int selectedPant;

    /// <summary>
    /// Indices SaveShop writes. UpdateUI copies the browsed index here only for an owned entry,
    /// otherwise it sets 0.
    /// </summary>
    int saveSelectedSkin;
    int saveSelectedHead;
    int saveSelectedBody;
    int saveSelectedPant;

    /// <summary>
    /// Carousel state to persist. It follows the same owned-or-zero rule as the save indices.
    /// </summary>
    int saveSelectorID;
    int saveSelection;

    /// <summary>
    /// selectorID is the highlighted slot, 0 to 2, among three visible entries. selection is how
    /// many entries the panel has scrolled past.
    /// </summary>
    int selectorID;
    int selection;

    [SerializeField]
    GameObject selector;

    [SerializeField]
    GameObject buyButton;

    public static UIShop instance;

    void Start()
    {
        instance = this;

        // Marks the first entry of each category as owned on every start, so a fresh save always
        // has something to equip.
        PlayerPrefs.SetInt("Skin" + 0, 1);
        PlayerPrefs.SetInt("Head" + 0, 1);
        PlayerPrefs.SetInt("Body" + 0, 1);
        PlayerPrefs.SetInt("Pants" + 0, 1);

        LoadShop();
        UpdateUI();
    }

    public void LoadShop()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a new save starts on the first entry
        // of each category.
        selectedSkin = PlayerPrefs.GetInt("Skin");
        selectedHead = PlayerPrefs.GetInt("G_Mask");
        selectedBody = PlayerPrefs.GetInt("G_Body");
        selectedPant = PlayerPrefs.GetInt("G_Pant");


        // The save copies start equal to the loaded values, so categories not being browsed are
        // written back unchanged.
        saveSelectedSkin = PlayerPrefs.GetInt("Skin");
        saveSelectedHead = PlayerPrefs.GetInt("G_Mask");
        saveSelectedBody = PlayerPrefs.GetInt("G_Body");
        saveSelectedPant = PlayerPrefs.GetInt("G_Pant");

        // Only the current category's carousel state is loaded. SetSkin, SetHead, SetBody and
        // SetPant reload it when the category changes.
        switch (selectedItem)
        {
            case Items.Skins:
                selectorID = PlayerPrefs.GetInt("G_Skin_SelectorID");
                selection = PlayerPrefs.GetInt("G_Skin_Selection");
                break;

            case Items.Head:
                selectorID = PlayerPrefs.GetInt("G_Head_SelectorID");
                selection = PlayerPrefs.GetInt("G_Head_Selection");
                break;

            case Items.Body:
                selectorID = PlayerPrefs.GetInt("G_Body_SelectorID");
                selection = PlayerPrefs.GetInt("G_Body_Selection");
                break;

            case Items.Pants:
                selectorID = PlayerPrefs.GetInt("G_Pant_SelectorID");
                selection = PlayerPrefs.GetInt("G_Pant_Selection");
                break;

        }
    }

    /// <summary>
    /// Writes the save copies rather than the browsed indices, so an unowned entry being previewed
    /// never becomes the equipped one.
    /// </summary>
    public void SaveShop()
    {
        PlayerPrefs.SetInt("Skin", saveSelectedSkin);
        PlayerPrefs.SetInt("G_Mask", saveSelectedHead);
        PlayerPrefs.SetInt("G_Body", saveSelectedBody);
        PlayerPrefs.SetInt("G_Pant", saveSelectedPant);

        if (selectedItem == Items.Skins)
        {
            PlayerPrefs.SetInt("G_Skin_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Skin_Selection", saveSelection);
        }

        if (selectedItem == Items.Head)
        {
            PlayerPrefs.SetInt("G_Head_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Head_Selection", saveSelection);
        }

        if (selectedItem == Items.Body)
        {
            PlayerPrefs.SetInt("G_Body_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Body_Selection", saveSelection);
        }

        if (selectedItem == Items.Pants)
        {
            PlayerPrefs.SetInt("G_Pant_SelectorID", saveSelectorID);
            PlayerPrefs.SetInt("G_Pant_Selection", saveSelection);
        }
    }

    public void UpdateUI()
    {
        // All four panels are hidden first, so only the current category's panel stays visible.
        skins.SetActive(false);
        heads.SetActive(false);
        bodys.SetActive(false);
        pants.SetActive(false);


        switch (selectedItem)
        {
            case Items.Skins:
                skins.SetActive(true);
                break;

            case Items.Head:
                heads.SetActive(true);
                break;

            case Items.Body:
                bodys.SetActive(true);
                break;

            case Items.Pants:
                pants.SetActive(true);
                break;
        }



        for (int i = 0; i < listSkins.Count; i++)
        {
            listSkins[i].SetActive(false);
        }

        // Only the browsed skin is shown. Its first three children hold the head, body and pants
        // variants, in that order.
        GameObject skin = listSkins[selectedSkin];
        skin.SetActive(true);


        for (int i = 0; i < 3; i++)
        {
            for (int c = 0; c < skin.transform.GetChild(i).childCount; c++)
            {
                skin.transform.GetChild(i).GetChild(c).gameObject.SetActive(false);
            }
        }



        // The browsed part indices pick the one visible variant in each group, so unbought parts
        // can be previewed too.
        skin.transform.GetChild(0).GetChild(selectedHead).gameObject.SetActive(true) ;
        skin.transform.GetChild(1).GetChild(selectedBody).gameObject.SetActive(true);
        skin.transform.GetChild(2).GetChild(selectedPant).gameObject.SetActive(true);


        // Skins
        for (int i = 1; i < skins.transform.childCount; i++)
        {
            // Owned entries hide their first child, the tag whose Text GetSelectedItemPrice
            // parses. Index 0 is skipped because Start always marks it owned.
            if (PlayerPrefs.GetInt("Skin" + i) == 1)
            {
                skins.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }

        // Heads
        for (int i = 1; i < listheads.Count; i++)
        {
            if (PlayerPrefs.GetInt("Head" + i) == 1)
            {
                listheads[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // Bodys
        for (int i = 1; i < listbodys.Count; i++)
        {
            if (PlayerPrefs.GetInt("Body" + i) == 1)
            {
                listbodys[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // Pants
        for (int i = 1; i < listpants.Count; i++)
        {
            if (PlayerPrefs.GetInt("Pants" + i) == 1)
            {
                listpants[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }



        // All four category buttons are reset before the current one is tinted yellow and has its
        // Halo enabled.
        ResetButtons();
        buyButton.SetActive(false);
        

        switch (selectedItem)
        {
            case Items.Skins:
                buttonSkins.color = Color.yellow;
                (buttonSkins.GetComponent("Halo") as Behaviour).enabled=true;

                // For an unowned skin the buy button appears, and the skin to persist falls back
                // to 0 with the carousel reset. Browsing skin 3 with Skin3 unset therefore saves
                // Skin as 0.
                if (PlayerPrefs.GetInt("Skin"+ selectedSkin)==0)
                {
                    buyButton.SetActive(true);
                    saveSelectedSkin = 0;

                    saveSelectorID = 0;
                    saveSelection = 0;

                }
                else
                {
                    // For an owned skin, the browsed skin and carousel position become what
                    // SaveShop stores.
                    saveSelectedSkin = selectedSkin;

                    saveSelectorID = selectorID;
                    saveSelection = selection;
                }

                break;

            case Items.Head:
                buttonHeads.color = Color.yellow;
                (buttonHeads.GetComponent("Halo") as Behaviour).enabled = true;

                if (PlayerPrefs.GetInt("Head" + selectedHead) == 0)
                {
                    buyButton.SetActive(true);
                    saveSelectedHead = 0;

                    saveSelectorID = 0;
                    saveSelection = 0;
                }
                else
                {
                    saveSelectedHead = selectedHead;

                    saveSelectorID = selectorID;
                    saveSelection = selection;
                }

                break;

            case Items.Body:
                buttonBodys.color = Color.yellow;
                (buttonBodys.GetComponent("Halo") as Behaviour).enabled = true;

                if (PlayerPrefs.GetInt("Body" + selectedBody) == 0)
                {
                    buyButton.SetActive(true);
                    saveSelectedBody = 0;

                    saveSelectorID = 0;
                    saveSelection = 0;
                }
                else
                {
                    saveSelectedBody = selectedBody;

                    saveSelectorID = selectorID;
                    saveSelection = selection;
                }

                break;

            case Items.Pants:
                buttonPants.color = Color.yellow;
                (buttonPants.GetComponent("Halo") as Behaviour).enabled = true;

                if (PlayerPrefs.GetInt("Pants" + selectedPant) == 0)
                {
                    buyButton.SetActive(true);
                    saveSelectedPant = 0;

                    saveSelectorID = 0;
                    saveSelection = 0;
                }
                else
                {
                    saveSelectedPant = selectedPant;

                    saveSelectorID = selectorID;
                    saveSelection = selection;
                }

                break;
        }

        int money = PlayerPrefs.GetInt("Money");
        ColorBlock colors = buyButton.GetComponent<Button>().colors;

        // An unaffordable price only turns the buy button grey. Buy still runs and then offers the
        // coin video instead.
        if (GetSelectedItemPrice()>money)
        {
            colors.normalColor = Color.gray;
        }
        else
        {
            colors.normalColor = Color.white;
        }
        buyButton.GetComponent<Button>().colors = colors;


        // Every redraw persists at once, then the game's stats are refreshed.
        SaveShop();

        GameController.instance.UpdateStats();
    }

    public void ResetButtons()
    {
        buttonSkins.color = Color.white;
        (buttonSkins.GetComponent("Halo") as Behaviour).enabled = false;

        buttonHeads.color = Color.white;
        (buttonHeads.GetComponent("Halo") as Behaviour).enabled = false;

        buttonBodys.color = Color.white;
        (buttonBodys.GetComponent("Halo") as Behaviour).enabled = false;

        buttonPants.color = Color.white;
        (buttonPants.GetComponent("Halo") as Behaviour).enabled = false;
    }

    public void MoveNext()
    {
        switch (selectedItem)
        {
            case Items.Skins:

                selectedSkin++;

                // Caps the index at the last entry of the list.
                if (selectedSkin >= listSkins.Count - 1)
                {
                    selectedSkin = listSkins.Count - 1;
                }

                break;

            case Items.Head:

                selectedHead++;

                if (selectedHead >= listheads.Count - 1)
                {
                    selectedHead = listheads.Count - 1;
                }

                break;

            case Items.Body:

                selectedBody++;

                if (selectedBody >= listbodys.Count - 1)
                {
                    selectedBody = listbodys.Count - 1;
                }

                break;

            case Items.Pants:

                selectedPant++;

                if (selectedPant >=listpants.Count - 1)
                {
                    selectedPant = listpants.Count - 1;
                }

                break;
        }

        // The highlight walks slots 0 to 2. Past slot 2 it stays there and the panel scrolls one
        // entry instead, up to Count - 3, so the last three entries fill the view. With six
        // entries, selection stops at 3.
        selectorID++;

        if (selectorID > 2)
        {
            selectorID = 2;
            selection++;

            if ( selection >= GetMaxSelectedItem() - 3)
            {
                selection = GetMaxSelectedItem() - 3;
            }
        }
        

        UpdateUI();
    }

    /// <summary>
    /// Entry count of the current category, used to bound the scroll offset. It returns 0 for a
    /// value outside the enum.
    /// </summary>
    public int GetMaxSelectedItem()
    {
        switch (selectedItem)
        {
            case Items.Skins:
                return listSkins.Count;

            case Items.Head:
                return listheads.Count;

            case Items.Body:
                return listbodys.Count;

            case Items.Pants:
                return listpants.Count;

            default:
                return 0;
        }
    }

    public void MovePrev()
    {
        switch (selectedItem)
        {
            case Items.Skins:

                selectedSkin--;

                if (selectedSkin < 0)
                {
                    selectedSkin = 0;
                }

                break;

            case Items.Head:

                selectedHead--;

                if (selectedHead <0)
                {
                    selectedHead = 0;
                }

                break;

            case Items.Body:

                selectedBody--;

                if (selectedBody <0)
                {
                    selectedBody = 0;
                }

                break;

            case Items.Pants:

                selectedPant--;

                if (selectedPant <  0)
                {
                    selectedPant = 0;
                }

                break;
        }

        selectorID--;

        // Mirrors MoveNext. Moving left out of slot 0 scrolls the panel back, never below 0.
        if (selectorID < 0)
        {
            selectorID = 0;
            selection--;

            if (selection < 0)
            {
                selection = 0;
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// An entry with more than one child is priced by reading its first child's Text as an integer,
    /// and one with a single child is free. childCount includes inactive children, so an owned
    /// entry with its tag hidden still reports its price. int.Parse throws FormatException if the
    /// text is not a plain integer.
    /// </summary>
    public int GetSelectedItemPrice()
    {
        switch (selectedItem)
        {
            case Items.Skins:
                var skinItem = skins.transform.GetChild(selectedSkin);

                if (skinItem.childCount>1)
                {
                    return int.Parse(skinItem.GetChild(0).GetComponent<Text>().text);
                }
                else
                {
                    return 0;
                }

                 


            case Items.Head:
                var headItem = listheads[selectedHead].transform;
                if (headItem.childCount > 1)
                {
                    return int.Parse(headItem.GetChild(0).GetComponent<Text>().text);
                }
                else
                {
                    return 0;
                }

            case Items.Body:
                var bodyItem = listbodys[selectedBody].transform;
                if (bodyItem.childCount > 1)
                {
                    return int.Parse(bodyItem.GetChild(0).GetComponent<Text>().text);
                }
                else
                {
                    return 0;
                }

            case Items.Pants:
                var pantsItem = listpants[selectedPant].transform;
                if (pantsItem.childCount > 1)
                {
                    return int.Parse(pantsItem.GetChild(0).GetComponent<Text>().text);
                }
                else
                {
                    return 0;
                }

            default:
                return 0;
        }
    }

    /// <summary>
    /// Category order. Each value selects one panel, one list and one set of PlayerPrefs keys.
    /// </summary>
    public enum Items
    {
        Skins,
        Head,
        Body,
        Pants
    }

    public void Update()
    {
        // Each frame the selector and panels cover a share of the remaining gap equal to deltaTime
        // times 10, about a sixth at 60 fps. The selector's x is -38 + 247 × selectorID, so slot 2
        // sits at 456. Each panel's x drops by 247 per scrolled entry, so skins with selection 1
        // target 856.
        selector.transform.localPosition = Vector3.Lerp(selector.transform.localPosition, new Vector3(-38 - (-247* selectorID), 230, 0), Time.deltaTime*10);

        skins.transform.localPosition = Vector3.Lerp(skins.transform.localPosition,
            new Vector3(1103 + (-247 * selection), 0, 0), Time.deltaTime * 10);

        heads.transform.localPosition = Vector3.Lerp(heads.transform.localPosition,
            new Vector3(1103 + (-247 * selection), 0, 0), Time.deltaTime * 10);

        bodys.transform.localPosition = Vector3.Lerp(bodys.transform.localPosition,
            new Vector3(984.5f + (-247 * selection), 0, 0), Time.deltaTime * 10);

        pants.transform.localPosition = Vector3.Lerp(pants.transform.localPosition,
            new Vector3(810 + (-247 * selection), 0, 0), Time.deltaTime * 10);

    }

    /// <summary>
    /// Switching category reloads the saved indices and carousel before redrawing, so browsing of
    /// an unowned entry falls back to what was saved.
    /// </summary>
    public void SetSkin()
    {
        selectedItem = Items.Skins;
        LoadShop();
        UpdateUI();
    }

    public void SetHead()
    {
        selectedItem = Items.Head;
        LoadShop();
        UpdateUI();
    }

    public void SetBody()
    {
        selectedItem = Items.Body;
        LoadShop();
        UpdateUI();
    }

    public void SetPant()
    {
        selectedItem = Items.Pants;
        LoadShop();
        UpdateUI();
    }

    public void Buy()
    {
        int money = PlayerPrefs.GetInt("Money");

        // When coins fall short nothing is spent, and GetCoins offers a video instead.
        if (GetSelectedItemPrice() > money)
        {
            GetCoins.instance.ShowVideoGet();
            return;
        }
        else
        {
            // Deducts the price and sets the ownership key to 1. The following UpdateUI then
            // treats the entry as owned, hides the buy button and saves it as equipped.
            PlayerPrefs.SetInt("Money",money-GetSelectedItemPrice());

            switch (selectedItem)
            {
                case Items.Skins:
                    PlayerPrefs.SetInt("Skin" + selectedSkin,1);
                    break;

                case Items.Head:
                    PlayerPrefs.SetInt("Head" + selectedHead, 1);
                    break;

                case Items.Body:
                    PlayerPrefs.SetInt("Body" + selectedBody, 1);
                    break;

                case Items.Pants:
                    PlayerPrefs.SetInt("Pants" + selectedPant, 1);
                    break;
            }

            UpdateUI();
        }
    }

}
