using UnityEngine;

/// <summary>
/// One state of a state machine (the game's or a monster's); the owner calls these instead of
/// Update.
/// </summary>
public abstract class State : MonoBehaviour
{
    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void Tick(Rewired.Player playerInput, float dt)
    {
    }

    public virtual void LateTick(Rewired.Player playerInput, float dt)
    {
    }
}
