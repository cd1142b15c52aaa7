using UnityEngine;

/// <summary>
/// Normal play: moves the player and camera, runs the interaction query and places the labels;
/// Escape pauses.
/// </summary>
public class GameplayState : State
{
    private Player player;
    private CameraArm cameraArm;

    public void Init(Player player, CameraArm cameraArm)
    {
        this.player = player;
        this.cameraArm = cameraArm;
    }

    public override void OnEnter()
    {
        GameCore.Instance.SetLockState(true);
    }

    public override void Tick(Rewired.Player playerInput, float dt)
    {
        if (playerInput.GetButtonDown(Action.Escape))
        {
            GameCore.Instance.SetState(GameCore.Instance.pauseState);
            return;
        }

        player.RunInteraction();
        player.Tick(dt);
        cameraArm.SetCrouched(player.isCrouched);
        cameraArm.SetAiming(player.IsAiming);
        cameraArm.Tick(dt);
        cameraArm.SetFOV(cameraArm.GetFOV());
    }

    public override void LateTick(Rewired.Player playerInput, float dt)
    {
        // While aiming the player faces where the camera looks; otherwise where it moves.
        if (player.IsAiming)
        {
            player.SetRotationYaw(cameraArm.Yaw);
        }
        else
        {
            player.RotateTowardMove(dt);
        }

        cameraArm.LateTick(dt);
        InteractionManager.Instance.PositionInteractables(player, player.InteractionQuery.CurrentInteractable);
    }
}
