using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Game-wide settings. effects is the "Effects" setting SettingsEditor saves (0 or missing: on).
/// </summary>
public class GameSettings
{
    private static GameSettings instance;

    public static GameSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameSettings();
            }
            return instance;
        }
    }

    public bool effects
    {
        get { return PlayerPrefs.GetInt("Effects") == 0; }
    }

    public bool blur;

    public UnityEvent updateSettings = new UnityEvent();
}
