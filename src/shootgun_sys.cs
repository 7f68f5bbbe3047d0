/*
 * Fires a spread of 25 raycast pellets, and each hit on another player's plane applies damage
 * after a delay based on hit distance; Update shrinks the muzzle spark and counts down reload.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class shootgun_sys : MonoBehaviour {
		public int shootgun_damage;
		public int shootgun_dis;
		public float shootgun_reload;
		public float shootgun_reload_max;
		public string playername;
		public bool net_ismine;
      public GameObject shootgun_spark; 	
      public GameObject enemy; 	
		public  void Start (){
	      shootgun_dis =70 ;
	      shootgun_spark.transform.localScale=Vector3.zero;
		}
		
		public  void Update (){
			if(shootgun_spark.transform.localScale.x>0){
				// At 19 per second the spark shrinks from 1.5 to 0 in about 0.08 seconds.
				shootgun_spark.transform.localScale=shootgun_spark.transform.localScale- Vector3.one*Time.deltaTime*19;
		        }else if(shootgun_spark.transform.localScale!=Vector3.zero){
			   shootgun_spark.transform.localScale=Vector3.zero;
		      }
			if(shootgun_reload>0)
				shootgun_reload-=Time.deltaTime;
		}
		
		public virtual  void  shootgun_fire (){
			if(shootgun_reload<=0){
          for (int i = 0; i < 25; i++) {
	      // Each pellet is offset from forward by up to 0.2 along up and along right.
	      Vector3 dir =  transform.forward+transform.up*Random.Range(-0.2f,0.2f)+transform.right*Random.Range(-0.2f,0.2f);
              RaycastHit hit ;
              Physics.Raycast (transform.position, dir, out hit, shootgun_dis);
              // Only the owning copy applies damage, and every pellet that hits starts its own
              // coroutine, so one shot can apply damage up to 25 times.
              if (net_ismine && hit.collider != null &&hit.collider.tag=="Player" && hit.transform.root!=transform.root ) {
                  StartCoroutine(attack_enemy(hit.distance,hit.collider.gameObject));
              }
          }
		  particleEmitter.Emit();
		  shootgun_spark.transform.localScale=new Vector3(1.5f,1.5f,1.5f);	
		  shootgun_reload=shootgun_reload_max;
		  audio.Play();
			}
		}
		
		public virtual  IEnumerator attack_enemy ( float dis ,GameObject enemy ){
			// A hit at the 70-unit range lands 0.35 seconds later.
			float fly_time=dis/200;
		    yield return new WaitForSeconds(fly_time);
		    
		    plane_info plane_info=(plane_info)enemy.GetComponent("plane_info");
	        plane_info.gotdamage(shootgun_damage,playername,1);
            if(uLink.Network.peerType!=uLink.NetworkPeerType.Disconnected)enemy.GetComponent<uLink.NetworkView>().RPC("gotdamage",uLink.RPCMode.Others,shootgun_damage,playername,1);
		}

}
