/// <summary>
/// Something the player can carry and put down.
/// </summary>
public interface IPickup
{
    void Pickup();
    void Drop();
}
