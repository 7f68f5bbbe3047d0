using UnityEngine;
using System.Collections;

[System.Serializable]
public class cam_sys : MonoBehaviour {
	public GameObject player;

	// the plane this peer flies: its AI off and its guns its own
	public IEnumerator  findplayer (int seconds){
		yield return new WaitForSeconds (seconds);
		foreach(GameObject plane in GameObject.FindGameObjectsWithTag("Player")){
			ai_sys ai_sys = (ai_sys)plane.GetComponent("ai_sys");
			plane_sys plane_sys = (plane_sys)plane.GetComponent("plane_sys");
			if(!ai_sys.enabled && plane_sys.machinegun_sys.net_ismine)player = plane;
		}
	}
}
