using UnityEngine;

/// <summary>
/// Shows the pause panel and stops time; Escape returns to play.
/// </summary>
public class PauseState : State
{
    public override void OnEnter()
    {
        RuntimeSingleton<GameCore>.Instance.Player.paused.SetActive(true);
        Time.timeScale = 0;
        RuntimeSingleton<GameCore>.Instance.SetLockState(false);
    }

    public override void Tick(Rewired.Player playerInput, float dt)
    {
        if (playerInput.GetButtonDown(Action.Escape))
        {
            RuntimeSingleton<GameCore>.Instance.SetState(RuntimeSingleton<GameCore>.Instance.gameState);
        }
    }

    public override void OnExit()
    {
        RuntimeSingleton<GameCore>.Instance.Player.paused.SetActive(false);
        Time.timeScale = 1;
        RuntimeSingleton<GameCore>.Instance.SetLockState(true);
    }
}
