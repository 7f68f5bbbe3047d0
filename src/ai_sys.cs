/*
 * A plane's AI component holding one action number; cam_sys checks whether it is enabled.
 */
using UnityEngine;

[System.Serializable]
public class ai_sys : MonoBehaviour {
	public int action;
}
