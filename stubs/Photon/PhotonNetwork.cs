// Stand-in for Photon PUN classic: Photon's cloud is a game's server and is not rebuilt. This is a plain
// server inside the process with this one client on it: no sockets, no address. Rooms, callbacks (sent a
// frame later, by name, to every active behaviour), networked instantiate and RPCs (run at once on this
// client) work; OnPhotonSerializeView is not called, as there is no remote copy to feed. Also here:
// ExitGames.Client.Photon.Hashtable and OperationResponse, ExitGames.Client.GUI.GizmoType, SupportLogging,
// PunTeams with the team extensions, and the score extensions.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Rooms, the view counter and the connection state are static, and a handler registered on
/// Host.ResetHooks puts them back to their starting values. A client moves through ClientState by
/// ConnectUsingSettings, then CreateRoom or JoinRandomRoom, then LeaveRoom or Disconnect, and each
/// step that finishes on Host.nextFrame first checks that the state it set still holds, so a leave
/// or disconnect before that frame drops the callback.
/// </summary>
public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, Joining, Joined, Disconnected }
/// <summary>A connection here never fails, so no cause is ever given.</summary>
public enum DisconnectCause { }
public enum OwnershipOption { Fixed, Request }
public enum PhotonTargets { All, AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public class AuthenticationValues
{
	public string UserId { get; set; }
}

public class TypedLobby
{
	public string Name = string.Empty;
}

public class RoomOptions
{
	public bool IsOpen = true;
	public bool IsVisible = true;
	public byte MaxPlayers;
	public Hashtable CustomRoomProperties = new Hashtable();
	/// <summary>The custom properties the lobby lists, the only ones a random join can match.</summary>
	public string[] CustomRoomPropertiesForLobby = new string[0];
	public bool PublishUserId;
}

public class Room
{
	public string Name { get; internal set; }
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
	public byte MaxPlayers { get; internal set; }
	public Hashtable CustomProperties { get; internal set; }
	internal string[] propertiesListedInLobby;
	public int PlayerCount => players.Count;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	/// <summary>Each room numbers its players from 1.</summary>
	internal int lastActor;
}

public class PhotonPlayer
{
	public int ID { get; internal set; } = -1;
	public string NickName { get; set; } = string.Empty;
	public string UserId { get; internal set; }
	public Hashtable CustomProperties { get; } = new Hashtable();
	public bool IsMasterClient => PhotonNetwork.room != null && PhotonNetwork.room.players.Count > 0 && PhotonNetwork.room.players[0] == this;
	public static PhotonPlayer Find(int ID) => PhotonNetwork.room?.players.Find(p => p.ID == ID);
	public override string ToString() => "#" + ID + " '" + NickName + "'";
}

public struct PhotonMessageInfo { }

/// <summary>The stream OnPhotonSerializeView is given: never made here, as there is no remote copy to feed.</summary>
public class PhotonStream
{
	public bool isWriting { get; }
	public void SendNext(object obj) { }
	public object ReceiveNext() => null;
}

public interface IPunCallbacks
{
	void OnConnectedToPhoton();
	void OnConnectedToMaster();
	void OnDisconnectedFromPhoton();
	void OnCreatedRoom();
	void OnJoinedRoom();
	void OnLeftRoom();
	void OnPhotonRandomJoinFailed(object[] codeAndMsg);
	void OnPhotonCreateRoomFailed(object[] codeAndMsg);
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer);
	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);
}

public static class PhotonNetwork
{
	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static int lastViewId;

	public static AuthenticationValues AuthValues { get; set; }
	public static bool autoJoinLobby { get; set; } = true;
	public static bool automaticallySyncScene { get; set; }
	public static string gameVersion { get; private set; }
	public static ClientState connectionStateDetailed { get; private set; } = ClientState.PeerCreated;
	public static bool connected => connectionStateDetailed == ClientState.ConnectedToMaster || connectionStateDetailed == ClientState.Joining
		|| connectionStateDetailed == ClientState.Joined;
	public static PhotonPlayer player { get; private set; } = new PhotonPlayer();
	public static Room room { get; private set; }
	public static bool inRoom => room != null && connectionStateDetailed == ClientState.Joined;
	public static bool isMasterClient => inRoom && player.IsMasterClient;
	/// <summary>Players on the server: this client while it is connected.</summary>
	public static int countOfPlayers => connected ? 1 : 0;
	public static PhotonPlayer[] playerList => inRoom ? room.players.ToArray() : new[] { player };

	static PhotonNetwork()
	{
		Host.ResetHooks += () =>
		{
			rooms.Clear();
			lastViewId = 0;
			AuthValues = null;
			autoJoinLobby = true;
			automaticallySyncScene = false;
			connectionStateDetailed = ClientState.PeerCreated;
			player = new PhotonPlayer();
			room = null;
		};
	}

	static void Later(string callback, params object[] args) => Host.nextFrame.Add(() => Host.Broadcast(callback, args));

	public static bool ConnectUsingSettings(string version)
	{
		if (connectionStateDetailed != ClientState.PeerCreated && connectionStateDetailed != ClientState.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionStateDetailed);
			return false;
		}
		gameVersion = version;
		connectionStateDetailed = ClientState.ConnectingToMasterserver;
		player.UserId = AuthValues?.UserId;
		// PUN classic with autoJoinLobby on joins the lobby and calls OnJoinedLobby in place of
		// OnConnectedToMaster; this stub ignores autoJoinLobby and always sends
		// OnConnectedToPhoton then OnConnectedToMaster.
		Host.nextFrame.Add(() =>
		{
			if (connectionStateDetailed != ClientState.ConnectingToMasterserver) return;
			connectionStateDetailed = ClientState.ConnectedToMaster;
			Host.Broadcast("OnConnectedToPhoton");
			Host.Broadcast("OnConnectedToMaster");
		});
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (connectionStateDetailed != ClientState.ConnectedToMaster)
		{
			Debug.LogError("JoinRandomRoom failed. Client is not on Master Server or not yet ready to call operations. State: " + connectionStateDetailed);
			return false;
		}
		foreach (var r in rooms.Values)
		{
			// Only IsOpen is checked here, while Photon's random matchmaking also skips rooms that
			// are not visible.
			bool fits = r.IsOpen && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers) && r.players.Count < (r.MaxPlayers == 0 ? int.MaxValue : r.MaxPlayers);
			if (expectedCustomRoomProperties != null)
				foreach (var pair in expectedCustomRoomProperties)
					fits &= Array.IndexOf(r.propertiesListedInLobby, pair.Key) >= 0 && r.CustomProperties.TryGetValue(pair.Key, out var v) && Equals(v, pair.Value);
			if (fits) { Enter(r, false); return true; }
		}
		Later("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (connectionStateDetailed != ClientState.ConnectedToMaster)
		{
			Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. State: " + connectionStateDetailed);
			return false;
		}
		roomOptions = roomOptions ?? new RoomOptions();
		if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
		if (rooms.ContainsKey(roomName))
		{
			Later("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, "A game with the specified id already exist." } });
			return true;
		}
		var r = new Room
		{
			Name = roomName, IsOpen = roomOptions.IsOpen, IsVisible = roomOptions.IsVisible, MaxPlayers = roomOptions.MaxPlayers,
			CustomProperties = roomOptions.CustomRoomProperties ?? new Hashtable(),
			propertiesListedInLobby = roomOptions.CustomRoomPropertiesForLobby ?? new string[0]
		};
		rooms[roomName] = r;
		Enter(r, true);
		return true;
	}

	static void Enter(Room r, bool created)
	{
		connectionStateDetailed = ClientState.Joining;
		player.ID = ++r.lastActor;
		r.players.Add(player);
		room = r;
		Host.nextFrame.Add(() =>
		{
			if (room != r) return;
			connectionStateDetailed = ClientState.Joined;
			if (created) Host.Broadcast("OnCreatedRoom");
			Host.Broadcast("OnJoinedRoom");
		});
	}

	static void Leave()
	{
		if (room == null) return;
		room.players.Remove(player);
		if (room.players.Count == 0) rooms.Remove(room.Name);
		room = null;
		player.ID = -1;
		player.CustomProperties.Clear();
	}

	public static bool LeaveRoom()
	{
		if (room == null) { Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one."); return false; }
		Leave();
		connectionStateDetailed = ClientState.ConnectedToMaster;
		Later("OnLeftRoom");
		return true;
	}

	public static void Disconnect()
	{
		if (connectionStateDetailed == ClientState.Disconnected || connectionStateDetailed == ClientState.PeerCreated) return;
		Leave();
		connectionStateDetailed = ClientState.Disconnected;
		Later("OnDisconnectedFromPhoton");
	}

	/// <summary>
	/// automaticallySyncScene changes nothing here: the scene is loaded on this client only, with
	/// no message queue paused as PUN does.
	/// </summary>
	public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) => Instantiate(prefabName, position, rotation, group, null);
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!inRoom)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + connectionStateDetailed);
			return null;
		}
		var prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		return (GameObject)Host.Instantiate(prefab, go =>
		{
			go.transform.position = position;
			go.transform.rotation = rotation;
			foreach (var view in go.GetComponentsInChildren<PhotonView>(true))
			{
				view.viewID = player.ID * 1000 + ++lastViewId;
				view.ownerId = player.ID;
				view.instantiationData = data;
			}
		});
	}
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	/// <summary>The owning player's ID; 0 for a view that belongs to the scene.</summary>
	public int ownerId;
	public object[] instantiationData;
	public OwnershipOption ownershipTransfer = OwnershipOption.Fixed;

	public bool isMine => ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;

	public static PhotonView Find(int viewID)
	{
		foreach (var go in Host.Objects)
			foreach (var v in go.GetComponents<PhotonView>())
				if (v.viewID == viewID) return v;
		return null;
	}

	/// <summary>There is no other client: the targets the game uses (All, AllBuffered) run here at once.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		int found = 0;
		foreach (var c in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = c.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = null;
				foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == methodName && candidate.IsDefined(typeof(PunRPC), false) && candidate.GetParameters().Length == (parameters?.Length ?? 0)) m = candidate;
				if (m == null) continue;
				found++;
				try { m.Invoke(c, parameters == null || parameters.Length == 0 ? null : parameters); }
				catch (TargetInvocationException e) { Host.LogException(e.InnerException); }
				break;
			}
		if (found == 0)
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + (parameters == null ? 0 : parameters.Length));
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

public class PunTeams
{
	public enum Team : byte { none, red, blue }
}

public static class TeamExtensions
{
	/// <summary>
	/// The property is written directly, so no OnPhotonPlayerPropertiesChanged callback follows,
	/// unlike PUN's SetCustomProperties.
	/// </summary>
	public static void SetTeam(this PhotonPlayer player, PunTeams.Team team) => player.CustomProperties["team"] = (byte)team;
	public static PunTeams.Team GetTeam(this PhotonPlayer player)
		=> player.CustomProperties.TryGetValue("team", out var t) ? (PunTeams.Team)(byte)t : PunTeams.Team.none;
}

public static class ScoreExtensions
{
	public static void SetScore(this PhotonPlayer player, int newScore) => player.CustomProperties["score"] = newScore;
	public static int GetScore(this PhotonPlayer player) => player.CustomProperties.TryGetValue("score", out var s) ? (int)s : 0;
}

/// <summary>PUN's support logger: once added, it logs the client's state when it starts.</summary>
public class SupportLogging : UnityEngine.MonoBehaviour
{
	public bool LogTrafficStats;
	/// <summary>
	/// LogTrafficStats only adds a note to this one line, while PUN's logger prints traffic stats
	/// at intervals.
	/// </summary>
	public void Start()
	{
		Debug.Log("SupportLogger: state " + PhotonNetwork.connectionStateDetailed + ", version " + PhotonNetwork.gameVersion
			+ ", room " + (PhotonNetwork.room == null ? "none" : PhotonNetwork.room.Name) + ", player " + PhotonNetwork.player
			+ (LogTrafficStats ? ", traffic stats on" : string.Empty));
	}
}

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key] { get { return TryGetValue(key, out var v) ? v : null; } set { base[key] = value; } }
	}
	public class OperationResponse { }
}

namespace ExitGames.Client.GUI
{
	public enum GizmoType { WireSphere, Sphere, WireCube, Cube }
}
