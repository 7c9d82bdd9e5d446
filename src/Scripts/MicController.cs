/*
 * Each frame, takes the peak absolute value of the latest 256 microphone samples, scales it by
 * SliderSensitivity, clamps it to 0..1 and eases InputSmoothed toward it.
 */
using UnityEngine;

public class MicController : MonoBehaviour {

  public static MicController instance;

  public float SliderSensitivity = 50;
  public float InputSmoothed;

  private AudioClip clip;
  private float[] samples = new float[256];

  private void Awake ()
  {
    instance = this;
  }

  private void OnEnable ()
  {
    clip = Microphone.Start(null, true, 1, 44100);
  }

  private void Update ()
  {
    int start = Microphone.GetPosition(null) - samples.Length;
    if (start < 0) start += clip.samples;
    clip.GetData(samples, start);

    float loudness = 0;
    for (int i = 0; i < samples.Length; i++)
    {
      loudness = Mathf.Max(loudness, Mathf.Abs(samples[i]));
    }

    // At sensitivity 50, a peak of 0.1 gives 0.5, and any peak of 0.2 or more clamps to 1.
    float input = Mathf.Clamp(loudness * SliderSensitivity / 10, 0, 1);
    InputSmoothed = Mathf.Lerp(InputSmoothed, input, Time.deltaTime * 10);
  }
}
