/*
 * Loads the scene named BT as soon as this component starts.
 */
using UnityEngine;

public class Reload : MonoBehaviour 
{
	void Start () 
	{
		Application.LoadLevel("BT");
	}
}
