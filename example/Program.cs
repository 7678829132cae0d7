/*
 * Runs a console loop over a freshly loaded scene. Each input line is split into words: the first
 * word picks an action, and an optional second word names either a pool kind or a PowerUps value.
 * Actions on the power-up screen print the resulting screen state through PrintScreen. Pool
 * actions print the pool's size and active count. Any line that matches no action prints the usage
 * text, and the loop ends when input runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Does the host's part: loads the scene, then turns each typed command into the call that a
// caller or a button of the screen makes.
const string usage = "usage: get KIND | free KIND | popup | init | reward POWERUP | weapon POWERUP"
                     + " | ad POWERUP | reset";
var scene = Scene.Load();
var screen = scene.powerUpReferences;
// Scene.Load has already called the pooling manager's Awake, so this reports whether it finished
// building its pools.
Console.WriteLine("Pools ready: " + scene.poolingManager.IsPoolInitialized);
string line;
while ((line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries keeps repeated spaces from making empty words, so a blank or all-space
    // line gives zero words and is skipped.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // The argument is set only for exactly two words; with three or more it stays null, so any
    // command that needs an argument falls through to usage.
    var argument = words.Length == 2 ? words[1] : null;
    // TryParse also accepts numeric text such as "99", which parses to a value the enum does not
    // define, and IsDefined rejects it; a null argument fails the parse.
    var known = Enum.TryParse(argument, out PowerUps powerUp) && Enum.IsDefined(powerUp);
    // Only the four power-up kinds have a card, so a weapon kind such as SecondPistol gives null
    // here and "reward SecondPistol" prints usage.
    var card = known ? scene.powerUpCards.Find(element => element.powerUpType == powerUp) : null;
    var weapon = known ? FindWeapon(powerUp) : null;
    // The Length checks make "popup x" print usage instead of running popup.
    if (words[0] == "popup" && words.Length == 1)
    {
        Console.WriteLine("Show pop-up: " + screen.ShouldShowPowerUpPopUP());
    }
    else if (words[0] == "init" && words.Length == 1)
    {
        screen.InitReward();
        PrintScreen();
    }
    else if (words[0] == "reset" && words.Length == 1)
    {
        screen.ResetAllPowerUps();
        PrintScreen();
    }
    else if (words[0] == "ad" && known)
    {
        Console.WriteLine("Should watch ad for " + powerUp + ": " + screen.ShouldWatchAdForThisPowerUp(powerUp));
    }
    else if (words[0] == "reward" && card != null)
    {
        screen.RewardedScreen(card);
        PrintScreen();
    }
    else if (words[0] == "weapon" && weapon != null)
    {
        screen.RewardedScreenWeapon(weapon);
        PrintScreen();
    }
    else if ((words[0] == "get" || words[0] == "free") && argument != null && scene.poolParents.ContainsKey(argument))
    {
        var parent = scene.poolParents[argument];
        if (words[0] == "get")
        {
            // The kind names the manager's method: "Bullet" calls GetBullet. Activating the object
            // marks it in use: with one bullet in the pool, the first "get Bullet" hands out that
            // bullet, and the second grows the pool to 2.
            var pooled = (GameObject) typeof(PoolingManager).GetMethod("Get" + argument)
                .Invoke(Locator.Get<PoolingManager>(), null);
            pooled.SetActive(true);
        }
        else
        {
            // Freeing makes every pooled object available again, but the pool never shrinks.
            for (var i = 0; i < parent.childCount; i++)
                parent.GetChild(i).gameObject.SetActive(false);
        }

        var active = 0;
        for (var i = 0; i < parent.childCount; i++)
            if (parent.GetChild(i).gameObject.activeSelf)
                active++;
        Console.WriteLine(argument + " pool: size " + parent.childCount + ", " + active + " active");
    }
    else
    {
        Console.WriteLine(usage);
    }
}

// Only the weapons that a reward unlocks: the default ones have none.
WeaponElement FindWeapon(PowerUps powerUp)
{
    foreach (var kind in scene.weapons.Values)
    {
        // The default weapon's powerUpType is the enum default, ExtraHealth, so without weaponPos
        // > 0 "weapon ExtraHealth" would hand a default weapon to RewardedScreenWeapon.
        var unlocked = kind.Find(element => element.weaponPos > 0 && element.powerUpType == powerUp);
        if (unlocked != null)
            return unlocked;
    }

    return null;
}

// Prints each type's slots in slot order, then the models, earned images and lock overlays shown,
// and the equipped numbers stored in PlayerPrefs.
void PrintScreen()
{
    var models = new List<string>();
    var locks = new List<string>();
    foreach (var type in new[] { WeaponType.Pistol, WeaponType.Rifle })
    {
        var slots = new List<string>();
        for (var i = 0; i < scene.slotTexts[type].Count; i++)
            slots.Add(scene.slotTexts[type][i].text + " [" + SpriteName(scene.slotImages[type][i].sprite) + "]");
        Console.WriteLine("  " + type + " slots: " + string.Join(", ", slots));
        foreach (var weapon in scene.weapons[type])
        {
            // Models sit under the character object, so a model counts as shown only while the
            // character is active too.
            if (weapon.weaponModel.activeInHierarchy)
                models.Add(weapon.weaponModel.name);
            // Default weapons have no lock overlay.
            if (weapon.lockOverlay != null && weapon.lockOverlay.activeInHierarchy)
                locks.Add(weapon.lockOverlay.name);
        }
    }

    var earned = new List<string>();
    foreach (var card in scene.powerUpCards)
        if (card.powerUpEarnedImage != null && card.powerUpEarnedImage.activeInHierarchy)
            earned.Add(card.powerUpEarnedImage.name);
    Console.WriteLine("  gameplay: pistol " + SpriteName(scene.gameplayImages[WeaponType.Pistol].sprite)
                      + ", rifle " + SpriteName(scene.gameplayImages[WeaponType.Rifle].sprite));
    Console.WriteLine("  weapon model shown: " + Names(models));
    Console.WriteLine("  earned images shown: " + Names(earned));
    Console.WriteLine("  lock overlays shown: " + Names(locks));
    // A missing key reads as 0, the default weapon's weaponPos.
    Console.WriteLine("  equipped as stored: pistol " + PlayerPrefs.GetInt(PowerUpReferences.CurrentPistol, 0)
                      + ", rifle " + PlayerPrefs.GetInt(PowerUpReferences.CurrentRifle, 0));
}

string SpriteName(Sprite sprite) => sprite == null ? "none" : sprite.name;

string Names(List<string> names) => names.Count == 0 ? "none" : string.Join(", ", names);
