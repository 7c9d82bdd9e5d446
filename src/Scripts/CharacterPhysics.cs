/*
 * A Rigidbody character that jumps by adding velocity instead of moving its transform. In Idle, a
 * timer grows by 1.5 per second; at 1 or more, and once vertical speed is under 4, it adds (6.1,
 * 8, 0) and switches to Moving. Moving returns to Idle once vertical speed falls below 2. Pausing
 * stores both velocities and makes the body kinematic; resuming restores them.
 */
using UnityEngine;

public class CharacterPhysics : MonoBehaviour {

  public enum CharState
  {
    Idle,
    Moving,
    Falling,
    Death
  }
  public CharState state;
  private float idleTime;

  private Rigidbody rB;

  private bool paused;

  private Vector3 pausedVel;
  private Vector3 pausedAngularVel;

  private void OnEnable ()
  {
    LevelPause.onPauseGame += OnPauseGame;
    idleTime = Random.Range(0.0f, 1.0f);
    rB = GetComponent<Rigidbody>();
  }

  private void OnDisable ()
  {
    LevelPause.onPauseGame -= OnPauseGame;
  }

  private void OnPauseGame (bool p)
  {
    paused = p;

    if (paused)
    {
      pausedVel = rB.velocity;
      pausedAngularVel = rB.angularVelocity;
      rB.isKinematic = true;
    }
    else
    {
      rB.isKinematic = false;
      rB.velocity = pausedVel;
      rB.angularVelocity = pausedAngularVel;
    }
  }

	private void Update ()
  {
    switch (state)
    {
      case CharState.Idle:

        if (!paused)
        {
          idleTime += Time.deltaTime * 1.5f;

          if (idleTime >= 1)
          {
            // The timer isn't reset while the character is still moving fast vertically, so the
            // jump fires as soon as vertical speed drops under 4.
            if (Mathf.Abs(rB.velocity.y) < 4.0f)
            {
              idleTime = 0;

              rB.velocity += new Vector3(6.1f, 8, 0);

              state = CharState.Moving;
            }
          }
        }
      break;

      case CharState.Moving:

        if (Mathf.Abs(rB.velocity.y) < 2.0f) state = CharState.Idle;

      break;
    }
  }
}
