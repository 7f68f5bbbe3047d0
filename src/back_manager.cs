using UnityEngine;
using System.Collections;

[System.Serializable]
public class back_manager : MonoBehaviour {
	public GameObject[] back_all;
	public IEnumerator Start ()
	{
		for(;;)
		{
		int pos= Random.Range(0,back_all.Length);
		Instantiate(back_all[pos], Vector3.zero, back_all[pos].transform.rotation);
		yield return new WaitForSeconds(1);
		}

	}
}
