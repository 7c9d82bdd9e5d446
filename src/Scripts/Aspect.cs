/*
 * Pillarboxes landscape screens into a centered 3:4 (width:height) camera viewport, while portrait
 * screens keep the full view.
 */
using UnityEngine;

public class Aspect : MonoBehaviour {

	void Start () {

	float width = Screen.width;
	float height = Screen.height;

	if (width > height) {
		float asp = (height / 4) * 3;
		float widthA = asp / width;
		float remain = (1f - widthA) / 2;
		
		GetComponent<Camera>().rect = new Rect(remain, 0, widthA, 1);
	}
}
}
