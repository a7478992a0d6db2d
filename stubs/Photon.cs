// Stand-in for Photon PUN and Photon's game server, with one client in this process: a room that holds
// the local player (or the players that the host sets), RPCs recorded as sent to clients that are not here,
// and a PhotonStream that can be written and read back.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}

public enum PhotonTargets
{
	Others,
	OthersBuffered
}

public class PhotonMessageInfo
{
}

public class PhotonPlayer
{
	public string name;

	public PhotonPlayer(string name)
	{
		this.name = name;
	}
}

public class PhotonView : Component
{
	public PhotonPlayer owner;

	// A scene object (no owner) is the master's.
	public bool isMine
	{
		get { return owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player; }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.sent.Add(methodName + " " + target + " " + string.Join(",", parameters));
	}

	// Photon's network loop: the view's scripts write their state on the stream, or read it.
	public void SerializeView(PhotonStream stream)
	{
		foreach(Component c in gameObject.components) Engine.Call(c, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
	}
}

public class PhotonStream
{
	public bool isWriting;
	private List<object> data = new List<object>();
	private int read;

	public void SendNext(object value)
	{
		data.Add(value);
	}

	public object ReceiveNext()
	{
		return data[read++];
	}
}

public static class PhotonNetwork
{
	public static bool offlineMode;
	public static PhotonPlayer player = new PhotonPlayer("Player");
	public static PhotonPlayer[] playerList = new PhotonPlayer[0];
	public static List<string> sent = new List<string>();
	private static List<GameObject> instantiated = new List<GameObject>();

	public static PhotonPlayer masterClient
	{
		get { return playerList.Length > 0 ? playerList[0] : null; }
	}

	public static bool isMasterClient
	{
		get { return offlineMode || masterClient == player; }
	}

	public static void CreateRoom(string roomName)
	{
		playerList = new PhotonPlayer[] { player };
	}

	public static void LeaveRoom()
	{
		playerList = new PhotonPlayer[0];
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		GameObject go = Object.Instantiate(Resources.Load(prefabName), position, rotation);
		instantiated.Add(go);
		return go;
	}

	public static void Destroy(GameObject go)
	{
		instantiated.Remove(go);
		Object.Destroy(go);
	}

	public static void DestroyAll()
	{
		foreach(GameObject go in instantiated.ToArray()) Destroy(go);
	}
}
