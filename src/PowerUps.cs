/// <summary>
/// Every reward a player can earn: the four power-ups, then the weapons that unlock.
/// </summary>
public enum PowerUps
{
    ExtraHealth,
    Speed,
    Grenade,
    ExtraDamage,
    SecondPistol,
    ThirdPistol,
    SecondRifle,
    ThirdRifle
}
