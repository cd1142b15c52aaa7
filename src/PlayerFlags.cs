using UnityEngine;

/// <summary>
/// Flags the player's animations set; movePaused holds the player still.
/// </summary>
public class PlayerFlags : MonoBehaviour
{
    public bool movePaused;
}
