/*
 * Fades this object's material in while the assigned player is outside a fixed box and fades it
 * out again inside it; Start hides it at zero alpha.
 */
using UnityEngine;

[System.Serializable]
public class bianjie : MonoBehaviour {
		public GameObject player;
		public bool warning;
		public  void Start (){
			 Color start_color=renderer.material.color;
			 start_color.a=0;
			 renderer.material.color=start_color;
			warning=false;
		}
		
		public  void Update (){
			
			Color warning_color=renderer.material.color;
			if(warning==true){
				// Lerp by deltaTime closes that fraction of the gap each frame, so at 60 fps about
				// 1.7% of the remaining alpha.
				warning_color.a=Mathf.Lerp(warning_color.a,1,Time.deltaTime);
			}else{
				warning_color.a=Mathf.Lerp(warning_color.a,0,Time.deltaTime);
			}
			renderer.material.color=warning_color;
			if( player ){
				// Box limits are y from -20 to 400 and x and z from -400 to 400.
				if(player.transform.position.y < -20 || player.transform.position.y > 400 || player.transform.position.x > 400 || player.transform.position.x < -400 || player.transform.position.z > 400|| player.transform.position.z < -400 ){
				    if(warning==false)	warning=true;
				    return;
				}else{
				    if(warning==true)   warning=false;
				}
		    		
		    	}	
			
		}
}
