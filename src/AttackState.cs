/*
 * Monster state that chases the player. While no player is cached it looks one up, and it falls
 * back to wander if none exists. Each tick it points the pathfinder at the player and turns toward
 * them when the monster's facePlayer flag is set. It fires the attack animation when the player is
 * in range and the cooldown has run out. It returns to wander as soon as the player is lavendered,
 * and OnEnter plays the alert trigger and sound and resets the cooldown.
 */
using Pathfinding;
using UnityEngine;

public class AttackState : State
{
    public Monster monster;
    public float attackTime = 3;
    public float attackRange = 1.5f;
    public Animator animator;
    private Player player;
    public AudioSource attackSource;

    private float currentAttackTime;
   
    public override void Tick(Rewired.Player playerInput, float dt)
    {
        if(player == null)
        {
            player = GameObject.FindFirstObjectByType<Player>();
            if(player == null)
            {
                monster.SetState(monster.wanderState);
            }
        }

        // SetState above does not leave Tick, so this guard keeps the next line from dereferencing
        // a missing player.
        if (player == null)
            return;

        monster.richAI.destination = player.transform.position;

        if (player.IsLavendered)
        {
            monster.SetState(monster.wanderState);
            return;
        }

        if (monster.flags.facePlayer)
        {
            Quaternion targetRotation = Quaternion.LookRotation((player.transform.position - monster.transform.position).XZ());
            monster.transform.rotation = Quaternion.RotateTowards(monster.transform.rotation, targetRotation, monster.richAI.rotationSpeed * dt);
        }

        // Uses Time.deltaTime rather than dt. With attackTime 3, at most one Attack trigger fires
        // every three seconds while in range.
        currentAttackTime += Time.deltaTime;
        if((player.transform.position - monster.transform.position).XZ().magnitude <= attackRange && currentAttackTime >= attackTime)
        {
            currentAttackTime = 0;
            animator.SetTrigger("Attack");
        }


    }



    public override void OnEnter()
    {
        animator.SetTrigger("Alert");
        currentAttackTime = 0;
        attackSource.Play();
    }
}
