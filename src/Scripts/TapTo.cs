/*
 * On start, sets this object's Text component to a fixed play prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapTo : MonoBehaviour 
{
	void Start () 
	{
		transform.GetComponent<Text>().text = "Tap to play!";

	}
}
