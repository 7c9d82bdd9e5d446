// Stand-in for the Unity engine: values, maths, time, screen and render settings.
using System;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;

    public Vector3 (float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 down => new Vector3(0, -1, 0);

    /// <summary>
    /// Indices other than 0 and 1 give z here, where Unity throws.
    /// </summary>
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;

    public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
  }

  public struct Vector2
  {
    public float x, y;

    public static implicit operator Vector2 (Vector3 v) => new Vector2 { x = v.x, y = v.y };
  }

  public struct Quaternion
  {
    public static Quaternion identity => new Quaternion();
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color (float r, float g, float b, float a = 1)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }
  }

  public struct Rect
  {
    public float x, y, width, height;

    public Rect (float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }

    public bool Contains (Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
  }

  public static class Mathf
  {
    public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float Clamp (float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Sin (float f) => MathF.Sin(f);
    public static float Abs (float f) => Math.Abs(f);
    public static float Min (float a, float b) => Math.Min(a, b);
    public static float Max (float a, float b) => Math.Max(a, b);
    public static float Round (float f) => MathF.Round(f);
  }

  public static class Random
  {
    private static System.Random random = new System.Random();

    public static void InitState (int seed) => random = new System.Random(seed);
    public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range (int min, int max) => random.Next(min, max);
  }

  public static class Time
  {
    /// <summary>
    /// Each frame is fixed at one sixtieth of a second, so time is the frame count over 60, unlike
    /// Unity's measured frame times.
    /// </summary>
    public static float deltaTime => 1f / 60;
    public static float time => Host.frame / 60f;
    public static float realtimeSinceStartup => time;
  }

  public static class Screen
  {
    public static int width = 1280, height = 720;
  }

  public static class Application
  {
    public static int targetFrameRate;
  }

  public static class RenderSettings
  {
    public static bool fog;
    public static float fogStartDistance, fogEndDistance;
  }

  public static class Cursor
  {
    public static bool visible = true;
  }

  public struct Keyframe
  {
    public float time, value;

    public Keyframe (float time, float value)
    {
      this.time = time;
      this.value = value;
    }
  }

  public class AnimationCurve
  {
    private Keyframe[] keys;

    public AnimationCurve (params Keyframe[] keys)
    {
      this.keys = keys;
    }

    public float Evaluate (float t)
    {
      int i = Array.FindIndex(keys, k => k.time >= t);
      if (i <= 0) return keys[i == 0 ? 0 : keys.Length - 1].value;
      // Keys are joined by straight lines, while Unity interpolates using the keys' tangents.
      return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
    }
  }

  public class Material
  {
    public Color color;

    public void SetColor (string name, Color value)
    {
      // Any property name sets the main colour here, while Unity sets only the named shader
      // property.
      color = value;
    }
  }

  public class Renderer : Component
  {
    public bool enabled = true;
    public Material material = new Material();

    internal override Component Clone (GameObject owner)
    {
      Renderer r = (Renderer)base.Clone(owner);
      r.material = new Material { color = material.color };
      return r;
    }
  }

  public class Camera : Component
  {
    public Rect rect = new Rect(0, 0, 1, 1);
  }
}
