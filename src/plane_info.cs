/*
 * Keeps a plane's hit points, filled from max_hp at Start, and marks it dead once gotdamage takes
 * them to zero or below.
 */
using UnityEngine;

[System.Serializable]
public class plane_info : MonoBehaviour {
	public int max_hp;
	public int plane_hp;
	public string player_name;
	public bool dead;
	public bool client_dead;
	public cam_sys cam_sys;

	public void  Start (){
		plane_hp = max_hp;
		GameObject main_camera = GameObject.Find("Main Camera");
		if(main_camera)cam_sys = (cam_sys)main_camera.GetComponent("cam_sys");
	}

	[RPC]
	public void  gotdamage (int damage, string playername, int weapon){
		plane_hp -= damage;
		if(plane_hp <= 0)dead = true;
	}
}
