using UnityEngine;

/// <summary>
/// Links a weapon to the reward that unlocks it, its own number (0 for the default weapon), and
/// what the selection screen shows of it.
/// </summary>
public class WeaponElement : MonoBehaviour
{
    public PowerUps powerUpType;
    public int weaponPos;
    public string weaponName;
    public Sprite weaponImage;
    public GameObject weaponModel;
    public GameObject lockOverlay;
}
