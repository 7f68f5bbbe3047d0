/*
 * Configures a plane from a text record and later respawns it. setup_player, which can also run as
 * a network RPC, and setup_ai each parent the plane under the group object named by grounp_name.
 * They then parse stats into plane_info, plane_sys and its weapon systems, and after half a second
 * they reset the AI action. reborn moves the plane to one of the group's child transforms and
 * restores it. setup_player and reborn rely on the ai_sys cached in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class plane_manager : MonoBehaviour {

	public plane_sys plane_sys;
	public plane_info plane_info;
	public ai_sys ai_sys;
	
	public string grounp_name;
	public string plane_data;
	
	// Use this for initialization
	public void  Start (){
		plane_sys = (plane_sys)gameObject.GetComponent("plane_sys");
		plane_info = (plane_info)gameObject.GetComponent("plane_info");
		ai_sys = (ai_sys)gameObject.GetComponent("ai_sys");

	}
	
	[RPC]
	public IEnumerator  setup_player (string grounp_name_in, string plane_data_in){
		plane_sys = (plane_sys)transform.gameObject.GetComponent("plane_sys");
		plane_info = (plane_info)transform.gameObject.GetComponent("plane_info");
		grounp_name = grounp_name_in;
		transform.parent = GameObject.Find(grounp_name).transform;
		
		plane_data = plane_data_in;
		// The record is split on '/': field 0 is the name, field 5 is the current plane index and
		// field 8 is a '?'-separated list of per-plane records. With fewer than 9 fields, setup
		// stops after the parent is set.
		string[] user_info = plane_data_in.Split('/');
		if(user_info.Length < 9) yield break;
		print(user_info[0]);
		int cur_plane_id=int.Parse(user_info[5]);
		print(cur_plane_id);
		
		string[] user_all_plane_data_str = user_info[8].Split('?');
		if(cur_plane_id < 0 || cur_plane_id >= user_all_plane_data_str.Length) yield break;
		// Each plane record is comma-separated: 0 HP, 4 speed, 5 rotation, 6 and 7 energy max and
		// recharge, 8 and 9 machine gun damage and cooldown, 10 and 11 shotgun, 12 and 13 sniper.
		// A non-numeric value makes float.Parse throw, which ends the setup.
		string[] user_plane_data = user_all_plane_data_str[cur_plane_id].Split(',');
		if(user_plane_data.Length < 10) yield break;
		print(user_all_plane_data_str[cur_plane_id]);
		
		plane_info.player_name = user_info[0];
		plane_sys.machinegun_sys.playername = user_info[0];
		
		plane_info.max_hp = (int)float.Parse(user_plane_data[0]);
		// A plane whose AI is enabled keeps 30% of the listed HP, so 250 becomes 75; otherwise it
		// gets the full value.
		if(!ai_sys.enabled)plane_info.max_hp = (int)float.Parse(user_plane_data[0]);
		else plane_info.max_hp = (int)(float.Parse(user_plane_data[0])*0.3f);
		plane_info.plane_hp = plane_info.max_hp;
		plane_sys.plane_speed = float.Parse(user_plane_data[4]);
		plane_sys.plane_rot = float.Parse(user_plane_data[5]);
		plane_sys.plane_enegy_max = float.Parse(user_plane_data[6]);
		plane_sys.plane_enegy_speed = float.Parse(user_plane_data[7]);
		
		plane_sys.machinegun_sys.machinegun_damage= (int)float.Parse(user_plane_data[8]);
		plane_sys.machinegun_sys.machinegun_coolspeed = float.Parse(user_plane_data[9]);
		// Weapon stats are read only when the record is long enough: 12 entries for the shotgun
		// and 14 for the sniper.
		if(plane_sys.shootgun_sys && user_plane_data.Length > 11)
		{
		plane_sys.shootgun_sys.playername = user_info[0];
		plane_sys.shootgun_sys.shootgun_damage = (int)float.Parse(user_plane_data[10]);
		plane_sys.shootgun_sys.shootgun_reload_max = float.Parse(user_plane_data[11]);
		}
		
		if(plane_sys.sniper_sys && user_plane_data.Length > 13)
		{
		plane_sys.sniper_sys.playername = user_info[0];
		plane_sys.sniper_sys.sniper_damage = (int)float.Parse(user_plane_data[12]);
		plane_sys.sniper_sys.sniper_reload_max = float.Parse(user_plane_data[13]);
		}
		yield return new WaitForSeconds (0.5f);
		
		if(ai_sys&&ai_sys.enabled)ai_sys.action=0;
	}
	
	public IEnumerator  setup_ai (string grounp_name_in, string plane_data_in){
		ai_sys = (ai_sys)gameObject.GetComponent("ai_sys");
		ai_sys.enabled=true;
		plane_sys = (plane_sys)transform.gameObject.GetComponent("plane_sys");
		plane_info = (plane_info)transform.gameObject.GetComponent("plane_info");
		grounp_name = grounp_name_in;
		transform.parent = GameObject.Find(grounp_name).transform;
		
		plane_data = plane_data_in;
		// This takes one comma-separated plane record with the layout used by setup_player, but
		// without length checks, so it needs at least 10 entries, 12 with a shotgun and 14 with a
		// sniper.
		string[] user_plane_data = plane_data.Split(',');
		
		plane_info.player_name = "COM";
		plane_sys.machinegun_sys.playername = "COM";
		
		plane_info.max_hp = (int)float.Parse(user_plane_data[0]);
		// Computer planes get 35% of the listed HP, so 200 becomes 70.
		plane_info.max_hp = (int)(float.Parse(user_plane_data[0])*0.35f);
		plane_info.plane_hp = plane_info.max_hp;
		plane_sys.plane_speed = float.Parse(user_plane_data[4]);
		plane_sys.plane_rot = float.Parse(user_plane_data[5]);
		plane_sys.plane_enegy_max = float.Parse(user_plane_data[6]);
		plane_sys.plane_enegy_speed = float.Parse(user_plane_data[7]);
		
		plane_sys.machinegun_sys.machinegun_damage= (int)float.Parse(user_plane_data[8]);
		plane_sys.machinegun_sys.machinegun_coolspeed = float.Parse(user_plane_data[9]);
		if(plane_sys.shootgun_sys)
		{
		plane_sys.shootgun_sys.playername = "COM";
		plane_sys.shootgun_sys.shootgun_damage = (int)float.Parse(user_plane_data[10]);
		plane_sys.shootgun_sys.shootgun_reload_max = float.Parse(user_plane_data[11]);
		}
		
		if(plane_sys.sniper_sys)
		{
		plane_sys.sniper_sys.playername = "COM";
		plane_sys.sniper_sys.sniper_damage = (int)float.Parse(user_plane_data[12]);
		plane_sys.sniper_sys.sniper_reload_max = float.Parse(user_plane_data[13]);
		}
		yield return new WaitForSeconds (0.5f);
		if(ai_sys&&ai_sys.enabled)ai_sys.action=0;

	}
	
	
	
		
		
		public IEnumerator  reborn (float time_in, int pos_id){
		// Spawn points are the children of the group object, so pos_id must be a valid child
		// index.
		Transform rand_pos = transform.parent.GetChild(pos_id);
		transform.position = rand_pos.position;
		transform.rotation = rand_pos.rotation;
		// The plane waits at the spawn point with its flags unchanged for time_in seconds. Only
		// then are its HP, dead flags, weapon heat, reloads and energy reset and the camera search
		// restarted.
		yield return new WaitForSeconds (time_in);
		plane_info.dead = false;
		plane_info.client_dead = false;
		plane_info.plane_hp = plane_info.max_hp;
		StartCoroutine_Auto(plane_info.cam_sys.findplayer(1));
		plane_sys.machinegun_sys.machinegun_overheat_count = 0;
		if(plane_sys.sniper_sys)plane_sys.sniper_sys.sniper_reload = 0;
		if(plane_sys.shootgun_sys)plane_sys.shootgun_sys.shootgun_reload = 0;
		plane_sys.plane_enegy = 0;
		if(ai_sys&&ai_sys.enabled)ai_sys.action=0;
		print("reborn!");
	}
}
