/*
 * Trigger that deals one damage, once per entry, to any collider tagged Player that carries a
 * Player component.
 */
using UnityEngine;

public class Hitbox : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (other.TryGetComponent<Player>(out Player player))
            {
                player.TakeDamage(1);
            }
        }
    }
}
