/*
 * Tints its renderer and text from the spawner's palette. It then counts entering "char" objects
 * of the matching color and shows the tally, while mismatched ones vanish with particles.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeTrigger : MonoBehaviour {

  public int myColor;

  public Renderer r;
  public Text t;
  private int nr;


  private void OnEnable ()
  {
    // Needs a GameObject tagged "spawner" with a Spawner component whenever this is enabled.
    Color c = GameObject.FindWithTag("spawner").GetComponent<Spawner>().charColors[myColor];
    r.material.SetColor("_Color", c);

    t.text = string.Empty;
    t.material.SetColor("_Color", c);
  }

  private void OnTriggerEnter (Collider col)
  {
    if (col.tag == "char")
    {
      // Remove Char
      col.gameObject.SetActive(false);

      if (col.gameObject.GetComponent<CharAnim>().myColor == myColor)
      {
        nr++;
        t.text = string.Empty + nr;
      }
      else
      {
        col.GetComponent<CharAnim>().SpawnParticles(false, false);
      }
    }
  }
}
