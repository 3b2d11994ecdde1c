/*
 * Entry point for matchmaking. Awake tries to show a banner ad and ignores any exception, then
 * starts a quick match: a random join limited to rooms whose game property is stickman3. When no
 * room matches, OnPhotonRandomJoinFailed creates one. Joining or creating any room raises
 * OnJoinedRoom, which loads MPLobby through PhotonNetwork.LoadLevel. CreateGame makes a named room
 * from the UI fields. OnConnectedToMaster also starts a quick match, and most other IPunCallbacks
 * handlers are empty.
 */
using ExitGames.Client.Photon;
using Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MPMainMenu : UnityEngine.MonoBehaviour, IPunCallbacks {

    static string gameVersion = "0.1";

	[SerializeField]
	[HeaderAttribute("UI")]
	private InputField roomName;
	[SerializeField]
	private Toggle isOpen;
	/// <summary>
	/// Player limit for rooms made by both CreateGame and OnPhotonRandomJoinFailed.
	/// </summary>
	private int maxPlayers = 4;

    private void Awake()
    {
        // The ad call is wrapped so that any exception from it is swallowed and matchmaking still
        // starts.
        try
        {
            cdi.ad.AdsMaster.ShowBanner(null);
        }
        catch(System.Exception)
        {

        }
        // QuickMatch runs here and again from OnConnectedToMaster.
        QuickMatch();
    }
    public void QuickMatch() {
		StartCoroutine(IQuickMatch());
	}

	IEnumerator IQuickMatch() {
		// This filter must match the CustomRoomProperties that the create paths give rooms, or
		// quick match never finds them.
		Hashtable expectedCustomRoomProperties = new Hashtable() { { "game", "stickman3" } };
		// expectedMaxPlayers = 0 means: only search for rooms with any maxPlayers value
		PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, 0);
		// The yield exists only so the method is an iterator that StartCoroutine accepts.
		yield return null;
	}

	public void CreateGame() {
		// The isOpen toggle drives both IsOpen and IsVisible, so switching it off makes a closed,
		// hidden room.
		RoomOptions options = new RoomOptions()
		{
			IsOpen = isOpen.isOn,
			IsVisible = isOpen.isOn,
			MaxPlayers = (byte)maxPlayers,
			CustomRoomProperties = new Hashtable() { { "game", "stickman3" } },
			CustomRoomPropertiesForLobby = new string[] { "game" }
		};

		TypedLobby typedLobby = new TypedLobby();

		PhotonNetwork.CreateRoom(roomName.text, options, typedLobby);
	}

	public void JoinToContreteGame() {
	}



	//Callbacks

	public void OnConnectedToMaster() {
		QuickMatch();
	}

	public void OnConnectedToPhoton() {
		
	}

	public void OnConnectionFail(DisconnectCause cause) {
		
	}

	public void OnCreatedRoom() {
		
	}

	public void OnCustomAuthenticationFailed(string debugMessage) {
		
	}

	public void OnCustomAuthenticationResponse(Dictionary<string, object> data) {
		
	}

	public void OnDisconnectedFromPhoton() {
		
	}

	public void OnFailedToConnectToPhoton(DisconnectCause cause) {
		
	}

	public void OnJoinedLobby() {
		
	}

	/// <summary>
	/// This fires for rooms this client created as well as rooms it joined, so both paths reach the
	/// lobby scene.
	/// </summary>
	public void OnJoinedRoom() {
		Debug.Log("Joined to room");
		PhotonNetwork.LoadLevel("MPLobby");
	}

	public void OnLeftLobby() {
		
	}

	public void OnLeftRoom() {
		
	}

	public void OnLobbyStatisticsUpdate() {
		
	}

	public void OnMasterClientSwitched(PhotonPlayer newMasterClient) {
		
	}

	public void OnOwnershipRequest(object[] viewAndPlayer) {
		
	}

	public void OnOwnershipTransfered(object[] viewAndPlayers) {
		
	}

	public void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
		
	}

	public void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged) {
		
	}

	public void OnPhotonInstantiate(PhotonMessageInfo info) {
		
	}

	public void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
		
	}

	public void OnPhotonMaxCccuReached() {
		
	}

	public void OnPhotonPlayerActivityChanged(PhotonPlayer otherPlayer) {
		
	}

	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
		
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
		
	}

	public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
		
	}

	/// <summary>
	/// When no room matches, a new open room for 4 players is created with a random name in
	/// 0..99999, tagged "stickman3" in the lobby so that the next quick match finds it.
	/// </summary>
	public void OnPhotonRandomJoinFailed(object[] codeAndMsg) {
		RoomOptions options = new RoomOptions() { IsVisible = true, IsOpen = true, MaxPlayers = (byte)maxPlayers, PublishUserId = true,
			CustomRoomProperties = new Hashtable() { { "game", "stickman3" } }, CustomRoomPropertiesForLobby = new string[] { "game" } };

		TypedLobby typedLobby = new TypedLobby();

		PhotonNetwork.CreateRoom("Room" + Random.Range(0, 100000), options, typedLobby);
	}

	public void OnReceivedRoomListUpdate() {
	}

	public void OnUpdatedFriendList() {
		
	}

	public void OnWebRpcResponse(OperationResponse response) {
		
	}
}
