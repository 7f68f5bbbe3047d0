/*
 * Plays two roles. With sniper_zidan assigned, it is the gun: it fires one raycast, spawns an
 * active copy of sniper_zidan and applies delayed damage. Without it, the component moves its
 * object forward at 800 units per second and destroys it after 2 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class sniper_sys : MonoBehaviour {
		public GameObject sniper_zidan;
		public GameObject sniper_fire_spark;
		public int sniper_damage;
		public float sniper_dis;
		public float sniper_reload;
		public float sniper_reload_max;
		public string playername;
		public bool net_ismine;
		private float life;
		
		public  void Start (){
			if(sniper_zidan){
				// The template is kept inactive so that only the copies made in sniper_fire
				// appear.
				sniper_zidan.SetActive( false );
				sniper_fire_spark.transform.localScale=Vector3.zero;
			   if(sniper_fire_spark.transform.localScale!=Vector3.zero){
				sniper_fire_spark.transform.localScale=Vector3.zero;
			   }	
			}
			 life=2;
		}
		
		public  void Update (){
			if(!sniper_zidan){
				transform.Translate(transform.forward*Time.deltaTime*800,Space.World);
				if (life > 0)
					life -= Time.deltaTime;
				else
					Destroy (gameObject);
			}else{
				if(sniper_fire_spark.transform.localScale.x>0){
					sniper_fire_spark.transform.localScale=sniper_fire_spark.transform.localScale- Vector3.one*Time.deltaTime*19;
			    }else if(sniper_fire_spark.transform.localScale!=Vector3.zero){
				   sniper_fire_spark.transform.localScale=Vector3.zero;
			    }	
				if(sniper_reload>0)
					sniper_reload-=Time.deltaTime;
			}
		}
		
		public virtual  void  sniper_fire (){
			if(sniper_reload<=0){
				GameObject zidan=(GameObject)Instantiate(sniper_zidan,transform.position,transform.rotation);
				zidan.SetActive(true);
              RaycastHit hit ;
              Physics.Raycast (transform.position, transform.forward, out hit, sniper_dis);
              // Only the net_ismine copy applies damage, and a plane never damages anything under
              // its own root.
              if (net_ismine && hit.collider != null &&hit.collider.tag=="Player" && hit.transform.root!=transform.root ) {
                  StartCoroutine(attack_enemy(hit.distance,hit.collider.gameObject));
              }
		  particleEmitter.Emit();
		  sniper_fire_spark.transform.localScale=new Vector3(1.5f,1.5f,1.5f);	
		  sniper_reload=sniper_reload_max;
		  audio.Play();
			}
		}
		
		public virtual  IEnumerator attack_enemy ( float dis ,GameObject enemy ){
			// A hit 250 units away lands 0.5 seconds later.
			float fly_time=dis/500;
		    yield return new WaitForSeconds(fly_time);
		    
		    plane_info plane_info=(plane_info)enemy.GetComponent("plane_info");
	        // Damage is applied here and sent to other peers, with 2 where the shotgun passes 1.
	        plane_info.gotdamage(sniper_damage,playername,2);
            if(uLink.Network.peerType!=uLink.NetworkPeerType.Disconnected)enemy.GetComponent<uLink.NetworkView>().RPC("gotdamage",uLink.RPCMode.Others,sniper_damage,playername,2);
		}
}
