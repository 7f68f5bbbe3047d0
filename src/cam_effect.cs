/*
 * Eases the camera's x toward 5.6 plus accelerometer x, at three times frame time.
 */
using UnityEngine;

[System.Serializable]
public class cam_effect : MonoBehaviour {
		
		public  void Start (){
		}
		
		public  void Update (){
			Vector3 cam_pos=transform.position;
			cam_pos.x=Mathf.Lerp(cam_pos.x,5.6f+Input.acceleration.x,Time.deltaTime*3);
			transform.position=cam_pos;
		}
}
