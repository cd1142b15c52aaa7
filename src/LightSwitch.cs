/*
 * Interacting flips the assigned light between enabled and disabled, whoever the sender is.
 */
using UnityEngine;

public class LightSwitch : Interactable
{
    [SerializeField] new Light light;
    public override void Interact(GameObject sender)
    {
        light.enabled = !light.enabled;
    }
}
