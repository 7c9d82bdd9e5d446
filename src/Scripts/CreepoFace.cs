/*
 * Swaps between two face renderers and, when called every frame, fades a vertical pulse in or out.
 */
using UnityEngine;

public class CreepoFace : MonoBehaviour {

  public Renderer[] faces;

  public float t;

  private float amplitude;

  public void SetFace (bool down)
  {
    faces[0].enabled = down;
    faces[1].enabled = !down;

    amplitude = Mathf.Clamp(down ? amplitude - Time.deltaTime * 4 : amplitude + Time.deltaTime * 3, 0, 1);

    // Pulses the y scale between 1 and 1.04, blended in by amplitude.
    float normalScale = 1 + (Mathf.Sin(Time.realtimeSinceStartup * 40) + 1) * 0.02f;
    float scale = Mathf.Lerp(1, normalScale, amplitude);
    transform.localScale = new Vector3(1, scale, 1);
  }
}
