/// <summary>
/// Contract for taking damage and toggling a health gate flag.
/// </summary>
public interface IHealthSystem
{
    bool HealthGate { get; set; }
    void LifeDown(int _damage);
    void ActiveHealthGate(bool value);
}
