/// <summary>
/// The two kinds of weapon, each with its own slots and equipped choice.
/// </summary>
public enum WeaponType
{
    Pistol,
    Rifle
}
