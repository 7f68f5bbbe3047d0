using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test gets a new scene as example/ builds it, disconnected, on mission 0
public class game {
	protected GameObject[] planes = example.make_planes();
	protected example.scene s;

	public game() {
		Engine.Clear();
		Input.acceleration = Vector3.zero;
		uLink.Network.peerType = uLink.NetworkPeerType.Disconnected;
		loading.acefight = false;
		loading.plane_id = 0;
		PlayerPrefs.SetInt("mission", 0);
		s = example.make_scene(planes);
	}

	protected static void run(float seconds) {
		for (int i = 0; i < seconds * 50 - 0.5f; i++) Engine.Frame(0.02f);
	}

	// a player's plane of the first type at (x, 200, z), facing +z, AI off
	protected plane_sys plane(float x, float z, Transform group = null, int view = 0, bool mine = true) {
		GameObject p = (GameObject)Object.Instantiate(planes[0], new Vector3(x, 200, z), Quaternion.identity);
		if (group) p.transform.parent = group;
		p.GetComponent<ai_sys>().enabled = false;
		p.GetComponent<uLink.NetworkView>().viewID = new uLink.NetworkViewID { id = view, isMine = mine };
		return p.GetComponent<plane_sys>();
	}

	protected GameObject[] enemies() {
		return s.spawner.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
	}
}
