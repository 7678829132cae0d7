/*
 * Tracks which power-ups and weapon unlocks the player has earned, storing each as a 0/1 flag in
 * PlayerPrefs and mirroring it in inspector-visible bools. It also drives the reward screen's
 * images, weapon slots and character animator. A reward flows through RewardedScreen or
 * RewardedScreenWeapon into SaveRewardEarned, which sets the flag and stamps today's day of year.
 * For weapons, SaveRewardEarned also calls ChangeToNext, which swaps the unlocked weapon into slot
 * 0 and redraws the slots through UpdateWeaponsLayout. InitReward reloads the flags from
 * PlayerPrefs, and ResetAllPowerUps returns everything to defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpReferences : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys. The Enabled and Unlocked keys hold 1 when earned and 0 otherwise,
    /// LastDayWatched holds a day-of-year number, and the two Current keys hold a weapon position.
    /// </summary>
    public const string grenadeKey = "GrenadeEnabled";
    public const string ExtraHealthKey = "ExtraHealthEnabled";
    public const string SpeedKey = "SpeedEnabled";
    public const string ExtraDamageKey = "ExtraDamageEnabled";
    public const string LastDayWatched = "LastDayWatched";
    public const string SecondPistolKey = "SecondPistolUnlocked";
    public const string ThirdPistolKey = "ThirdPistolUnlocked";
    public const string SecondRifleKey = "SecondRifleUnlocked";
    public const string ThirdRifleKey = "ThirdRifleUnlocked";
    public const string CurrentPistol = "CurrentEquipedPistol";
    public const string CurrentRifle = "CurrentEquipedRifle";

    [SerializeField] [Header("PowerUps References")]
    private PowerUpElement extraHealthPowerUp;

    [SerializeField] private PowerUpElement extraDamagePowerUp;
    [SerializeField] private PowerUpElement speedPowerUp;

    /// <summary>
    /// weaponPos of the pistol in slot 0, mirrored under CurrentPistol by SaveWeapon.
    /// UpdatePowerupStatus and ResetAllPowerUps set it back to 0.
    /// </summary>
    [ShowOnly] [Header("PowerUps Increase Values")]
    public int currentPistol;

    [ShowOnly] public int currentRifle;
    /// <summary>
    /// Decides which weapon type UpdateWeaponsLayout shows and animates; any value other than
    /// Pistol shows the rifle.
    /// </summary>
    public WeaponType lastPressed;
    [SerializeField] private float speedIncrease;
    [SerializeField] private float extraDamageIncrease;
    [SerializeField] private float extraHealthIncrease;

    /// <summary>
    /// Slot order matters: index 0 is the equipped weapon, and indices 1 and 2 are the unlockable
    /// ones whose lock overlays UpdatePowerupStatus toggles. Each list therefore needs at least
    /// three entries.
    /// </summary>
    [SerializeField] [Header("Weapons References")]
    private List<WeaponElement> pistols;

    [SerializeField] private List<WeaponElement> rifles;

    [Header("UI slots References")] [SerializeField]
    private List<Image> pistolImages;

    [SerializeField] private List<Text> pistolTexts;
    [SerializeField] private List<Image> rifleImages;
    [SerializeField] private List<Text> rifleTexts;
    public Animator characterAnimator;
    /// <summary>
    /// Slot orders restored by ResetAllPowerUps. They are copied into new lists, so the swaps in
    /// ChangeToNext never reorder these.
    /// </summary>
    [SerializeField] private List<WeaponElement> pistolsDefault;
    [SerializeField] private List<WeaponElement> riflesDefault;
    [SerializeField] private Image gameplayPistol;
    [SerializeField] private Image gameplayRifle;
    /// <summary>
    /// Inspector mirrors of the PlayerPrefs flags, refreshed by UpdatePowerupStatus and set by
    /// SaveRewardEarned.
    /// </summary>
    [SerializeField] [Header("PowerUps earned")] private bool dayRewardEarned;
    [SerializeField] [Space(20)] private bool extraHealthEarned;
    [SerializeField] private bool speedEarned;
    [SerializeField] private bool grenadeEarned;
    [SerializeField] private bool extraDamageEarned;
    [SerializeField] private bool secondPistolEarned;
    [SerializeField] private bool thirdPistolEarned;
    [SerializeField] private bool secondRifleEarned;
    [SerializeField] private bool thirdRifleEarned;

    public float SpeedIncrease
    {
        get => speedIncrease;
        set => speedIncrease = value;
    }

    public float ExtraDamageIncrease
    {
        get => extraDamageIncrease;
        set => extraDamageIncrease = value;
    }

    public float ExtraHealthIncrease
    {
        get => extraHealthIncrease;
        set => extraHealthIncrease = value;
    }

    /// <summary>
    /// Reloads the flags, shows the character, hides every weapon model and fires the Idle trigger,
    /// so the reward screen opens with no weapon in hand. Through UpdatePowerupStatus it also
    /// resets both equipped positions to 0.
    /// </summary>
    public void InitReward()
    {
        UpdatePowerupStatus();
        characterAnimator.gameObject.SetActive(true);
        DesactivateWeapons();
        characterAnimator.SetTrigger("Idle");
    }

    /// <summary>
    /// Also refreshes dayRewardEarned as a side effect. Today's DayOfYear runs from 1 to 366, so
    /// the default 0 never matches and a fresh install shows the pop-up. After a reward on day 45,
    /// the pop-up stays hidden until the day changes.
    /// </summary>
    public bool ShouldShowPowerUpPopUP()
    {
        dayRewardEarned =
            PlayerPrefs.GetInt(LastDayWatched, 0) == System.DateTime.Now.DayOfYear;
        return PlayerPrefs.GetInt(LastDayWatched, 0) !=
               System.DateTime.Now.DayOfYear;
    }

    /// <summary>
    /// Swaps the images only when both are assigned; the reward is saved either way.
    /// </summary>
    public void RewardedScreen(PowerUpElement _powerUpToActivate)
    {
        if (_powerUpToActivate.powerUpImage != null &&
            _powerUpToActivate.powerUpEarnedImage != null)
        {
            _powerUpToActivate.powerUpImage.SetActive(false);
            _powerUpToActivate.powerUpEarnedImage.SetActive(true);
        }

        SaveRewardEarned(_powerUpToActivate.powerUpType);
    }

    /// <summary>
    /// Skips the image swap; the element's powerUpType selects a weapon branch in SaveRewardEarned.
    /// </summary>
    public void RewardedScreenWeapon(WeaponElement _weaponToActivate)
    {
        SaveRewardEarned(
            _weaponToActivate.powerUpType);
    }

    /// <summary>
    /// Any stored value other than exactly 1 reads as not earned. Earned images are only switched
    /// on here, never off, so ResetAllPowerUps hides them itself first. Lock overlays on slots 1
    /// and 2 are set both ways, skipping null overlays.
    /// </summary>
    private void UpdatePowerupStatus()
    {
        Debug.Log("PoweUp status updated");
        extraHealthEarned = PlayerPrefs.GetInt(ExtraHealthKey, 0) == 1;
        speedEarned = PlayerPrefs.GetInt(SpeedKey, 0) == 1;
        grenadeEarned = PlayerPrefs.GetInt(grenadeKey, 0) == 1;
        extraDamageEarned = PlayerPrefs.GetInt(ExtraDamageKey, 0) == 1;
        secondPistolEarned = PlayerPrefs.GetInt(SecondPistolKey, 0) == 1;
        thirdPistolEarned = PlayerPrefs.GetInt(ThirdPistolKey, 0) == 1;
        secondRifleEarned = PlayerPrefs.GetInt(SecondRifleKey, 0) == 1;
        thirdRifleEarned = PlayerPrefs.GetInt(ThirdRifleKey, 0) == 1;
        // Each load puts both equipped weapons back to position 0 and overwrites the saved choice.
        currentPistol = 0;
        currentRifle = 0;
        PlayerPrefs.SetInt(CurrentPistol, 0);
        PlayerPrefs.SetInt(CurrentRifle, 0);
        if (extraHealthEarned) extraHealthPowerUp.powerUpEarnedImage.SetActive(true);
        if (speedEarned) speedPowerUp.powerUpEarnedImage.SetActive(true);
        if (extraDamageEarned) extraDamagePowerUp.powerUpEarnedImage.SetActive(true);
        if (secondPistolEarned)
        {
            if (pistols[1].lockOverlay != null)
                pistols[1].lockOverlay.SetActive(false);
        }
        else
        {
            if (pistols[1].lockOverlay != null)
                pistols[1].lockOverlay.SetActive(true);
        }

        if (thirdPistolEarned)
        {
            if (pistols[2].lockOverlay != null)
                pistols[2].lockOverlay.SetActive(false);
        }
        else
        {
            if (pistols[2].lockOverlay != null)
                pistols[2].lockOverlay.SetActive(true);
        }

        if (secondRifleEarned)
        {
            if (rifles[1].lockOverlay != null)
                rifles[1].lockOverlay.SetActive(false);
        }
        else
        {
            if (rifles[1].lockOverlay != null)
                rifles[1].lockOverlay.SetActive(true);
        }

        if (thirdRifleEarned)
        {
            if (rifles[2].lockOverlay != null)
                rifles[2].lockOverlay.SetActive(false);
        }
        else
        {
            if (rifles[2].lockOverlay != null)
                rifles[2].lockOverlay.SetActive(true);
        }
    }

    /// <summary>
    /// Each branch writes its PlayerPrefs flag; the weapon branches also report analytics and swap
    /// the weapon into slot 0. Any value, including one with no case, stamps today as the day the
    /// reward was taken.
    /// </summary>
    private void SaveRewardEarned(PowerUps powerUp)
    {
        switch (powerUp)
        {
            case PowerUps.ExtraHealth:
                extraHealthEarned = true;
                PlayerPrefs.SetInt(ExtraHealthKey, 1);
                break;
            case PowerUps.Speed:
                speedEarned = true;
                PlayerPrefs.SetInt(SpeedKey, 1);
                break;
            case PowerUps.Grenade:
                grenadeEarned = true;
                PlayerPrefs.SetInt(grenadeKey, 1);
                break;
            case PowerUps.ExtraDamage:
                extraDamageEarned = true;
                PlayerPrefs.SetInt(ExtraDamageKey, 1);
                break;
            case PowerUps.SecondPistol:
                secondPistolEarned = true;
                PlayerPrefs.SetInt(SecondPistolKey, 1);
                AnalyticsManager.Instance.SendPowerUpVideoForWeapons(PowerUps
                    .SecondPistol);
                ChangeToNext(PowerUps.SecondPistol);
                break;
            case PowerUps.ThirdPistol:
                thirdPistolEarned = true;
                AnalyticsManager.Instance.SendPowerUpVideoForWeapons(
                    PowerUps.ThirdPistol);
                PlayerPrefs.SetInt(ThirdPistolKey, 1);
                ChangeToNext(PowerUps.ThirdPistol);
                break;
            case PowerUps.SecondRifle:
                secondRifleEarned = true;
                AnalyticsManager.Instance.SendPowerUpVideoForWeapons(
                    PowerUps.SecondRifle);
                PlayerPrefs.SetInt(SecondRifleKey, 1);
                ChangeToNext(PowerUps.SecondRifle);
                break;
            case PowerUps.ThirdRifle:
                thirdRifleEarned = true;
                AnalyticsManager.Instance.SendPowerUpVideoForWeapons(
                    PowerUps.ThirdRifle);
                PlayerPrefs.SetInt(ThirdRifleKey, 1);
                ChangeToNext(PowerUps.ThirdRifle);
                break;
        }

        dayRewardEarned = true;
        PlayerPrefs.SetInt(LastDayWatched, System.DateTime.Now.DayOfYear);
    }

    /// <summary>
    /// Earned images are hidden before UpdatePowerupStatus, since that call only turns them on. It
    /// then sets lock overlays on whichever weapons sit in slots 1 and 2 before the default lists
    /// are restored.
    /// </summary>
    public void ResetAllPowerUps()
    {
        PlayerPrefs.SetInt(ExtraHealthKey, 0);
        PlayerPrefs.SetInt(SpeedKey, 0);
        PlayerPrefs.SetInt(grenadeKey, 0);
        PlayerPrefs.SetInt(ExtraDamageKey, 0);
        PlayerPrefs.SetInt(SecondPistolKey, 0);
        PlayerPrefs.SetInt(ThirdPistolKey, 0);
        PlayerPrefs.SetInt(SecondRifleKey, 0);
        PlayerPrefs.SetInt(ThirdRifleKey, 0);
        PlayerPrefs.SetInt(CurrentPistol, 0);
        PlayerPrefs.SetInt(CurrentRifle, 0);
        currentPistol = 0;
        currentRifle = 0;
        extraHealthEarned = false;
        speedEarned = false;
        grenadeEarned = false;
        extraDamageEarned = false;
        secondPistolEarned = false;
        thirdPistolEarned = false;
        secondRifleEarned = false;
        thirdRifleEarned = false;
        dayRewardEarned = false;
        PlayerPrefs.SetInt(LastDayWatched, 0);
        extraHealthPowerUp.powerUpImage.SetActive(true);
        extraHealthPowerUp.powerUpEarnedImage.SetActive(false);
        extraDamagePowerUp.powerUpImage.SetActive(true);
        extraDamagePowerUp.powerUpEarnedImage.SetActive(false);
        speedPowerUp.powerUpImage.SetActive(true);
        speedPowerUp.powerUpEarnedImage.SetActive(false);
        UpdatePowerupStatus();
        // Fresh copies of the defaults, so later swaps leave pistolsDefault and riflesDefault
        // untouched.
        pistols = new List<WeaponElement>(pistolsDefault);
        rifles = new List<WeaponElement>(riflesDefault);
        // The layout shows the slot-0 model, and DesactivateWeapons then hides it again. This
        // leaves the slot images and names refreshed with no model visible, though the layout's
        // animator trigger is still set.
        UpdateWeaponsLayout();
        DesactivateWeapons();
        gameplayPistol.sprite = pistolsDefault[0].weaponImage;
        gameplayRifle.sprite = riflesDefault[0].weaponImage;
    }

    /// <summary>
    /// Swaps the unlocked weapon with slot 0. Example: pistols [A, B, C] with SecondPistol become
    /// [B, A, C], the gameplay pistol shows B, and currentPistol takes B's weaponPos. Any other
    /// PowerUps value changes nothing but still redraws the layout.
    /// </summary>
    private void ChangeToNext(PowerUps powerUp)
    {
        WeaponElement previousWeapon;
        switch (powerUp)
        {
            case PowerUps.SecondPistol:
                previousWeapon = pistols[0];
                pistols[0] = pistols[1];
                gameplayPistol.sprite = pistols[0].weaponImage;
                pistols[1] = previousWeapon;
                currentPistol = pistols[0].weaponPos;
                SaveWeapon(WeaponType.Pistol, currentPistol);
                lastPressed = WeaponType.Pistol;
                break;
            case PowerUps.ThirdPistol:
                previousWeapon = pistols[0];
                pistols[0] = pistols[2];
                // Read before slot 2 is overwritten, so it still shows the newly equipped weapon.
                gameplayPistol.sprite = pistols[2].weaponImage;
                pistols[2] = previousWeapon;
                currentPistol = pistols[0].weaponPos;
                lastPressed = WeaponType.Pistol;
                SaveWeapon(WeaponType.Pistol, currentPistol);
                break;
            case PowerUps.SecondRifle:
                previousWeapon = rifles[0];
                rifles[0] = rifles[1];
                // Slot 1 still holds the newly equipped rifle at this point, so this is the same
                // image as rifles[0].weaponImage.
                gameplayRifle.sprite = rifles[1].weaponImage;
                rifles[1] = previousWeapon;
                currentRifle = rifles[0].weaponPos;
                lastPressed = WeaponType.Rifle;
                SaveWeapon(WeaponType.Rifle, currentRifle);
                break;
            case PowerUps.ThirdRifle:
                previousWeapon = rifles[0];
                rifles[0] = rifles[2];
                gameplayRifle.sprite = rifles[2].weaponImage;
                rifles[2] = previousWeapon;
                currentRifle = rifles[0].weaponPos;
                lastPressed = WeaponType.Rifle;
                SaveWeapon(WeaponType.Rifle, currentRifle);
                break;
        }

        UpdateWeaponsLayout();
    }

    /// <summary>
    /// Indexes the image and text lists by weapon index, so each must be at least as long as its
    /// weapon list. Hides every model, then shows only slot 0 of the lastPressed type and fires the
    /// matching animator trigger.
    /// </summary>
    private void UpdateWeaponsLayout()
    {
        for (var i = 0; i < pistols.Count; i++)
        {
            pistolImages[i].sprite = pistols[i].weaponImage;
            pistolTexts[i].text = pistols[i].weaponName;
            pistols[i].weaponModel.SetActive(false);
        }

        for (var i = 0; i < rifles.Count; i++)
        {
            rifleImages[i].sprite = rifles[i].weaponImage;
            rifleTexts[i].text = rifles[i].weaponName;
            rifles[i].weaponModel.SetActive(false);
        }

        if (lastPressed == WeaponType.Pistol)
        {
            pistols[0].weaponModel.SetActive(true);
            characterAnimator.SetTrigger("Pistol");
        }
        else
        {
            rifles[0].weaponModel.SetActive(true);
            characterAnimator.SetTrigger("Rifle");
        }
    }

    /// <summary>
    /// Loops over the pistol count and indexes rifles with the same index, so rifles needs at least
    /// as many entries as pistols.
    /// </summary>
    private void DesactivateWeapons()
    {
        for (var i = 0; i < pistols.Count; i++)
        {
            pistols[i].weaponModel.SetActive(false);
            rifles[i].weaponModel.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the stored earned flag, so true means the power-up is already earned; values without
    /// a case also return true.
    /// </summary>
    public bool ShouldWatchAdForThisPowerUp(PowerUps _powerup)
    {
        switch (_powerup)
        {
            case PowerUps.ExtraHealth:
                return extraHealthEarned;
            case PowerUps.Speed: return speedEarned;
            case PowerUps.Grenade: return grenadeEarned;
            case PowerUps.ExtraDamage: return extraDamageEarned;
            case PowerUps.SecondPistol: return secondPistolEarned;
            case PowerUps.ThirdPistol: return thirdPistolEarned;
            case PowerUps.SecondRifle: return secondRifleEarned;
            case PowerUps.ThirdRifle: return thirdRifleEarned;
            default: return true;
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound. With n enum values it yields 0 to n-2, so the
    /// last index is never cast.
    /// </summary>
    private PowerUps RandomPowerUp()
    {
        return (PowerUps) Random.Range(0, System.Enum.GetValues(typeof(PowerUps)).Length - 1);
    }

    /// <summary>
    /// Any weapon type other than Pistol is saved as the rifle.
    /// </summary>
    private void SaveWeapon(WeaponType weaponType, int weaponPosition)
    {
        if (weaponType == WeaponType.Pistol)
        {
            currentPistol = weaponPosition;
            PlayerPrefs.SetInt(CurrentPistol, weaponPosition);
        }
        else
        {
            currentRifle = weaponPosition;
            PlayerPrefs.SetInt(CurrentRifle, weaponPosition);
        }
    }
}
