/*
 * Chooses which mask, body and pants objects a character shows and keeps every client in step. In
 * Start the owner picks indices, at random or from saved PlayerPrefs, applies them and sends them
 * in a buffered RPC so that players joining later get them too, and SyncMasks applies them on the
 * other copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class MPCharacterGarderobe : Photon.MonoBehaviour
{
    int currentMask;
    int currentBody;
    int currentPants;
    [SerializeField]
    bool randomGardorebe = false;
    [SerializeField]
    List<GameObject> masks = new List<GameObject>();
    [SerializeField]
    List<GameObject> bodys = new List<GameObject>();
    [SerializeField]
    List<GameObject> pants = new List<GameObject>();
    void Start()
    {
        if (photonView.isMine)
        {
            UpdateCharacter();
            photonView.RPC("SyncMasks", PhotonTargets.AllBuffered, currentMask, currentBody, currentPants);
        }
    }
    public void UpdateCharacter()
    {
        if (randomGardorebe)
        {
            // With int arguments, Random.Range excludes the upper bound, so each index is valid
            // for a non-empty list.
            currentMask = Random.Range(0, masks.Count);
            currentBody = Random.Range(0, bodys.Count);
            currentPants = Random.Range(0, pants.Count);
        }
        else
        {
            // PlayerPrefs.GetInt returns 0 for keys never saved, which selects each list's first
            // item.
            currentMask = PlayerPrefs.GetInt("G_Mask");
            currentBody = PlayerPrefs.GetInt("G_Body");
            currentPants = PlayerPrefs.GetInt("G_Pant");
        }
        SetGarderobe(currentMask, currentBody, currentPants);
    }
    public void SetGarderobe(int _mask, int _body, int _pants)
    {
        // Every item is hidden first so that only the chosen item from each list stays active.
        foreach (var mask in masks)
        {
            mask.SetActive(false);
        }
        foreach (var body in bodys)
        {
            body.SetActive(false);
        }
        foreach (var pant in pants)
        {
            pant.SetActive(false);
        }

        masks[_mask].SetActive(true);
        bodys[_body].SetActive(true);
        pants[_pants].SetActive(true);
    }
    [PunRPC]
    void SyncMasks(int mask, int body, int pants)
    {
        // The owner skips this because Start has already applied the same values.
        if (!photonView.isMine)
        {
            SetGarderobe(mask, body, pants);
        }
    }
}
