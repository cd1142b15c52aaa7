/*
 * Monster patrol state. It walks the waypoints in order, wrapping to the first, and at each one
 * waits a random time from waitTimeMinMax. Every tick it also runs the smell check, which
 * TrackingState reuses. smellTimer rises while the player can be smelled and falls otherwise, and
 * reaching smellTime switches to attack. Start detaches the waypoints so they stay in place when
 * the monster moves.
 */
using Pathfinding;
using UnityEngine;

public class WanderState : State
{
    public Monster monster;
    public RichAI richAI;
    public Transform[] wayPoints;
    private Vector3 startingPosition;
    public Vector2 waitTimeMinMax;
    public float smellTime = 0.5f;

    private float currentWaitTime;
    private float targetWaitTime;

    private int currentWaypoint;

    Player player;

    float smellTimer = 0;
    private void Start()
    {
        startingPosition = transform.position;
        RollWait();
        foreach (var wayPoint in wayPoints)
        {
            wayPoint.SetParent(null);
        }
    }

    private void RollWait()
    {
        targetWaitTime = Random.Range(waitTimeMinMax.x, waitTimeMinMax.y);
    }

    public override void OnEnter()
    {
        // Resumes at the waypoint it last targeted, not the first one.
        richAI.destination = PickWaypoint();
        smellTimer = 0;
    }

    private Vector3 PickWaypoint()
    {
        return wayPoints[currentWaypoint].position;
    }

    
    public void DoSmellSuperState()
    {
        if(player != null)
        {
            var canSmell = player.CanSmellPlayer(monster.transform.position);
            // With smellTime 0.5, half a second of smell triggers attack, and a short gap
            // subtracts time rather than resetting to zero.
            smellTimer = Mathf.Clamp(smellTimer + (Time.deltaTime * (canSmell ? 1 : -1)), 0, smellTime);

            if (smellTimer >= smellTime)
            {
                monster.SetState(monster.attackState);
            }
        }
    }
    public override void Tick(Rewired.Player playerInput, float dt)
    {
        // Looked up lazily; until a player is found, the smell check does nothing.
        if (player == null) player = GameObject.FindFirstObjectByType<Player>();
        
        DoSmellSuperState();

        // Wait time builds up only while the monster has arrived and no path is still being
        // computed.
        if(richAI.reachedEndOfPath && !richAI.pathPending)
        {
            currentWaitTime += dt;

            if (currentWaitTime > targetWaitTime)
            {
                currentWaitTime = 0;
                RollWait();


                currentWaypoint++;
                if (currentWaypoint >= wayPoints.Length)
                {
                    currentWaypoint = 0;
                }

                richAI.destination = PickWaypoint();
                richAI.SearchPath();
            }
        }
    }


}
