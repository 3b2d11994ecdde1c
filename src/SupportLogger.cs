using UnityEngine;

/// <summary>
/// A little logger to collect relevant information for debugging or support.
/// </summary>
/// <remarks>
/// If you need help with PUN or your issue around PUN, we might ask you to add this component
/// and send us the Player.log after you reproduced an issue.
/// </remarks>
/// <example>
/// Attach this script as component to any server to include it in the Player.log.
/// Alternatively create a GameObject and attach this to any "dont destroy" object.
/// </example>
public class SupportLogger : MonoBehaviour
{
    public bool LogTrafficStats = true;


    /// <summary>
    /// Called on start, this attaches the logging script.
    /// </summary>
    /// <remarks>
    /// We don't need to keep track of the instance, as the parent GameObject will make sure
    /// this logger is not destroyed when a new level is loaded.
    /// </remarks>
    public void Start()
    {
        // Looks the logger up by name so only one exists across scene loads; a later SupportLogger
        // finds it and its own LogTrafficStats setting is not applied.
        GameObject logger = GameObject.Find("PunSupportLogger");
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            // Marked persistent so it keeps logging after new levels load.
            DontDestroyOnLoad(logger);
            SupportLogging supportLogger = logger.AddComponent<SupportLogging>();
            supportLogger.LogTrafficStats = this.LogTrafficStats;
        }
    }
}
