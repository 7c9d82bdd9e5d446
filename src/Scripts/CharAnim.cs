/*
 * Stores a character's colour index and the ParticlSpawn passed to SetColor, which must run before
 * SpawnParticles. SpawnParticles spawns at the character: index 3 for water, 0 to 2 for confetti,
 * otherwise its own colour.
 */
using UnityEngine;

public class CharAnim : MonoBehaviour {

  public int myColor;

  private ParticlSpawn pS;

  public void SetColor (Color c, int colNr, ParticlSpawn pS)
  {
    GetComponent<Renderer>().material.color = c;
    myColor = colNr;
    this.pS = pS;
  }

  public void SpawnParticles (bool water, bool confetti)
  {
    if (water)
    {
      pS.SpawnHere(3, transform.position);
    }
    else if (confetti)
    {
      for (int i = 0; i < 3; i++) pS.SpawnHere(i, transform.position);
    }
    else
    {
      pS.SpawnHere(myColor, transform.position);
    }
  }
}
