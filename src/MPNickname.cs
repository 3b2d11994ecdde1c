/*
 * Shows a floating name above a character's head. The local human player's name comes from
 * PlayerPrefs, is set on Photon and is sent to other clients through a buffered RPC. It is drawn
 * white, while remote players and bots are drawn red. Dead and Reset switch the label to and from
 * "dead".
 */
using UnityEngine;

public class MPNickname : Photon.MonoBehaviour
{
    private MPCharacterController charController;
    private CharacterParts charParts;

    [SerializeField] private TextMesh textMesh;
    public string nickName;

    // Use this for initialization
    private void Awake()
    {
        charController = GetComponent<MPCharacterController>();
        charParts = GetComponent<CharacterParts>();

        nickName = PlayerPrefs.GetString("Nickname");

        if (photonView.isMine && !charController.isAI)
        {
            PhotonNetwork.player.NickName = nickName;
            textMesh.text = nickName;
            int id = PhotonNetwork.player.ID;
            textMesh.color = Color.white;

            CharacterColor charColor = GetComponent<CharacterColor>();
            if (charColor != null)
            {
                GetComponent<CharacterColor>().SetColor(id);
            }
            // AllBuffered means clients who join later also get the name and color.
            photonView.RPC("RPCSetNickname", PhotonTargets.AllBuffered, nickName, id);
        }
        else
        {
            textMesh.color = Color.red;
        }

        if (charController.isAI)
        {
            // Bots are named from the first instantiation value, such as "Bot 3", which replaces
            // any name set above.
            nickName = "Bot " + (int)photonView.instantiationData[0];
            textMesh.text = nickName;
            textMesh.color = Color.red;
        }
    }

    public void Update() => textMesh.transform.position = charParts.head.transform.position + Vector3.up * 3f;
    public void Dead()
    {
        textMesh.text = "dead";
        textMesh.color = Color.red;
    }
    public void Reset()
    {
        textMesh.text = nickName;
        textMesh.text = nickName;

        // Uses the same color rule as Awake.
        if (charController.isAI || !photonView.isMine)
        {
            textMesh.color = Color.red;
        }
        else
        {
            textMesh.color = Color.white;
        }
    }

    [PunRPC]
    public void RPCSetNickname(string _nickName, int id)
    {
        // The owner already applied its own name in Awake, so only the copies on other clients
        // take it here.
        if (!photonView.isMine)
        {
            nickName = _nickName;
            textMesh.text = nickName;
            CharacterColor charColor = GetComponent<CharacterColor>();
            if (charColor != null)
            {
                GetComponent<CharacterColor>().SetColor(id);
            }
        }
    }
}
