/*
 * Deactivates each "char"-tagged collider that enters the trigger, after spawning its particles.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour {

  /// <summary>
  /// Selects which of the two SpawnParticles flags is set.
  /// </summary>
  public bool water;

  private void OnTriggerEnter (Collider col)
  {
    if (col.tag == "char")
    {
      // Spawn Confetti / particles
      col.GetComponent<CharAnim>().SpawnParticles(water, !water);

      // Remove Char
      col.gameObject.SetActive(false);
    }
  }
}
