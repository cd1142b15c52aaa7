using UnityEngine;

/// <summary>
/// One point of the player's scent trail; next is the newer orb, toward the player.
/// </summary>
public class ScentOrb : MonoBehaviour
{
    public ScentOrb next;
}
