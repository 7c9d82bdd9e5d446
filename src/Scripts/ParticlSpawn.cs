/*
 * Keeps a pool of particle objects and bursts 20 of them at a position. On enable it copies three
 * colours from the Spawner tagged "spawner" and creates 100 inactive children. SpawnHere reuses
 * inactive particles and creates new ones when the pool has none free, so the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlSpawn : MonoBehaviour {

  public GameObject p;
  private List<GameObject> particles;

  public Color[] pC;

  private void OnEnable ()
  {
    Spawner s = GameObject.FindWithTag("spawner").GetComponent<Spawner>();
    // pC must have at least three entries, and the color argument of SpawnHere must be 0, 1 or 2.
    pC[0] = s.charColors[0];
    pC[1] = s.charColors[1];
    pC[2] = s.charColors[2];

    particles = new List<GameObject>();

    for (int i = 0; i < 100; i++)
    {
      GameObject _p = Instantiate(p, transform.position, Quaternion.identity);
      _p.transform.parent = transform;
      _p.SetActive(false);
      particles.Add(_p);
    }
  }


  public void SpawnHere (int color, Vector3 pos)
  {
    for (int j = 0; j < 20; j++)
    {
      bool foundParticl = false;
      for (int i = 0; i < particles.Count; i++)
      {
        if (particles[i].activeInHierarchy == false)
        {
          particles[i].SetActive(true);

          // Each particle starts at a random point in the unit cube above pos, on the positive
          // side on each axis.
          particles[i].transform.position = pos + new Vector3(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));

          // Sideways speed is up to 5 in x and z, and upward speed is 1 to 4.
          particles[i].GetComponent<Particl>().SetParticl(new Vector3(Random.Range(-5f, 5f), Random.Range(1f, 4f), Random.Range(-5f, 5f)), pC[color]);

          // Setting i past the end stops the search after the first free particle.
          i = particles.Count;
          foundParticl = true;
        }
      }
      if (!foundParticl)
      {
        GameObject _p = Instantiate(p, transform.position, Quaternion.identity);
        _p.transform.parent = transform;

        _p.transform.position = pos + new Vector3(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
        _p.GetComponent<Particl>().SetParticl(new Vector3(Random.Range(-5f, 5f), Random.Range(1f, 4f), Random.Range(-5f, 5f)), pC[color]);

        // The new particle joins the pool, so it can be reused after it deactivates.
        particles.Add(_p);
      }
    }
  }
}
