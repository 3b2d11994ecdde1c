/*
 * Backs the settings screen's effects toggle and close action. inSettings is set when the main
 * menu opens settings, so Escape closes the screen only while it is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsEditor : MonoBehaviour
{
    [SerializeField] private Toggle effectToogle;
    public bool inSettings;

    public void EditNickname()
    {
        NewMainMenu.instance.OpenNicknameEditor();
    }

    private void Start()
    {
        // The stored value is inverted: 0, also the default when unset, means effects on, and 1
        // means off.
        effectToogle.isOn = (PlayerPrefs.GetInt("Effects") != 0 ? false : true);
    }

    public void ChangeEffects()
    {
        if (effectToogle.isOn)
        {
            PlayerPrefs.SetInt("Effects", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Effects", 1);
        }
    }

    public void CloseSettings()
    {
        NewMainMenu.instance.CloseSettings();
        inSettings = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && inSettings)
        {
            CloseSettings();
        }
    }
}
