/*
 * Picks the interactable the player is looking at. An overlap sphere around interactCenter gathers
 * non-trigger colliders on collisionMask. Among those with an interactable that allows this
 * player, the one whose direction from the camera is closest to playerDirection wins, as long as
 * its angle is under interactionAngle. Each Run clears the previous result first.
 */
using Rewired;
using UnityEngine;

public class InteractionQuery : MonoBehaviour
{
    public Transform cameraTransform;
    public Transform interactCenter;

    public float interactDistance = 3;
    public LayerMask collisionMask = -1;
    public float interactionAngle = 25;

    /// <summary>
    /// Fixed buffer, so at most ten overlapping colliders are considered per query.
    /// </summary>
    Collider[] colliders = new Collider[10];

    Interactable currentInteractable;
    int numColliders;

    public Interactable CurrentInteractable => currentInteractable;

    public bool HasInteractable => currentInteractable != null;

    public void Run(Player player, Vector3 playerDirection)
    {
        currentInteractable = null;
        numColliders = Physics.OverlapSphereNonAlloc(interactCenter.position, interactDistance, colliders, collisionMask, QueryTriggerInteraction.Ignore);

        // Starting at the cone limit means that, with 25 degrees, an item at 30 degrees is never
        // chosen, and between items at 10 and 5 degrees the 5 wins.
        float closestAngle = interactionAngle;

        for (int i = 0; i < numColliders; i++)
        {
            if (colliders[i].TryGetComponent<IInteractable>(out var interactable) && interactable.IsInteractable(player))
            {
                var directionToInteractable = (interactable.GetPositon() - cameraTransform.position).normalized;
                var angle = Vector3.Angle(playerDirection, directionToInteractable);

                if(angle < closestAngle)
                {
                    closestAngle = angle;
                    currentInteractable = interactable as Interactable;
                }                    
            }
        }
    }
}
