using UnityEngine;

[System.Serializable]
public class mask_effect : MonoBehaviour {
	public float mask_alpha;

	// Use this for initialization
	public void  Start (){
		renderer.enabled=true;
		mask_alpha=1;
		Color color_b = renderer.material.color;
		color_b.a = mask_alpha;
		renderer.material.color = color_b;
	}
	
	// Update is called once per frame
	public void  Update (){
		if(renderer.material.color.a!=mask_alpha)
		{
		float alpha_a=Mathf.MoveTowards(renderer.material.color.a, mask_alpha, Time.deltaTime*1.5f);
		Color color_a = renderer.material.color;
		color_a.a = alpha_a;
		renderer.material.color = color_a;
		}
	}
	
	public void  dark (){
	mask_alpha=1;
	}
	public void  bright (){
	mask_alpha=0;
	}
}
