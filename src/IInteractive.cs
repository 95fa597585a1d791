/// <summary>
/// Contract to start, signal and end an interaction with a Patobox3DController.
/// </summary>
public interface IInteractive
{
    void PlayInteractive(Patobox3DController _patobox);
    void InteractMsg(bool _value,Patobox3DController _patobox);
    void InteractionEnd();
}
