/// <summary>
/// Rewired action ids read by the camera; each is the id of the same input in RewiredConsts.
/// </summary>
public enum PlayerActions
{
    LookX = RewiredConsts.Action.ViewHorizontal,
    LookY = RewiredConsts.Action.ViewVertical,
    MouseLookX = RewiredConsts.Action.Mouse_X,
    MouseLookY = RewiredConsts.Action.Mouse_Y
}
