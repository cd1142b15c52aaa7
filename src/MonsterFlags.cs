using UnityEngine;

/// <summary>
/// Flags the monster's animations set; facePlayer turns it toward the player while attacking.
/// </summary>
public class MonsterFlags : MonoBehaviour
{
    public bool facePlayer;
}
