/*
 * Scene singleton that owns the top-level state machine. Start fetches Rewired player 0,
 * initialises the player, camera arm and gameplay state in that order, then enters gameplay.
 * Update and LateUpdate forward the frame delta to the current state's Tick and LateTick, and both
 * do nothing once the player is dead. SetState calls OnExit on the old state before OnEnter on the
 * new one.
 */
using Rewired;
using UnityEngine;

public class GameCore : RuntimeSingleton<GameCore>
{
    [SerializeField] private Player player;
    [SerializeField] private CameraArm cameraArm;
    [SerializeField] private Camera mainCamera;

    public Player Player => player;

    private Rewired.Player playerInput;

    private float deltaTime;

    public GameplayState gameState;
    public PauseState pauseState;
    public ShowState showState;


    private State currentState;



    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        playerInput = ReInput.players.GetPlayer(RewiredConsts.Player.Player0);
        player.Init(playerInput);
        cameraArm.Init(playerInput);
        gameState.Init(player, cameraArm);

        SetState(gameState);
    }

    // Update is called once per frame
    void Update()
    {
        // Cached before the death check so LateTick receives the same delta Tick used.
        deltaTime = Time.deltaTime;
        if(player.IsDead)
        {
            return;
        }

        if(currentState != null)
        {
            currentState.Tick(playerInput, deltaTime);
        }
    }

    private void LateUpdate()
    {
        if (player.IsDead)
        {
            return;
        }

        if (currentState != null)
        {
            currentState.LateTick(playerInput, deltaTime);
        }
    }

    public void SetState(State state)
    {
        // Setting the state that is already current is ignored, so OnEnter does not run again.
        if(currentState != state)
        {
            if(currentState != null)
            {
                currentState.OnExit();
            }
            currentState = state;
            currentState.OnEnter();
        }
    }

    public void SetLockState(bool state)
    {
        if(state)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
}
