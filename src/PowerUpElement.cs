/*
 * Inspector data pairing a power-up type with its normal and earned images.
 */
using UnityEngine;

public class PowerUpElement : MonoBehaviour
{
    public PowerUps powerUpType;
    public GameObject powerUpImage;
    public GameObject powerUpEarnedImage;
}
