/*
 * Fades this object's material alpha toward mask_alpha at 1.5 per second, so a full fade takes
 * about 0.67 s. Start begins fully opaque, and dark and bright set the target to opaque or clear.
 */
using UnityEngine;

[System.Serializable]
public class mask_effect : MonoBehaviour {
	public float mask_alpha;

	// Use this for initialization
	public void  Start (){
		renderer.enabled=true;
		mask_alpha=1;
		Color mask_color = renderer.material.color;
		mask_color.a = mask_alpha;
		renderer.material.color = mask_color;
	}
	
	// Update is called once per frame
	public void  Update (){
		if(renderer.material.color.a!=mask_alpha)
		{
		Color mask_color = renderer.material.color;
		mask_color.a = Mathf.MoveTowards(mask_color.a, mask_alpha, Time.deltaTime*1.5f);
		renderer.material.color = mask_color;
		}
	}
	
	public void  dark (){
	mask_alpha=1;
	}
	public void  bright (){
	mask_alpha=0;
	}
}
