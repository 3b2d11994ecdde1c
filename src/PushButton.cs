/*
 * Drives an on-screen push button for the human player: Awake finds the non-AI character among
 * Player-tagged objects, Update mirrors its push delay in the first child's fill image, and
 * pressing the button calls Push on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PushButton : EventTrigger
{
    private CharacterController characterController;
    private Image pushFill;
    
    private void Awake()
    {
        pushFill = transform.GetChild(0).GetComponent<Image>();

        List<GameObject> playerList = new List<GameObject>();
        playerList.AddRange(GameObject.FindGameObjectsWithTag("Player"));
        GameObject player = playerList.Find(x => x.GetComponent<CharacterController>().isAI == false);

        characterController = player.GetComponent<CharacterController>();
    }

    public void Update()
    {
        // Image fill is clamped to 0–1, so a delay of 1 shows half.
        pushFill.fillAmount = characterController.pushDelay / 2;
    }
    
    public override void OnPointerDown(PointerEventData eventData)
    {
        characterController.Push();
    }
}
