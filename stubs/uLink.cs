// A small in-process replacement for uLink, the networking library the game was written for (it can't be had here).
// The peers' copies of one networked object are objects in the same scene whose NetworkViews share an id:
// RPC calls the [RPC] method on the other copies, and while connected the copy that isMine writes its state
// through uLink_OnSerializeNetworkView into bytes each frame, which every other copy reads back.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace uLink {

public enum NetworkPeerType { Disconnected, Server, Client }
public enum RPCMode { Others }

public static class Network {
	public static NetworkPeerType peerType = NetworkPeerType.Disconnected;
}

public struct NetworkViewID {
	public int id;
	public bool isMine;
}

public class NetworkMessageInfo {}

public class NetworkView : MonoBehaviour {
	public NetworkViewID viewID;
	public bool isMine { get { return viewID.isMine; } }

	IEnumerable<NetworkView> others() {
		return Engine.live().SelectMany(g => g.components.OfType<NetworkView>()).Where(v => v != this && v.viewID.id == viewID.id);
	}

	public void RPC(string name, RPCMode mode, params object[] args) {
		foreach (NetworkView v in others().ToList())
			foreach (MonoBehaviour b in v.gameObject.components.OfType<MonoBehaviour>()) {
				MethodInfo m = b.GetType().GetMethod(name);
				if (m == null || !m.IsDefined(typeof(RPCAttribute), true)) continue;
				object r = m.Invoke(b, args);
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
	}

	public void LateUpdate() {
		if (Network.peerType == NetworkPeerType.Disconnected || !isMine) return;
		BitStream sent = new BitStream(null);
		serialize(this, sent);
		byte[] bytes = sent.data.ToArray();
		foreach (NetworkView v in others()) serialize(v, new BitStream(bytes));
	}

	static void serialize(NetworkView v, BitStream stream) {
		foreach (MonoBehaviour b in v.gameObject.components.OfType<MonoBehaviour>()) {
			MethodInfo m = b.GetType().GetMethod("uLink_OnSerializeNetworkView");
			if (m != null) m.Invoke(b, new object[] { stream, new NetworkMessageInfo() });
		}
	}
}

public class BitStream {
	public bool isWriting;
	internal MemoryStream data;
	BinaryWriter writer;
	BinaryReader reader;

	// null bytes: a stream to write; else one that reads them back
	public BitStream(byte[] bytes) {
		isWriting = bytes == null;
		data = isWriting ? new MemoryStream() : new MemoryStream(bytes);
		if (isWriting) writer = new BinaryWriter(data); else reader = new BinaryReader(data);
	}

	public void Serialize(ref float v) { if (isWriting) writer.Write(v); else v = reader.ReadSingle(); }
	public void Serialize(ref int v) { if (isWriting) writer.Write(v); else v = reader.ReadInt32(); }
	public void Serialize(ref bool v) { if (isWriting) writer.Write(v); else v = reader.ReadBoolean(); }
	public void Serialize(ref Vector3 v) { Serialize(ref v.x); Serialize(ref v.y); Serialize(ref v.z); }
	public void Serialize(ref Quaternion q) { Serialize(ref q.x); Serialize(ref q.y); Serialize(ref q.z); Serialize(ref q.w); }
}
}
