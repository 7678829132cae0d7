/*
 * Drives the power-up screen of a freshly loaded scene and checks what it shows and what it stores
 * in PlayerPrefs. xUnit makes a new instance for each test, so each test gets its own scene, while
 * PlayerPrefs keep their values across tests. The tests cover the pop-up rule, InitReward
 * restoring stored state, earning a card or a weapon, the ad flag, and reset.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PowerUpReferencesTests
{
    /// <summary>
    /// Field initializers run before the constructor body, so the scene exists when the screen is
    /// read.
    /// </summary>
    private readonly Scene scene = Scene.Load();
    private readonly PowerUpReferences screen;

    public PowerUpReferencesTests()
    {
        screen = scene.powerUpReferences;
        // PlayerPrefs outlive a scene: start each test with nothing earned.
        screen.ResetAllPowerUps();
    }

    /// <summary>
    /// Only four cards exist, so a weapon kind gives null.
    /// </summary>
    private PowerUpElement Card(PowerUps type) => scene.powerUpCards.Find(card => card.powerUpType == type);

    /// <summary>
    /// The index equals weaponPos because the scene's weapons list stays in load order.
    /// </summary>
    private WeaponElement Weapon(WeaponType type, int weaponPos) => scene.weapons[type][weaponPos];

    [Fact]
    public void PopUpShowsUntilARewardIsEarnedToday()
    {
        Assert.True(screen.ShouldShowPowerUpPopUP());

        screen.RewardedScreen(Card(PowerUps.Speed));

        Assert.False(screen.ShouldShowPowerUpPopUP());
    }

    [Fact]
    public void InitRewardShowsTheStoredRewardsAndTheCharacter()
    {
        // Stores two earned rewards and sets state that disagrees with storage: CurrentPistol 2,
        // the third pistol's lock hidden, the default model shown. The asserts then show
        // InitReward rewriting each of these.
        PlayerPrefs.SetInt(PowerUpReferences.SecondPistolKey, 1);
        PlayerPrefs.SetInt(PowerUpReferences.SpeedKey, 1);
        PlayerPrefs.SetInt(PowerUpReferences.CurrentPistol, 2);
        Weapon(WeaponType.Pistol, 2).lockOverlay.SetActive(false);
        Weapon(WeaponType.Pistol, 0).weaponModel.SetActive(true);

        screen.InitReward();

        // SecondPistol is stored, so its lock stays hidden; ThirdPistol is not, so its lock comes
        // back.
        Assert.False(Weapon(WeaponType.Pistol, 1).lockOverlay.activeSelf);
        Assert.True(Weapon(WeaponType.Pistol, 2).lockOverlay.activeSelf);
        Assert.True(Weapon(WeaponType.Rifle, 1).lockOverlay.activeSelf);
        Assert.True(Card(PowerUps.Speed).powerUpEarnedImage.activeSelf);
        Assert.False(Card(PowerUps.ExtraHealth).powerUpEarnedImage.activeSelf);
        // The test expects InitReward to set the equipped pistol back to 0.
        Assert.Equal(0, PlayerPrefs.GetInt(PowerUpReferences.CurrentPistol, -1));
        Assert.True(screen.characterAnimator.gameObject.activeSelf);
        Assert.False(Weapon(WeaponType.Pistol, 0).weaponModel.activeSelf);
    }

    [Fact]
    public void RewardedScreenSwapsTheCardImagesAndSavesEvenACardWithoutImages()
    {
        screen.RewardedScreen(Card(PowerUps.Speed));
        // The Grenade card has no images; the call must not throw and must still store grenadeKey
        // as 1.
        screen.RewardedScreen(Card(PowerUps.Grenade));

        Assert.False(Card(PowerUps.Speed).powerUpImage.activeSelf);
        Assert.True(Card(PowerUps.Speed).powerUpEarnedImage.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(PowerUpReferences.SpeedKey, 0));
        Assert.Equal(1, PlayerPrefs.GetInt(PowerUpReferences.grenadeKey, 0));
    }

    [Fact]
    public void RewardedScreenWeaponEquipsTheWeaponInSlotZeroAndSendsItsEvent()
    {
        // The analytics event is written to the console, so it is caught by swapping Console.Out;
        // finally restores it even when a call throws.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            screen.RewardedScreenWeapon(Weapon(WeaponType.Pistol, 1));
            screen.RewardedScreenWeapon(Weapon(WeaponType.Rifle, 2));
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("weapon=SecondPistol", output.ToString());
        Assert.Contains("weapon=ThirdRifle", output.ToString());
        // Earning a weapon swaps slot 0 with the weapon's weaponPos slot. Rifle 2 turns Rifle,
        // Second, Third into Third Rifle, Second Rifle, Rifle.
        Assert.Equal(new[] { "Second Pistol", "Pistol", "Third Pistol" },
            scene.slotTexts[WeaponType.Pistol].ConvertAll(text => text.text));
        Assert.Equal(new[] { "Third Rifle", "Second Rifle", "Rifle" },
            scene.slotTexts[WeaponType.Rifle].ConvertAll(text => text.text));
        Assert.Same(Weapon(WeaponType.Rifle, 2).weaponImage, scene.slotImages[WeaponType.Rifle][0].sprite);
        Assert.Same(Weapon(WeaponType.Pistol, 1).weaponImage, scene.gameplayImages[WeaponType.Pistol].sprite);
        Assert.Same(Weapon(WeaponType.Rifle, 2).weaponImage, scene.gameplayImages[WeaponType.Rifle].sprite);
        // The stored equipped number is the earned weapon's weaponPos.
        Assert.Equal(1, PlayerPrefs.GetInt(PowerUpReferences.CurrentPistol, 0));
        Assert.Equal(2, PlayerPrefs.GetInt(PowerUpReferences.CurrentRifle, 0));
        Assert.True(Weapon(WeaponType.Rifle, 2).weaponModel.activeSelf);
    }

    [Fact]
    public void ShouldWatchAdIsTheEarnedFlagAndTrueForAnUnlistedValue()
    {
        // The result follows the earned flag: false before earning and true after; an undefined
        // value such as 99 also gives true.
        Assert.False(screen.ShouldWatchAdForThisPowerUp(PowerUps.ThirdPistol));

        screen.RewardedScreenWeapon(Weapon(WeaponType.Pistol, 2));

        Assert.True(screen.ShouldWatchAdForThisPowerUp(PowerUps.ThirdPistol));
        Assert.True(screen.ShouldWatchAdForThisPowerUp((PowerUps) 99));
    }

    [Fact]
    public void ResetClearsEveryKeyAndEarnedImage()
    {
        // Earning everything first gives reset every key to clear.
        foreach (var card in scene.powerUpCards)
            screen.RewardedScreen(card);
        foreach (var type in new[] { WeaponType.Pistol, WeaponType.Rifle })
        {
            for (var i = 1; i < 3; i++)
                screen.RewardedScreenWeapon(Weapon(type, i));
        }

        screen.ResetAllPowerUps();

        foreach (var key in new[]
                 {
                     PowerUpReferences.ExtraHealthKey, PowerUpReferences.SpeedKey, PowerUpReferences.grenadeKey,
                     PowerUpReferences.ExtraDamageKey, PowerUpReferences.SecondPistolKey,
                     PowerUpReferences.ThirdPistolKey, PowerUpReferences.SecondRifleKey,
                     PowerUpReferences.ThirdRifleKey, PowerUpReferences.CurrentPistol,
                     PowerUpReferences.CurrentRifle, PowerUpReferences.LastDayWatched
                 })
            Assert.Equal(0, PlayerPrefs.GetInt(key, -1));
        foreach (var type in new[] { PowerUps.ExtraHealth, PowerUps.Speed, PowerUps.ExtraDamage })
        {
            Assert.True(Card(type).powerUpImage.activeSelf);
            Assert.False(Card(type).powerUpEarnedImage.activeSelf);
        }

        Assert.False(screen.ShouldWatchAdForThisPowerUp(PowerUps.ThirdRifle));
    }

    [Fact]
    public void ResetRestoresTheDefaultWeaponsAfterAWeaponEarnedSinceTheLastReset()
    {
        // Earning, resetting, then earning another weapon checks that reset restores load order
        // even after a weapon earned since the last reset.
        screen.RewardedScreenWeapon(Weapon(WeaponType.Pistol, 1));
        screen.ResetAllPowerUps();
        screen.RewardedScreenWeapon(Weapon(WeaponType.Pistol, 2));

        screen.ResetAllPowerUps();

        Assert.Equal(new[] { "Pistol", "Second Pistol", "Third Pistol" },
            scene.slotTexts[WeaponType.Pistol].ConvertAll(text => text.text));
        Assert.Same(Weapon(WeaponType.Pistol, 0).weaponImage, scene.slotImages[WeaponType.Pistol][0].sprite);
        Assert.Same(Weapon(WeaponType.Pistol, 0).weaponImage, scene.gameplayImages[WeaponType.Pistol].sprite);
    }
}
