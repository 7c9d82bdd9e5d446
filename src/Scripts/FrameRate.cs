/*
 * Shows a frame rate on the attached Text, with 60 requested as the target. Each frame moves the
 * smoothed delta halfway toward the latest one: 0.02 gives (int)(1 / 0.02) = 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameRate : MonoBehaviour {

  private Text myText;

  private float smoothDelta;

	private void Start ()
  {
    myText = GetComponent<Text>();
    Application.targetFrameRate = 60;
  }

	private void Update ()
  {
    smoothDelta = Mathf.Lerp(smoothDelta, Time.deltaTime, 0.5f);

    int fps = (int)(1 / smoothDelta);

    if (myText != null) myText.text = "<color=#1a4491><b>Frame Rate : </b></color>" + 
                                      "<color=#1a44918><b>" + fps + "</b></color>";
  }
}
