/*
 * Third-person camera rig that turns look input into pitch and yaw and places a boom whose child
 * camera sits currentArmDistance behind the pivot. Init must run first, since it caches the
 * Rewired player and detaches the rig from its parent. Tick updates the angles, the crouch and aim
 * blend timers and the eased arm length. LateTick then applies the pose after the target has
 * moved. GetFOV exposes the aim blend for callers that pass it on to SetFOV.
 */
using Rewired;
using Unity.Cinemachine;
using UnityEngine;

public class CameraArm : MonoBehaviour, ITickable
{
    [SerializeField] private float mouseSensitivity = 2;
    [SerializeField] private float lookSensitivity = 300;
    [SerializeField] private AnimationCurve distanceCurve;
    [SerializeField] private float maxArmDistance = 3;
    [SerializeField] private float crouchMultiplier = 0.5f;
    [SerializeField] private float aimMultiplier = 0.5f;
    [SerializeField] private float normalFOV = 60;
    [SerializeField] private float aimFOV = 50;
    [SerializeField] private float cameraZoomSpeed = 20;
    [SerializeField] private float wallHitReturnTime = 0.2f;
    private float maxCrouchTime = 0.2f;
    private float maxAimTime = 0.075f;

    [SerializeField] private CinemachineCamera cineCamera;

    [SerializeField] private Vector2 minMaxAngle;
    public Transform target;
    [SerializeField] private Vector2 targetStandOffset;
    [SerializeField] private Vector2 targetCrouchOffset;
    [SerializeField] private Transform cameraTransform;

    private Vector2 angles;
    private Rewired.Player reInput;
    private float targetArmDistance;
    private float currentArmDistance;

    private bool isCrouched;
    private bool isAiming;

    private float crouchTime;
    private float aimTime;
    public void SetCrouched(bool isCrouched)
    {
        this.isCrouched = isCrouched;
    }

    public void SetAiming(bool isAiming)
    {
        this.isAiming = isAiming;
    }

    public float Yaw => angles.y;

    /// <summary>
    /// Maps pitch to 0..1 across minMaxAngle, and that value indexes distanceCurve. For example, a
    /// range of (-30, 60) and a pitch of 15 gives 0.5.
    /// </summary>
    private float NormalizedAngle => Mathf.InverseLerp(minMaxAngle.x, minMaxAngle.y, angles.x);    

    public void Init(Rewired.Player player)
    {
        // Once unparented, the rig follows the target only through the positions set here and in
        // LateTick, not through inherited transforms.
        transform.SetParent(null);
        reInput = player;
        angles.y = transform.eulerAngles.y;
        targetArmDistance = maxArmDistance * GetDistanceMultipler();
        currentArmDistance = targetArmDistance;
        transform.position = target.TransformPoint(new Vector3(0, targetStandOffset.y, 0)) + (Quaternion.Euler(0, angles.y, 0) * Vector3.right * targetStandOffset.x);
        cameraTransform.localPosition = new Vector3(0, 0, -currentArmDistance);
    }

    private float GetDistanceMultipler()
    {
        return distanceCurve.Evaluate(NormalizedAngle);
    }

    public void SetFOV(float fov)
    {
        cineCamera.Lens.FieldOfView = fov;
    }
    public void Tick(float dt)
    {
        if (target == null)
            return;

        // The timers ramp up while the flag is set and down otherwise, clamped to their maximum.
        // With maxCrouchTime 0.2, a full crouch blend takes 0.2 seconds.
        crouchTime = Mathf.Clamp(crouchTime + (dt * (isCrouched ? 1 : -1)), 0, maxCrouchTime);
        aimTime = Mathf.Clamp(aimTime  + (dt * (isAiming ? 1 : -1)), 0, maxAimTime);

        Vector2 playerLook = new Vector2(reInput.GetAxis((int)PlayerActions.LookX), reInput.GetAxis((int)PlayerActions.LookY)) * lookSensitivity * dt;
        // Mouse axes are not multiplied by dt, while the stick axes above are.
        Vector2 mouseLook = new Vector2(reInput.GetAxisRaw((int)PlayerActions.MouseLookX), reInput.GetAxisRaw((int)PlayerActions.MouseLookY)) * mouseSensitivity;

        // Pitch is clamped to minMaxAngle, while yaw wraps, so 350 plus 20 becomes 10.
        angles.x = Mathf.Clamp(angles.x - playerLook.y - mouseLook.y, minMaxAngle.x, minMaxAngle.y);
        angles.y = Mathf.Repeat(angles.y + playerLook.x + mouseLook.x, 360);

        float distMult = isCrouched ? crouchMultiplier : 1f;
        if(isAiming)
        {
            distMult *= aimMultiplier;
        }
        // For example, maxArmDistance 3 with a curve value of 1, crouched and aiming with both
        // multipliers at 0.5, gives 0.75.
        targetArmDistance = maxArmDistance * GetDistanceMultipler() * distMult;
               
        // Moves at most cameraZoomSpeed units per second toward the target, so length changes ease
        // in instead of snapping.
        currentArmDistance = Mathf.MoveTowards(currentArmDistance, targetArmDistance, cameraZoomSpeed * dt);
    }

    public float GetFOV()
    {
        // aimTime/maxAimTime runs from 0 to 1, which blends 60 to 50 degrees with the defaults.
        return Mathf.Lerp(normalFOV, aimFOV, aimTime/maxAimTime);
    }

    public void LateTick(float dt)
    {
        // Shoulder and height offsets blend from standing to crouching by the crouch timer's
        // fraction.
        var offset = Vector3.Lerp(targetStandOffset, targetCrouchOffset, crouchTime / maxCrouchTime);

        // The pivot sits offset.y above the target in its local space, then shifts sideways by
        // offset.x along the yaw's right axis.
        transform.position = target.TransformPoint(new Vector3(0, offset.y, 0)) + (Quaternion.Euler(0, angles.y, 0) * Vector3.right * offset.x);
        transform.rotation = Quaternion.Euler(angles.x, angles.y, 0);
        cameraTransform.localPosition = new Vector3(0, 0, -currentArmDistance);
    }
}
