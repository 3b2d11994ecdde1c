/*
 * Edits the saved nickname. The field loads the stored value, and both handlers save the field
 * text before either respawning the player or finishing the first-launch flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class NicknameEditor : MonoBehaviour
{
    [SerializeField] private InputField field;

    private void Start()
    {
        field.text = PlayerPrefs.GetString("Nickname");
    }

    public void OnEnded()
    {
        PlayerPrefs.SetString("Nickname", field.text);
        GameController.instance.ReSpawnPlayer();
    }

    public void NicknameConfirmed()
    {
        PlayerPrefs.SetString("Nickname", field.text);
        NewMainMenu.instance.NicknameEditEnd();
    }
}
