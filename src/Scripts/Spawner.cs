/*
 * Spawns pooled characters at random entry points at a rate that speeds up over time. On enable it
 * creates 20 inactive characters and starts two coroutines. SpawnStuff waits 4 unpaused seconds,
 * sets started, then loops forever: it activates a free character, or creates one, at a random
 * entry, gives it one of three colours and the ParticlSpawn, and waits. Rate waits for started,
 * then lowers spawnRate by rateShrink per second, down to a floor of 2. Space sets started early,
 * which begins the rate shrink but doesn't shorten the initial wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spawner : MonoBehaviour {

  public GameObject character;
  private List<GameObject> chars;
  public Transform[] entries;

  public float spawnRate;
  public float rateShrink;

  public Color[] charColors;

  public ParticlSpawn pS;

  private bool started;

  private bool paused;

  private void OnEnable ()
  {
    LevelPause.onPauseGame += OnPauseGame;
    chars = new List<GameObject>();

    for (int i = 0; i < 20; i++)
    {
      GameObject c = Instantiate(character, transform.position, Quaternion.identity);
      c.transform.parent = transform;
      c.SetActive(false);
      chars.Add(c);
    }

    StartCoroutine(Rate());
    StartCoroutine(SpawnStuff());
  }

  private void OnDisable ()
  {
    LevelPause.onPauseGame -= OnPauseGame;
  }

  private void OnPauseGame (bool p)
  {
    paused = p;
  }

  private IEnumerator Rate ()
  {
    while (!started) yield return null;

    while (true)
    {
      // Rate doesn't check the pause flag, so spawnRate keeps shrinking while paused. For example,
      // from 5 with rateShrink 0.1, it reaches the floor of 2 after 30 seconds.
      spawnRate -= Time.deltaTime * rateShrink;

      if (spawnRate < 2)
        spawnRate = 2;

      yield return null;
    }
  }

  private IEnumerator SpawnStuff ()
  {
    yield return StartCoroutine(WaitFor(4));

    started = true;

    while (true)
    {
      Vector3 spawnPos = entries[Random.Range(0, entries.Length)].position;

      bool gotChar = false;
      for (int i = 0; i < chars.Count; i++)
      {
        if (chars[i].activeInHierarchy == false)
        {
          chars[i].SetActive(true);
          chars[i].transform.position = spawnPos;
          // The colour index is 0, 1 or 2, so charColors needs at least three entries.
          int colNr = Random.Range(0, 3);
          chars[i].GetComponent<CharAnim>().SetColor(charColors[colNr], colNr, pS);

          i = chars.Count;
          gotChar = true;
        }
      }

      if (!gotChar)
      {
        GameObject c = Instantiate(character, transform.position, Quaternion.identity);
        c.transform.parent = transform;

        c.transform.position = spawnPos;
        int colNr = Random.Range(0, 3);
        c.GetComponent<CharAnim>().SetColor(charColors[colNr], colNr, pS);
        chars.Add(c);
      }

      // Waits between spawnRate and half a second more, counting only unpaused time.
      yield return StartCoroutine(WaitFor(Random.Range(spawnRate, spawnRate + 0.5f)));
    }
  }

  private void Update ()
  {
    if (Input.GetKeyDown("space")) started = true;
  }

  private IEnumerator WaitFor (float time)
  {
    float count = 0;

    while (count < time)
    {
      if (!paused)
      {
        count += Time.deltaTime;
      }

      yield return null;
    }
  }
}
