/*
 * Tab control for the settings screen. Each of the four buttons is wired at wake to show its own
 * panel. ChangePanel keeps one panel active and marks its button gray. The previous panel and
 * button are remembered so the next switch can hide that panel and restore that button's normal
 * color.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public enum SettingsPanel
    {
        Game,Controll,Graphics,Sound
    }

    private SettingsPanel currentPanel;

    [Header("Buttons:")]
    [SerializeField] private Button gameButton;
    [SerializeField] private GameObject gamePanel;
    [SerializeField] private Button controllButton;
    [SerializeField] private GameObject controllPanel;
    [SerializeField] private Button graphicsButton;
    [SerializeField] private GameObject graphicsPanel;
    [SerializeField] private Button soundButton;
    [SerializeField] private GameObject soundPanel;

    private GameObject activedPanel;
    private Button activedButton;

    /// <summary>
    /// The normal color a button gets back when it loses the selection: Unity's default, white.
    /// </summary>
    private Color normalColor = Color.white;

    private void Awake()
    {
        // Called before the listeners are added, so the game tab is open from the start; nothing
        // is remembered on this first call, hence the null checks below.
        ChangePanel(SettingsPanel.Game);

        gameButton.onClick.AddListener(() =>
        {
            ChangePanel(SettingsPanel.Game);
        });
        graphicsButton.onClick.AddListener(() =>
        {
            ChangePanel(SettingsPanel.Graphics);
        });
        controllButton.onClick.AddListener(() =>
        {
            ChangePanel(SettingsPanel.Controll);
        });
        soundButton.onClick.AddListener(() =>
        {
            ChangePanel(SettingsPanel.Sound);
        });
    }

    public void ChangePanel(SettingsPanel panel)
    {
        if (activedPanel != null)
        {
            activedPanel.SetActive(false);
        }

        if (activedButton != null)
        {
            // ColorBlock is a struct, so the copy must be changed and assigned back before the
            // button uses the new color.
            var col = activedButton.colors;
            col.normalColor = normalColor;
            activedButton.colors = col;
        }

        switch (panel)
        {
            case SettingsPanel.Game:
                activedPanel = gamePanel;
                activedButton = gameButton;
                break;
            case SettingsPanel.Controll:
                activedPanel = controllPanel;
                activedButton = controllButton;
                break;
            case SettingsPanel.Graphics:
                activedPanel = graphicsPanel;
                activedButton = graphicsButton;
                break;
            case SettingsPanel.Sound:
                activedPanel = soundPanel;
                activedButton = soundButton;
                break;
            // Reached only with a value outside the four named ones, such as a cast integer, and
            // falls back to the game tab.
            default:
                activedPanel = gamePanel;
                activedButton = gameButton;
                break;
        }

        var color = activedButton.colors;
        color.normalColor = Color.gray;
        // Highlighted is set gray too, so hovering does not change the active tab's look.
        color.highlightedColor = Color.gray;
        activedButton.colors = color;

        activedPanel.SetActive(true);
    }

    public void OffButtons()
    {
    }
}
