using Pathfinding;
using UnityEngine;

/// <summary>
/// Owns the monster's states and ticks the current one; starts wandering, and tracks a scent
/// trail it walks into while wandering.
/// </summary>
public class Monster : MonoBehaviour
{
    public RichAI richAI;
    public MonsterFlags flags;
    public WanderState wanderState;
    public AttackState attackState;
    public TrackingState trackingState;

    private State currentState;

    public State CurrentState => currentState;

    private void Start()
    {
        SetState(wanderState);
    }

    private void Update()
    {
        if (currentState != null)
        {
            currentState.Tick(null, Time.deltaTime);
        }
    }

    public void SetState(State state)
    {
        // Re-entering the current state does nothing, as in GameCore.
        if (currentState != state)
        {
            if (currentState != null)
            {
                currentState.OnExit();
            }
            currentState = state;
            currentState.OnEnter();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (currentState == wanderState && other.TryGetComponent(out ScentOrb orb))
        {
            trackingState.currentOrb = orb;
            SetState(trackingState);
        }
    }
}
