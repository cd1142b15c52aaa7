/*
 * Base for world interactables. Each one registers with InteractionManager on enable and
 * unregisters on disable, which creates and destroys its floating label. Position prefers the
 * anchor override over the object's own transform. By default, IsValid requires interactTime to
 * have run down to zero, and IsInteractable always allows interaction.
 */
using Rewired;
using UnityEngine;

public abstract class Interactable : MonoBehaviour, IInteractable
{
    [SerializeField] protected string interactText;
    [SerializeField] protected Transform anchorOverride;
    protected float interactTime;
    public virtual void OnDisable()
    {
        // Lets the object be disabled when no manager instance exists, skipping unregistration.
        if (InteractionManager.InstanceExists)
        {
            InteractionManager.Instance.RemoveInteractable(this);
        }
    }

    public abstract void Interact(GameObject sender);

    public Vector3 Position
    {
        get
        {
            if(anchorOverride != null)
            {
                return anchorOverride.position;
            }

            return transform.position;
        }
    }

   
    public string InteractText()
    {
        return interactText;
    }

    public virtual bool IsValid(Player p)
    {
        return interactTime <= 0;
    }

    public virtual void OnEnable()
    {
        InteractionManager.Instance.AddInteractable(this);
    }

    public Vector3 GetPositon()
    {
        return Position;
    }

    public virtual bool IsInteractable(Player p)
    {
        return true;
    }
}
