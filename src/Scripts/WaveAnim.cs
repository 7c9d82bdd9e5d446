/*
 * Moves an object repeatedly across dist along x from its start, while bobbing it 0.4 up and down
 * on a sine wave. count runs from 0 to 1 at speed per second and wraps by subtracting 1, which
 * keeps the overshoot: 1.02 becomes 0.02. The starting count sets both the x position and the bob
 * phase, so objects with different starting values move out of step. Pausing stops both timers,
 * but the position is still written every frame.
 */
using UnityEngine;

public class WaveAnim : MonoBehaviour {
  public float count;
  private float timey;
  private float phase;

  public float dist;
  public float speed;
  private float startPos;
  private float startPosy;

  private bool paused;

  private void OnEnable ()
  {
    LevelPause.onPauseGame += OnPauseGame;
  }

  private void OnDisable ()
  {
    LevelPause.onPauseGame -= OnPauseGame;
  }

  private void OnPauseGame (bool p)
  {
    paused = p;
  }

  private void Start()
  {
    startPos = transform.position.x;
    startPosy = transform.position.y;

    // The phase is taken from count before any updates, so it stays fixed for the object's life.
    phase = count * 10;
  }

  private void Update()
  {
    if (!paused)
      count += Time.deltaTime * speed;
    
    if (count > 1)
      count--;

    float xPos = Mathf.Lerp(startPos, startPos + dist, count);

    if (!paused)
      timey += Time.deltaTime;

    float yPos = startPosy + Mathf.Sin(timey * 2 + phase) * 0.4f;

    transform.position = new Vector3(xPos, yPos, transform.position.z);
  }
}
