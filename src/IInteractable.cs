using UnityEngine;

/// <summary>
/// What the interaction query looks for on the colliders around the player.
/// </summary>
public interface IInteractable
{
    bool IsInteractable(Player p);
    Vector3 GetPositon();
}
