/*
 * Runs the level without a real engine loop. It reads --mover, --sensitivity N and an optional
 * .wav path, loads the level, and can replace the microphone input with the file's samples. It
 * then steps Host.Frame at 60 frames per simulated second and prints a status line each second.
 * Clicks are simulated by setting the mouse position and the held button and then running one
 * frame, so behaviours see the press on that frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The host's part: loads the level, feeds the microphone, taps and runs the player loop.
public static class Program
{
  private static bool paused;

  public static void Main (string[] args)
  {
    bool mover = args.Contains("--mover");
    int s = Array.IndexOf(args, "--sensitivity");
    string wav = args.FirstOrDefault(a => a.EndsWith(".wav"));

    // Subscribed before Load, so the flag also tracks events raised while the level activates.
    LevelPause.onPauseGame += p => paused = p;
    Level level = Level.Load(mover);
    if (wav != null) Microphone.recording = ReadWav(wav);
    Host.Frame();
    Rect r = level.camera.rect;
    Console.WriteLine(level.tapText.text + " camera rect x " + r.x + ", y " + r.y + ", width " + r.width + ", height " + r.height);

    if (s >= 0)
    {
      // Presses on the handle, sets the slider to N/100 (75 gives 0.75), then releases at the
      // origin.
      Click(level.handle.rect.x + 1, level.handle.rect.y + 1, true);
      level.slider.value = float.Parse(args[s + 1]) / 100;
      Click(0, 0, false);
      Print(level);
    }
    Tap();
    // Runs the recording's length in seconds, rounded up: 100000 samples is 2.27 seconds, so 3
    // seconds, or 180 frames. Without a file it runs 20 seconds.
    int seconds = wav == null ? 20 : (int)Math.Ceiling(Microphone.recording.Length / 44100.0);
    for (int i = 0; i < seconds * 60; i++)
    {
      Host.Frame();
      // Prints after frames 60, 120 and so on, once per simulated second.
      if (i % 60 == 59) Print(level);
    }
    Tap();
    for (int i = 0; i < 60; i++) Host.Frame();
    Print(level);
  }

  public static void Click (float x, float y, bool down)
  {
    Input.mousePosition = new Vector3(x, y, 0);
    // Input compares against the previous frame's held set, so a press is seen as down during
    // exactly this frame.
    Input.Hold("mouse 0", down);
    Host.Frame();
  }

  public static void Tap ()
  {
    Click(10, 10, true);
    Click(10, 10, false);
  }

  private static void Print (Level level)
  {
    Console.WriteLine("t " + Time.time.ToString("F0") + "s | paused " + paused
      + " | mic " + MicController.instance.InputSmoothed.ToString("F2")
      + " | platform y " + level.platform.transform.position.y.ToString("F2")
      + " | chars " + UnityEngine.Object.FindObjectsOfType<CharAnim>().Length
      + " | homes [" + string.Join(", ", level.homes.Select(h => h.t.text)) + "]"
      + " | particles " + UnityEngine.Object.FindObjectsOfType<Particl>().Length
      + " | " + level.sliderInfo.text + " | " + level.frameText.text);
  }

  private static float[] ReadWav (string path)
  {
    byte[] b = File.ReadAllBytes(path);
    // Skips the 12-byte RIFF header. Each chunk is then skipped by 8 plus its stated size until
    // the "data" chunk is found.
    int at = 12;
    while (System.Text.Encoding.ASCII.GetString(b, at, 4) != "data") at += 8 + BitConverter.ToInt32(b, at + 4);
    // Sample count is the smaller of the declared data size and the bytes actually left, halved
    // for 16-bit values. A size of 1000 bytes gives 500 samples, each divided by 32768 into -1..1.
    int n = Math.Min(BitConverter.ToInt32(b, at + 4), b.Length - at - 8) / 2;
    return Enumerable.Range(0, n).Select(i => BitConverter.ToInt16(b, at + 8 + i * 2) / 32768f).ToArray();
  }
}
