// Stand-in for the Unity engine: plain box physics with gravity, landing, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Rigidbody : Component
  {
    public Vector3 velocity, angularVelocity;
    public bool isKinematic;
    public bool useGravity = true;
  }

  public class Collider : Component
  {
    public bool enabled = true;
    public bool isTrigger;
  }

  public class BoxCollider : Collider
  {
    public Vector3 size = new Vector3(1, 1, 1);
    public Vector3 center;

    internal Vector3 Min => transform.position + center - size * 0.5f;
    internal Vector3 Max => transform.position + center + size * 0.5f;

    internal bool Overlaps (BoxCollider o)
    {
      for (int a = 0; a < 3; a++)
      {
        if (Min[a] >= o.Max[a] || o.Min[a] >= Max[a]) return false;
      }
      return true;
    }
  }

  public struct Ray
  {
    public Vector3 origin, direction;

    public Ray (Vector3 origin, Vector3 direction)
    {
      this.origin = origin;
      this.direction = direction;
    }
  }

  public struct RaycastHit
  {
    public Vector3 point;
    public Collider collider;
  }

  public static class Physics
  {
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

    private static BoxCollider[] Boxes () => Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled).ToArray();

    public static bool Raycast (Ray ray, out RaycastHit hit)
    {
      hit = new RaycastHit();
      float best = float.MaxValue;
      foreach (BoxCollider b in Boxes().Where(b => b.gameObject.layer != 2))
      {
        float near = 0, far = float.MaxValue;
        bool inside = true;
        for (int a = 0; a < 3; a++)
        {
          float o = ray.origin[a], d = ray.direction[a], t1 = (b.Min[a] - o) / d, t2 = (b.Max[a] - o) / d;
          inside &= o >= b.Min[a] && o <= b.Max[a];
          if (d == 0 && (o < b.Min[a] || o > b.Max[a])) far = -1;
          if (d != 0) near = Math.Max(near, Math.Min(t1, t2));
          if (d != 0) far = Math.Min(far, Math.Max(t1, t2));
        }
        if (inside || near > far || near >= best) continue;
        best = near;
        hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = b };
      }
      return hit.collider != null;
    }

    internal static void Step ()
    {
      BoxCollider[] boxes = Boxes();
      foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic))
      {
        if (body.useGravity) body.velocity += gravity * Time.deltaTime;
        body.transform.position += body.velocity * Time.deltaTime;
        BoxCollider me = body.GetComponent<BoxCollider>();
        // Bodies without gravity skip collisions here, and a contact only lifts the body onto the
        // other box's top, unlike Unity, which resolves contacts in all directions for every body.
        if (!body.useGravity || me == null || !me.enabled) continue;
        foreach (BoxCollider b in boxes)
        {
          if (b.gameObject == body.gameObject || b.isTrigger || !me.Overlaps(b)) continue;
          if (me.Min.y + me.Max.y <= b.Min.y + b.Max.y) continue;
          body.transform.position += new Vector3(0, b.Max.y - me.Min.y, 0);
          body.velocity = Vector3.zero;
        }
      }
      HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
      foreach (BoxCollider t in boxes.Where(b => b.isTrigger))
      {
        foreach (BoxCollider c in boxes.Where(c => c.gameObject != t.gameObject && t.Overlaps(c)))
        {
          now.Add((t, c));
          if (touching.Contains((t, c)) || !t.gameObject.activeInHierarchy || !c.gameObject.activeInHierarchy) continue;
          // Only the trigger's own behaviours are told, and no rigidbody is needed. Unity also
          // notifies the other object and requires a rigidbody on one side.
          foreach (MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>()) m.Send("OnTriggerEnter", c);
        }
      }
      touching = now;
    }
  }
}
