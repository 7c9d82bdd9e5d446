/*
 * Flips a UI image between two sprites forever, switching once every 1/animSpeed seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HandleAnim : MonoBehaviour 
{
	public float animSpeed;
	private bool frame1;

	public Image image;
	public Sprite one;
	public Sprite two;

	private void Start () 
	{
		StartCoroutine(Loop());
	}

	private IEnumerator Loop ()
  {
		float count = 0;
		while (true)
		{
			while (count < 1)
			{
				count += Time.deltaTime * animSpeed;
				yield return null;
			}

			// Subtracting 1 instead of resetting to zero keeps the overshoot, so switch timing
			// doesn't drift.
			count --;

			frame1 = frame1 ? false : true;

			image.sprite = frame1 ? one : two;
		}
	}
}
