/*
 * Static values that outlive any one object; Main sets plane_id from its second argument.
 */
using UnityEngine;

[System.Serializable]
public class loading : MonoBehaviour {
	public static bool acefight;
	public static int plane_id;
}
