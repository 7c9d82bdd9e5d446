/*
 * A character that, while idle and not paused, looks one unit ahead with a downward ray and then
 * hops one unit to the right. Update acts only in the Idle state, and the idle timer triggers
 * CastRayDown. A ray hit starts the Hop coroutine in the Moving state, and Hop sets the state back
 * to Idle when it finishes. If that ray hit a "platform" or "special" object, Hop keeps descending
 * after the arc until it lands, then either parents to the platform or destroys the character. The
 * pause flag comes from LevelPause.onPauseGame and only stops the idle timer, not a hop already
 * running.
 */
using UnityEngine;
using System.Collections;

public class CharacterMover : MonoBehaviour {

  public enum CharState
  {
    Idle,
    Moving,
    Falling,
    Death
  }
  public CharState state;
  private float idleTime;

  public float gravity;
  private bool falling;

  private Transform platform;

  private bool paused;

  public AnimationCurve smooth;

	private void OnEnable ()
  {
    LevelPause.onPauseGame += OnPauseGame;
    state = CharState.Idle;
    // A random start offsets characters so they don't hop in step. With 0.3, the first hop comes
    // after (1 - 0.3) / 2 = 0.35 seconds.
    idleTime = Random.Range(0.0f, 1.0f);
    // Needs an object tagged "platform" in the scene when enabled. Landing on a platform later
    // parents to this transform.
    platform = GameObject.FindWithTag("platform").transform;
  }

  private void OnDisable ()
  {
    LevelPause.onPauseGame -= OnPauseGame;
  }

  private void OnPauseGame (bool p)
  {
    paused = p;
  }

	private void Update ()
  {
    switch (state)
    {
      case CharState.Idle:

        if (!paused)
        {
          idleTime += Time.deltaTime * 2;

          if (idleTime >= 1)
          {
            idleTime = 0;
            CastRayDown();
          }
        }
      break;
    }
  }

  private void CastRayDown ()
  {
    // The ray starts one unit right and one unit up, above where the hop will end. If it hits
    // nothing, the state stays Idle and the check repeats on the next timer cycle.
    Ray r = new Ray(transform.position + new Vector3(1, 1, 0), Vector3.down);
    RaycastHit hit;
    if (Physics.Raycast(r, out hit))
    {
      if (hit.collider.gameObject.tag == "platform" || hit.collider.gameObject.tag == "special")
      {
        print("df");
        falling = true;
      }
      else
      {
        falling = false;
      }

      state = CharState.Moving;
      StartCoroutine(Hop());
    }
  }

  private IEnumerator Hop ()
  {
    // Read before the unparenting below, so a character riding a platform can cast from higher
    // during the hop.
    bool onPlatform = transform.parent != null;

    transform.parent = null;

    float count = 0;

    float force = 1;
    float forceAmount = 17;
    float startPos = transform.position.x;
    float yPos = transform.position.y;
    float yGoal = transform.position.y;

    while (count < 1)
    {
      // Four units per second, so the arc takes about a quarter second. The x position moves from
      // start to start + 1 across it.
      count += Time.deltaTime * 4;

      float xPos = Mathf.Lerp(startPos, startPos + 1, count);
      // The curve times 17 gives the vertical speed for this frame, which is added to yPos.
      force = smooth.Evaluate(count) * forceAmount;
      yPos += Time.deltaTime * force;

      transform.position = new Vector3(xPos, yPos, 0.0f);

      // In the second half of the arc, the character snaps onto any surface reaching within half a
      // unit of its centre, so it can't sink into what it is landing on.
      if (count > 0.5f && falling)
      {
        int castHeight = onPlatform ? 10 : 1;
        Ray r = new Ray(transform.position + new Vector3(0, castHeight, 0), Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(r, out hit))
        {
          if (hit.point.y >= transform.position.y - 0.5f)
          {
            transform.position = new Vector3(xPos, hit.point.y + 0.5f, 0.0f);
          }
        }
      }

      // The last iteration doesn't yield, so the landing code runs in the same frame the arc
      // completes.
      if (count < 1)
      {
        yield return null;
      }
    }

    if (!falling)
    {
      // Snaps x to a whole unit and y back to the starting height, which discards whatever net
      // rise the curve produced.
      transform.position = new Vector3(Mathf.Round(transform.position.x), yGoal, 0.0f);

      state = CharState.Idle;
    }
    else
    {
      bool connected = false;
      while (!connected)
      {
        Ray r = new Ray(transform.position + new Vector3(0, 0.5f, 0), Vector3.down);

        // Descends at 17 units per second. It keeps going until a ray from half a unit above finds
        // a surface within half a unit below.
        transform.position -= new Vector3(0, Time.deltaTime * forceAmount, 0);

        RaycastHit hit;
        if (Physics.Raycast(r, out hit))
        {
          if (hit.point.y >= transform.position.y - 0.5f)
          {
            connected = true;
            transform.position = new Vector3(transform.position.x, hit.point.y + 0.5f, 0.0f);

            if (hit.collider.gameObject.tag == "platform")
            {
              transform.parent = platform;
              // On a platform, the character is placed one unit above the platform's origin, not
              // at the hit point.
              transform.position = new Vector3(transform.position.x, platform.position.y + 1, 0);
            }

            if (hit.collider.gameObject.tag == "special")
            {
              Destroy(gameObject);
            }
          }
        }

        if (!connected) yield return null;
      }

      state = CharState.Idle;
    }
  }
}
