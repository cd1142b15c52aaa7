/// <summary>
/// Rewired action ids read by the player; each is the id of the same input in RewiredConsts.
/// </summary>
public static class Action
{
    public const int MoveX = RewiredConsts.Action.MoveHorizontal;
    public const int MoveY = RewiredConsts.Action.MoveVertical;
    public const int Run = RewiredConsts.Action.Walk;
    public const int Aim = RewiredConsts.Action.Aim;
    public const int Sprint = RewiredConsts.Action.Sprint;
    public const int Crouch = RewiredConsts.Action.Crouch;
    public const int Interact = RewiredConsts.Action.Interact;
    public const int Escape = RewiredConsts.Action.Escape;
}
