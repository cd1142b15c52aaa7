/// <summary>
/// A game state that nothing enters yet.
/// </summary>
public class ShowState : State
{
}
