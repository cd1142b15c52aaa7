/*
 * Monster state that follows a chain of scent orbs, pathing to the current orb and moving to its
 * successor on arrival. It falls back to wander when no orb is set. It also keeps running the
 * wander state's smell check, which can switch it to attack.
 */
using Pathfinding;
using UnityEngine;

public class TrackingState : State
{
    public Monster monster;
    public RichAI richAI;
    public Animator animator;
    public AudioSource sniffSource;

    [HideInInspector] public ScentOrb currentOrb;

    public override void OnEnter()
    {
        animator.SetTrigger("Sniff");
        sniffSource.Play();
    }

    public override void Tick(Rewired.Player playerInput, float dt)
    {
        if(currentOrb == null)
        {
            monster.SetState(monster.wanderState);
            return;
        }

        monster.wanderState.DoSmellSuperState();
        richAI.destination = currentOrb.transform.position;
      

        // Checking pathPending stops a freshly requested path from counting as arrival. At the
        // last orb, the destination simply stays there.
        if(richAI.reachedEndOfPath && !richAI.pathPending && currentOrb.next != null)
        {
            currentOrb = currentOrb.next;
            richAI.destination = currentOrb.transform.position;
            richAI.SearchPath();
        }
    }

}
