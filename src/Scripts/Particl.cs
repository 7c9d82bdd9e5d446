/*
 * A pooled particle that is coloured, launched, and returned to the pool after 1 to 3 seconds of
 * unpaused time. Pausing makes its Rigidbody kinematic after storing both velocities, and resuming
 * restores them. Deactivating the object is how ParticlSpawn finds it free to reuse.
 */
using UnityEngine;
using System.Collections;

public class Particl : MonoBehaviour {

  private bool paused;
  private Vector3 pausedVel;
  private Vector3 pausedAngularVel;

  private Rigidbody rB;

  private void OnEnable ()
  {
    rB = transform.GetComponent<Rigidbody>();

    LevelPause.onPauseGame += OnPauseGame;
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

  public void SetParticl (Vector3 dir, Color c)
  {
    GetComponent<Renderer>().material.color = c;
    rB.velocity = dir;

    StartCoroutine(Die());
  }

  private IEnumerator Die ()
  {
    // The random lifetime is measured by WaitFor, so time spent paused doesn't count.
    yield return StartCoroutine(WaitFor(Random.Range(1f, 3f)));
    gameObject.SetActive(false);
  }

  private IEnumerator WaitFor (float time)
  {
    float count = 0;

    while (count < time)
    {
      // Frames keep passing while paused, but they don't add to the count.
      if (!paused)
      {
        count += Time.deltaTime;
      }

      yield return null;
    }

  }
}
