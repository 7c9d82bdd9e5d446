// Stand-in for the Unity engine: keys and mouse held by the host, and a microphone fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
  public static class Input
  {
    public static Vector3 mousePosition;
    private static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();

    public static bool anyKey => held.Count > 0;

    public static void Hold (string key, bool down)
    {
      if (down) held.Add(key);
      else held.Remove(key);
    }

    public static bool GetKeyDown (string name) => held.Contains(name) && !before.Contains(name);
    public static bool GetMouseButtonDown (int button) => GetKeyDown("mouse " + button);
    public static bool GetMouseButtonUp (int button) => before.Contains("mouse " + button) && !held.Contains("mouse " + button);

    internal static void EndFrame ()
    {
      before = new HashSet<string>(held);
    }
  }

  public static class Microphone
  {
    public static float[] recording = new float[0];
    private static AudioClip clip;

    /// <summary>
    /// The device name and loop flag are ignored. The clip replays Microphone.recording by
    /// simulated time, unlike Unity, which records from a device.
    /// </summary>
    public static AudioClip Start (string deviceName, bool loop, int lengthSec, int frequency)
    {
      clip = new AudioClip { samples = lengthSec * frequency, frequency = frequency, start = Time.time };
      return clip;
    }

    public static int GetPosition (string deviceName) => clip.Recorded % clip.samples;
  }

  public class AudioClip : Object
  {
    public int samples;
    internal int frequency;
    internal float start;

    internal int Recorded => (int)((double)(Time.time - start) * frequency);

    public bool GetData (float[] data, int offsetSamples)
    {
      int n = Recorded;
      for (int j = 0; j < data.Length; j++)
      {
        int i = (offsetSamples + j) % samples;
        int g = n - 1 - ((n - 1 - i) % samples + samples) % samples;
        data[j] = g >= 0 && g < Microphone.recording.Length ? Microphone.recording[g] : 0;
      }
      return true;
    }
  }
}
