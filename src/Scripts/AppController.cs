/*
 * Unity component whose Start and Update hooks are empty, so attaching it changes nothing.
 */
using UnityEngine;

public class AppController : MonoBehaviour {
	
	private void Start ()
  {
  }
	
	private void Update ()
  {
	}
}
