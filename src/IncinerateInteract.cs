/*
 * Interaction point that lets a player carrying trash burn it at interactPoint. A sender that is
 * not a player, or a player with no trash, gets no effect.
 */
using UnityEngine;

public class IncinerateInteract : Interactable
{
    public GameObject interactPoint;
    public override bool IsValid(Player p)
    {
        return p.trashCount > 0;    //if the player has trash, to incinerate
    }
    public override void Interact(GameObject sender)
    {
        if(sender.TryGetComponent<Player>(out Player player))
        {
            if(IsValid(player))
                player.IncinerateTrash(interactPoint);
        }
    }

}
