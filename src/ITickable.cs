/// <summary>
/// Something the active state updates each frame instead of its own Update.
/// </summary>
public interface ITickable
{
    void Tick(float dt);
}
