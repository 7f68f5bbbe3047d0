/*
 * Fires a hitscan gun while fire_time is positive, one ray each 0.1 s, and overheats once
 * machinegun_overheat_max shots have piled up; when not firing, or while overheated, Update lowers
 * the count by machinegun_coolspeed per second and clears overheat once it reaches zero.
 */
using UnityEngine;

[System.Serializable]
public class machinegun_sys : MonoBehaviour {
		public int machinegun_damage;
		public float machinegun_dis;
		public float machinegun_coolspeed;
		public float machinegun_overheat_count;
		public float machinegun_overheat_max;
		public bool overheat;
		public float fire_time;
		public string playername;
		public bool net_ismine;
		private float shoot_wait;

		public  void Start (){
			machinegun_dis = 300;
			machinegun_overheat_max = 30;
			overheat = false;
		}

		public  void Update (){
			if(shoot_wait>0)
				shoot_wait-=Time.deltaTime;
			if(fire_time>0)
				fire_time-=Time.deltaTime;
			// Firing and cooling exclude each other, so the count only falls while the trigger is
			// off or the gun is overheated.
			if(fire_time>0 && !overheat){
				if(shoot_wait<=0)machinegun_fire();
			}else if(machinegun_overheat_count>0){
				machinegun_overheat_count-=Time.deltaTime*machinegun_coolspeed;
			}else{
				overheat=false;
			}
		}

		public virtual  void  machinegun_fire (){
			RaycastHit hit ;
			Physics.Raycast (transform.position, transform.forward, out hit, machinegun_dis);
			// Only the copy that net_ismine deals damage, and only to a Player-tagged collider on
			// another plane, since a different root keeps a plane from hitting its own parts.
			if (net_ismine && hit.collider != null &&hit.collider.tag=="Player" && hit.transform.root!=transform.root ) {
				plane_info plane_info=(plane_info)hit.collider.gameObject.GetComponent("plane_info");
				plane_info.gotdamage(machinegun_damage,playername,0);
				if(uLink.Network.peerType!=uLink.NetworkPeerType.Disconnected)hit.collider.gameObject.GetComponent<uLink.NetworkView>().RPC("gotdamage",uLink.RPCMode.Others,machinegun_damage,playername,0);
			}
			shoot_wait=0.1f;
			machinegun_overheat_count+=1;
			// With max 30 and a shot each 0.1 s, overheat comes after 3 s of fire; a coolspeed of
			// 10 clears it in another 3 s.
			if(machinegun_overheat_count>=machinegun_overheat_max)overheat=true;
		}
}
