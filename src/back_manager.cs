/*
 * Spawns one randomly chosen prefab from back_all at the origin every second, for as long as this
 * object lives.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class back_manager : MonoBehaviour {
	public GameObject[] back_all;
	public IEnumerator Start ()
	{
		for(;;)
		{
		int back_id= Random.Range(0,back_all.Length);
		Instantiate(back_all[back_id], Vector3.zero, back_all[back_id].transform.rotation);
		yield return new WaitForSeconds(1);
		}

	}
}
