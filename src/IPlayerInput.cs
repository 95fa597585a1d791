/// <summary>
/// Contract that receives player inputs and exposes an Update method.
/// </summary>
public interface IPlayerInput
{

    void PlayerInput(GlobalValues.PlayerInputs playerInputs);
    void Update();
}
