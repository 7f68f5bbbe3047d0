/*
 * Spins the object about its y axis at 2 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class earth_cloud : MonoBehaviour {
		
		public  void Start (){
		}
		
		public  void Update (){
			Vector3 cloud_angles=transform.eulerAngles;
			cloud_angles.y= cloud_angles.y+Time.deltaTime*2;
			transform.eulerAngles=cloud_angles;
		}
}
