/*
 * Entering and leaving are paired: OnExit reverses each of OnEnter's three changes, so play
 * resumes with the panel hidden, a time scale of 1 and the lock set again.
 */
using UnityEngine;

/// <summary>
/// Shows the pause panel and stops time; Escape returns to play.
/// </summary>
public class PauseState : State
{
    public override void OnEnter()
    {
        GameCore.Instance.Player.paused.SetActive(true);
        // A scale of 0 stops time-scaled movement, while Tick still reads Escape each frame.
        Time.timeScale = 0;
        GameCore.Instance.SetLockState(false);
    }

    public override void Tick(Rewired.Player playerInput, float dt)
    {
        if (playerInput.GetButtonDown(Action.Escape))
        {
            GameCore.Instance.SetState(GameCore.Instance.gameState);
        }
    }

    public override void OnExit()
    {
        GameCore.Instance.Player.paused.SetActive(false);
        Time.timeScale = 1;
        GameCore.Instance.SetLockState(true);
    }
}
