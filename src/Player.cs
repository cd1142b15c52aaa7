/*
 * Runs one player character. Tick reads Rewired input, which Init must supply first. It picks a
 * speed from the crouch, sprint and aim state, moves a CharacterController relative to the camera
 * with gravity, and sets the animator, the scent circle and the heartbeat and lavender audio.
 * PickupTrash and IncinerateTrash share trashCount with the backpack display. They also share the
 * turnToFace handle, so only one turn coroutine runs at a time. Once hp reaches zero, Tick does
 * nothing and a death screen appears after a second.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class Player : MonoBehaviour, ITickable
{
    [SerializeField] private Animator animator;
    [SerializeField] private CharacterController controller;
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private float animDampTime = 0.1f;
    [SerializeField] private InteractionQuery interactionQuery;
    [SerializeField] private PlayerFlags flags;
    
    [SerializeField] private ScentCircle scent;
    [SerializeField] private float maxAimTime = 0.2f;

    [SerializeField] private Backpack backpack;

    [SerializeField] private ParticleSystem lavenderParticles;

    [SerializeField] private GameObject deathScreen;
    [SerializeField] private Animator HUDanimator;
    [SerializeField] private AudioSource playerSource;
    [SerializeField] private AudioSource heartbeat;
    [SerializeField] private float heartbeatDistance = 10f;
    [SerializeField] private AudioSource lavenderShield;
    public Transform[] monsters;
    public GameObject paused;
    /// <summary>
    /// Each TakeDamage subtracts from this with no lower clamp, so large damage can push it below
    /// zero; IsDead treats any value at or below zero as dead.
    /// </summary>
    private int hp = 3;

    [SerializeField] private AudioClip damagedClip;
    [SerializeField] private AudioClip killedClip;
    [SerializeField] private AudioClip pickUpTrashClip;
    [SerializeField] private AudioClip collectedLavender;
    
    public int trashCount;
    private int totalCollectionCount;
    
    /// <summary>
    /// Set on the killing hit so later TakeDamage calls return early and the death sounds, triggers
    /// and coroutine run only once.
    /// </summary>
    private bool died;
    private Rewired.Player reInput;

    [Header("Movement")] [SerializeField] private float runSpeed = 5f;
    [SerializeField] private float crouchSpeed = 2f;
    [SerializeField] private float sprintSpeed = 7f;
    [SerializeField] private float gravity = 10f;
    [SerializeField] private float turnSpeed = 10f;

    private float ySpeed;

    public bool isCrouched;
    private bool isAiming;
    private bool isMoving;
    private bool isSprinting;
    public bool IsMoving => isMoving;
    public bool IsAiming => isAiming;
    public bool IsDead => hp <= 0;
    public InteractionQuery InteractionQuery => interactionQuery;
    public bool IsLavendered => scent.isLavendered;

    /// <summary>
    /// Grows while Aim is held, capped at maxAimTime, and drops to 0 on release; SetRotationYaw
    /// uses it as its blend factor.
    /// </summary>
    private float aimingTime;

    private Vector3 moveDirection;
    private Coroutine turnToFace;

    public void Init(Rewired.Player player)
    {
        reInput = player;
    }

    public void SetRotationYaw(float yaw)
    {
        // With aimingTime 0.1 and maxAimTime 0.2, t is 0.5, so the body turns halfway toward yaw
        // on this call; after 0.2s of aiming t is 1 and it snaps, and when not aiming t is 0 and
        // nothing turns.
        float t = Mathf.Clamp01(aimingTime / maxAimTime);
        transform.rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.Euler(0, yaw, 0), t);
    }

    public void RotateTowardMove(float dt)
    {
        if (moveDirection.magnitude > 0.1f)
        {
            // turnSpeed * dt is the Slerp fraction, so with 10 and 0.016 each call closes 16% of
            // the remaining angle, easing out rather than turning at a fixed rate.
            transform.rotation = Quaternion.Slerp(transform.rotation,
                Quaternion.LookRotation(moveDirection), turnSpeed * dt);
        }
    }

    public bool CanSmellPlayer(Vector3 worldPos)
    {
        // A vertical gap of more than one unit rules out smelling no matter how close the
        // positions are horizontally.
        if (Mathf.Abs(transform.position.y - worldPos.y) > 1)
        {
            return false;
        }
        if ((transform.position - worldPos).XZ().magnitude <= scent.TargetRadius)
        {
            return true;
        }

        return false;
    }

    public void TakeDamage(int damage)
    {
        if(died)
            return;
        // A killing hit plays only the killed clip, but both outcomes fire the HUD Damaged
        // trigger.
        hp -= damage;
        HUDanimator.SetTrigger("Damaged");

        if (hp > 0)
        {
            playerSource.PlayOneShot(damagedClip);
        }
        else
        {
            playerSource.PlayOneShot(killedClip);
        }
        // game over
        if (hp <= 0)
        {
            died = true;
            heartbeat.Stop();
            lavenderShield.Stop();
            animator.SetTrigger("Died");
            // Zeroing the locomotion parameters keeps them from holding their last values while
            // the Died state plays.
            animator.SetFloat("MoveMagnitude", 0f);
            animator.SetFloat("Forward", 0f);
            animator.SetFloat("Right", 0f);
            animator.SetBool("Crouched", false);
            animator.SetBool("Sprinting", false);
            StartCoroutine(ShowDeathScreen());
        }
    }

    IEnumerator ShowDeathScreen()
    {
        // WaitForSeconds uses scaled time, so a zero timeScale delays the screen.
        yield return new WaitForSeconds(1f);
        deathScreen.SetActive(true);
        GameCore.Instance.SetLockState(false);
    }

    public void IncinerateTrash(GameObject interactPoint)
    {
        animator.SetTrigger("Trash");

        GameObject incineratorObject = GameObject.FindGameObjectWithTag("Incinerator");

        // Without an Incinerator-tagged object carrying the component, nothing is burned, but the
        // carried trash is still cleared below.
        if (incineratorObject != null && incineratorObject.TryGetComponent(out Incinerator incinerator))
        {
            incinerator.BurnTrash(trashCount);
        }
        trashCount = 0;
        backpack.UpdateBins(trashCount); 
        
        // Stopping the running turn keeps two coroutines from writing the rotation at once.
        if(turnToFace != null)
        {
            StopCoroutine(turnToFace);
        }

        turnToFace = StartCoroutine(DoTurnToFace(interactPoint.transform.position));
    }

    public void PickupTrash(GameObject pickup)
    {
        animator.SetTrigger("Pickup");
        trashCount++;
        totalCollectionCount++;
        // The remaining count is computed from 6; after the third pickup it reads "3 left".
        NotifManager.Instance.ShowNotif($"{6 - totalCollectionCount} left");

        playerSource.PlayOneShot(pickUpTrashClip);
        backpack.UpdateBins(trashCount); 

        if (turnToFace != null)
        {
            StopCoroutine(turnToFace);
        }

        // The target comes from the current interactable, read before the pickup object is
        // destroyed.
        turnToFace = StartCoroutine(DoTurnToFace(interactionQuery.CurrentInteractable.transform.position));
        Destroy(pickup);
    }

    public void RunInteraction()
    {
        interactionQuery.Run(this, cameraTransform.forward);
    }

    public void Tick(float dt)
    {
        if (IsDead)
        {
            return;
        }
        
        // ClampMagnitude keeps diagonal input from being faster: stick (1,1) becomes about (0.707,
        // 0, 0.707).
        Vector2 move = new(reInput.GetAxis(Action.MoveX), reInput.GetAxis(Action.MoveY));
        var moveDir = Vector3.ClampMagnitude(new Vector3(move.x, 0, move.y), 1f);
        bool isRunning = reInput.GetButton(Action.Run);
        isAiming = reInput.GetButton(Action.Aim);
        isSprinting = reInput.GetButton(Action.Sprint);

        var emissionModule = lavenderParticles.emission;
        emissionModule.enabled = IsLavendered;

        if (reInput.GetButtonDown(Action.Crouch))
        {
            isCrouched = !isCrouched;
        }

        // The order gives sprint priority over crouch, and aim below then cancels sprint.
        if (isSprinting)
        {
            isCrouched = false;
        }

        // Aiming forces isRunning, so unless crouched the input is halved further down.
        if (isAiming)
        {
            aimingTime = Mathf.Clamp(aimingTime + dt, 0, maxAimTime);
            isSprinting = false;
            isRunning = true;
        }
        else
        {
            aimingTime = 0;
        }

        // While sprinting, any tilt past 0.1 becomes full length, so partial stick still moves at
        // full sprint speed.
        if (isSprinting && move.magnitude > 0.1f)
        {
            moveDir.Normalize();
        }

        // With full stick at runSpeed 5, halving gives 2.5 units per second; crouch and sprint
        // keep the full input.
        if (isRunning)
        {
            if (!isCrouched && !isSprinting)
            {
                moveDir *= 0.5f;
            }
        }

        // The interaction check comes before movePaused zeroes the input, but it is itself skipped
        // while paused.
        if (interactionQuery.HasInteractable && reInput.GetButtonDown(Action.Interact))
        {
            if (!flags.movePaused)
                interactionQuery.CurrentInteractable.Interact(gameObject);
        }
        
        // Zeroing here also makes isMoving, the animator and the scent see a still player.
        if(flags.movePaused)
            moveDir = Vector3.zero;

        isMoving = moveDir.magnitude > 0.1f;
        
        // Cross(right, up) is the camera forward flattened onto the ground, so camera pitch does
        // not tilt or slow movement.
        moveDirection = cameraTransform.right * moveDir.x +
                        Vector3.Cross(cameraTransform.right, Vector3.up) * moveDir.z;
        
        // Resetting before subtracting gravity gives a grounded controller a small downward push
        // each frame, so it stays grounded.
        if (controller.isGrounded)
        {
            ySpeed = 0;
        }

        ySpeed -= gravity * Time.deltaTime;

        // Crouch wins over sprint, and sprint wins over run speed.
        float modeSpeed = isCrouched ? crouchSpeed : (isSprinting ? sprintSpeed : runSpeed);

        var vec = moveDirection * modeSpeed
                  + Vector3.up * ySpeed;
        controller.Move(vec * Time.deltaTime);

        // Expressing the world move in local space gives Forward and Right for strafing blends.
        Vector3 relative = transform.InverseTransformDirection(moveDirection);

        animator.SetFloat("MoveMagnitude", moveDir.magnitude, animDampTime, Time.deltaTime);
        animator.SetFloat("Forward", relative.z, animDampTime, Time.deltaTime);
        animator.SetFloat("Right", relative.x, animDampTime, Time.deltaTime);
        animator.SetBool("Crouched", isCrouched);
        animator.SetBool("Sprinting", isSprinting);

        // The 0.1 floor means a standing player still scales the scent by a tenth.
        float moveMag = Mathf.Max(0.1f, moveDir.magnitude);
        
        // Full stick gives 5 sprinting, 0.35 crouched and 1 otherwise; standing still gives 0.1.
        scent.multiplier = (isSprinting ? 5 : (isCrouched ? 0.35f : 1)) * moveMag;
        scent.sizeMultiplier = (isCrouched ? scent.crouchedModifier : 1);

        float closestDist = heartbeatDistance;
        bool anyClose = false;
        // The loop stops at the first monster nearer than heartbeatDistance and no more than two
        // units higher or lower.
        foreach (Transform monster in monsters)
        {
            float monsterDist = (monster.position - transform.position).magnitude;
            float monsterHeight = Mathf.Abs((monster.position - transform.position).y);
            
            if (monsterDist < closestDist && monsterHeight <= 2)
            {
                anyClose = true;
                break;
            }
        }

        if (anyClose)
        {
            // Checking isPlaying keeps the clip from restarting every frame.
            if(!heartbeat.isPlaying)
                heartbeat.Play();
        }
        else
        {
            heartbeat.Stop();
        }

        if (IsLavendered)
        {
            if (!lavenderShield.isPlaying)
                lavenderShield.Play();
        }
        else
        {
            lavenderShield.Stop();
        }
    }

    
    private IEnumerator DoTurnToFace(Vector3 pickupPos)
    {
        // Flattening the direction keeps the character upright when the target is above or below.
        Vector3 target = (pickupPos - transform.position).XZ();
        
        float duration = 0.2f;
        float time = 0;
        Quaternion startRot = transform.rotation;
        Quaternion targetRot = Quaternion.LookRotation(target);

        while (time < duration)
        {
            time += Time.deltaTime;
            transform.rotation = Quaternion.Slerp(startRot, targetRot, time / duration);
            yield return null;
        }
        // Assigning the target after the loop removes any overshoot left by the last frame step.
        transform.rotation = targetRot;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only a ready bush is used; it resets the scent and destroys every ScentOrb in the scene.
        if(other.tag == "Lavender" && other.TryGetComponent(out LavenderBush bush))
        {
            if (bush.IsReady)
            {
                bush.Used();
                playerSource.PlayOneShot(collectedLavender);
            
                scent.ResetValue();
            
                var objectsToRemove = FindObjectsByType<ScentOrb>(FindObjectsSortMode.None);

                foreach (ScentOrb o in objectsToRemove)
                {
                    Destroy(o.gameObject);
                }
            }
        }
    }
}
