/*
 * A Rigidbody whose vertical speed follows the smoothed microphone level. Update reads the level
 * minus 0.5, and FixedUpdate sets velocity to that times 40. Both clamp y between endPoints[1],
 * the bottom, and endPoints[0], the top, and zero the velocity there. Pausing records position and
 * velocities and disables the BoxCollider. On resume, LevelPause calls StartLerp, then Lerp each
 * frame, then EndLerp, which restores physics and the collider.
 */
using UnityEngine;

public class MoveUpDown : MonoBehaviour {

  private float timey;
  public float[] endPoints;

  private float yPos;
  private float lerp;
  private Rigidbody rB;
  private float gravity;

  public CreepoFace cF;


  private bool paused;
  private Vector3 pausedVel;
  private Vector3 pausedAngularVel;

  private Vector3 pausedPos;
  private bool micReact = true;

  private Vector3 lerpFrom;

	private void OnEnable ()
  {
    rB = GetComponent<Rigidbody>();
    LevelPause.onPauseGame += OnPauseGame;
    gravity = Physics.gravity.y;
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
      pausedPos = transform.position;
      pausedVel = rB.velocity;
      pausedAngularVel = rB.angularVelocity;

      transform.GetComponent<BoxCollider>().enabled = false;
    }
  }

  private void Update ()
  {
    // Centres the input so 0.5 means no movement. For example, 0.75 gives 0.25, which FixedUpdate
    // turns into an upward speed of 10.
    lerp = MicController.instance.InputSmoothed - 0.5f;

    yPos = Mathf.Lerp(endPoints[1], endPoints[0], lerp);

    if (transform.position.y < endPoints[1])
    {
      transform.position = new Vector3(transform.position.x, endPoints[1], 0.0f);
      rB.velocity = Vector3.zero;
    }

    if (transform.position.y > endPoints[0])
    {
      transform.position = new Vector3(transform.position.x, endPoints[0], 0.0f);
      rB.velocity = Vector3.zero;
    }

    // The face is set from whether the body is currently moving down.
    cF.SetFace(rB.velocity.y < 0);
  }

  private void FixedUpdate ()
  {
    // While kinematic, during the resume animation, the mic input is ignored so the interpolation
    // controls the position.
    if (!rB.isKinematic)
      rB.velocity = new Vector3(0, lerp * 40, 0);


    if (transform.position.y < endPoints[1])
    {
      transform.position = new Vector3(transform.position.x, endPoints[1], 0.0f);
      rB.velocity = Vector3.zero;
    }

    if (transform.position.y > endPoints[0])
    {
      transform.position = new Vector3(transform.position.x, endPoints[0], 0.0f);
      rB.velocity = Vector3.zero;
    }
  }

  public void StartLerp ()
  {
    micReact = false;

    rB.isKinematic = true;

    // Lerp interpolates from this position back to the position stored when the pause began, so
    // StartLerp must run first.
    lerpFrom = transform.position;
  }

  public void Lerp (float l)
  {
    transform.position = Vector3.Lerp(lerpFrom, pausedPos, l);
  }

  public void EndLerp ()
  {
    micReact = true;

    rB.isKinematic = false;
    transform.GetComponent<BoxCollider>().enabled = true;
    // Gives back the velocities recorded when the pause began.
    rB.velocity = pausedVel;
    rB.angularVelocity = pausedAngularVel;
  }
}
