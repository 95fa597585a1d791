/// <summary>
/// Light and heavy damage amounts. Both are settable, so they can vary per implementer.
/// </summary>
public interface IDamage
{
    //Can change from player to another
    int LowDamage { get; set; }
    int HighDamage { get; set; }
}
