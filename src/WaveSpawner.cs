/*
 * Spawns plane prefabs from enemy_all in three ways: timed enemy waves, a single stopped and
 * silent plane held in cur_plane, and the player's plane. The wave coroutines wait one or two
 * seconds and then start born_enemy. born_enemy reads the mission number and the shared loading
 * flags to pick each prefab and scale its hit points, and it adds one plane every three seconds.
 * Enemies are parented to this object, while the player plane and cur_plane are not.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaveSpawner : MonoBehaviour {
	public GameObject[] enemy_all;

	public GameObject cur_plane;

	public void  Start (){

	}
	

	public void  Update (){

	}
	public IEnumerator  born_first_wave (int count_in){
		yield return new WaitForSeconds (1);
		StartCoroutine_Auto(born_enemy(count_in));
	}
	
	public IEnumerator  born_last_wave (int count_in){
		yield return new WaitForSeconds (2);
		StartCoroutine_Auto(born_enemy(count_in));
	}
	
	public IEnumerator  born_enemy (int count_in){

		int mission_id = PlayerPrefs.GetInt("mission");
		for(int i=0; i<count_in; i++)
		{
		// The cast truncates the float, so mission 7 rolls 7/3.1≈2.26 up to 5.26 and gives ids 2
		// to 5, with 5 the least likely; the next lines may override or clamp it.
		int enemy_id = (int)(Random.Range(mission_id/3.1f, mission_id/3.1f+3));
		if(loading.acefight)enemy_id = PlayerPrefs.GetInt("ace");
		if(enemy_id>=enemy_all.Length)enemy_id=enemy_all.Length-1;
		// x and z land on whole units from -300 to 299 and height between 170 and 260.
		GameObject cur_enemy = (GameObject)Instantiate(enemy_all[enemy_id], new Vector3(Random.Range(-300,300), Random.value*90+170, Random.Range(-300,300)), transform.rotation);
		cur_enemy.transform.parent = transform;
		plane_info plane_info = (plane_info)cur_enemy.GetComponent("plane_info");
		// Ace fights raise HP by 1.3 and other waves cut it to 30%, so 100 becomes 130 or 30.
		if(loading.acefight)plane_info.max_hp = (int)(plane_info.max_hp*1.3f);
		else plane_info.max_hp = (int)(plane_info.max_hp*0.3f);
		yield return new WaitForSeconds (3);
		}
	}
	
	public plane_sys born_plane (int id_in)
	{
	// Only one such plane exists at a time, so the previous one is destroyed first.
	if(cur_plane)Destroy(cur_plane);
	cur_plane=(GameObject)Instantiate(enemy_all[id_in],  new Vector3(0,1,0), transform.rotation);
	cur_plane.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
	plane_sys plane_sys = (plane_sys)cur_plane.GetComponent("plane_sys");
	// With plane_sys stopped and its AI off, the plane stays at (0,1,0) at twice its size, and its
	// sounds are muted below.
	plane_sys.stop = true;
	ai_sys ai_sys = (ai_sys)cur_plane.GetComponent("ai_sys");
	
	ai_sys.enabled=false;
	plane_sys.machinegun_sys.Start();
	plane_sys.machinegun_sys.machinegun_damage=(int)plane_sys.machinegun_damage;

	if(plane_sys.shootgun_sys)
	{
	plane_sys.shootgun_sys.Start();
	plane_sys.shootgun_sys.shootgun_damage=(int)plane_sys.shootgun_damage;
	}
	if(plane_sys.sniper_sys)
	{
	plane_sys.sniper_sys.Start();
	plane_sys.sniper_sys.sniper_damage=(int)plane_sys.sniper_damage;
	}
	AudioSource[] audio_sources = cur_plane.GetComponentsInChildren<AudioSource>();
	foreach(AudioSource audio_source in audio_sources){
	audio_source.volume = 0;
	}
	
	return plane_sys;
	}
	
	public GameObject born_player ()
	{
	// The prefab index comes from loading.plane_id rather than a wave roll.
	GameObject player=(GameObject)Instantiate(enemy_all[loading.plane_id],  new Vector3(0,240,-100), transform.rotation);
	plane_info plane_info = (plane_info)player.GetComponent("plane_info");
	// The player gets 1.1x HP in ace fights and 1.5x otherwise, so 100 becomes 110 or 150.
	if(loading.acefight)plane_info.max_hp = (int)(plane_info.max_hp*1.1f);
	else plane_info.max_hp = (int)(plane_info.max_hp*1.5f);
	ai_sys ai_sys = (ai_sys)player.GetComponent("ai_sys");
	
	ai_sys.enabled=false;
	return player;
	}
}
