/*
 * Builds a scene in code. It creates the pooling manager with a prefab and a parent for each pool
 * in the table, then the power-up screen with its cards, character, weapons, slots and gameplay
 * images, then the analytics object. Every component made through Add is collected, so Load can
 * call Awake on each one in creation order, but only after all fields are set. This way each Awake
 * already sees its references. The objects made are kept in public fields so the example and the
 * tests can read and drive them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part in loading the scene: makes its objects, sets each script's serialized
/// fields as Unity's loader does (the private ones by reflection), then calls Awake on every script
/// that has one.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each pool: its kind (the name of its Get method), its prefab, amount and parent fields, and
    /// the amount. The sound pools have no amount of their own.
    /// </summary>
    private static readonly string[][] pools =
    {
        new[] { "Bullet", "bullet", "bulletPoolAmount", "1", "bulletPoolParent" },
        new[] { "BulletSFX", "bulletSFX", null, null, "bulletSFXPoolParent" },
        new[] { "FootStep", "footStep", "footStepsPoolAmount", "2", "footStepsPoolParent" },
        new[] { "Landing", "landing", "landingPoolAmount", "2", "landingPoolParent" },
        new[] { "Hit", "hit", "hitPoolAmount", "2", "hitPoolParent" },
        new[] { "Dead", "dead", "deadPoolAmount", "2", "deadPoolParent" },
        new[] { "Jump", "jump", "jumpPoolAmount", "2", "jumpPoolParent" },
        new[] { "Shell", "shell", "shellPoolAmount", "2", "shellPoolParent" },
        new[] { "Effect", "effect", "effectPoolAmount", "2", "effectPoolParent" },
        new[] { "BloodEffect", "bloodEffect", "bloodEffectPoolAmount", "2", "bloodEffectPoolParent" },
        new[] { "Arrow", "arrowBullet", "arrowBulletPoolAmount", "2", "arrowBulletPoolParent" },
        new[] { "HeavyBullet", "heavyBullet", "heavyBulletPoolAmount", "2", "heavyBulletPoolParent" },
        new[] { "ArrowSFX", "arrowBulletSFX", null, null, "arrowBulletSFXPoolParent" },
        new[] { "HeavyBulletSFX", "heavyBulletSFX", null, null, "heavyBulletSFXPoolParent" }
    };

    public PoolingManager poolingManager;
    /// <summary>
    /// Keyed by kind, for example "Hit" maps to the root transform of "Hit Pool".
    /// </summary>
    public readonly Dictionary<string, Transform> poolParents = new Dictionary<string, Transform>();
    public PowerUpReferences powerUpReferences;
    /// <summary>
    /// In load order ExtraHealth, Speed, ExtraDamage, Grenade, which differs from the enum's order.
    /// </summary>
    public readonly List<PowerUpElement> powerUpCards = new List<PowerUpElement>();
    /// <summary>
    /// Each list holds a type's three weapons, indexed by weaponPos 0 to 2.
    /// </summary>
    public readonly Dictionary<WeaponType, List<WeaponElement>> weapons =
        new Dictionary<WeaponType, List<WeaponElement>>();
    public readonly Dictionary<WeaponType, List<Image>> slotImages = new Dictionary<WeaponType, List<Image>>();
    public readonly Dictionary<WeaponType, List<Text>> slotTexts = new Dictionary<WeaponType, List<Text>>();
    public readonly Dictionary<WeaponType, Image> gameplayImages = new Dictionary<WeaponType, Image>();
    /// <summary>
    /// Every component made by Add, in creation order; Load calls Awake over this list.
    /// </summary>
    private readonly List<Component> scripts = new List<Component>();

    public static Scene Load()
    {
        var scene = new Scene();
        scene.LoadPools();
        scene.LoadPowerUpScreen();
        scene.Add<AnalyticsManager>("Analytics");
        // NonPublic finds a private Awake declared on the script's type; types with no Awake, such
        // as Image, Text or WeaponElement, return null, and the ?. skips them.
        foreach (var script in scene.scripts)
            script.GetType()
                .GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, null);
        return scene;
    }

    private void LoadPools()
    {
        poolingManager = Add<PoolingManager>("Pooling Manager");
        foreach (var pool in pools)
        {
            // The prefab is inactive, and Instantiate copies the active state, so every pooled
            // clone starts inactive.
            var prefab = new GameObject(pool[0]);
            prefab.SetActive(false);
            Set(poolingManager, pool[1], prefab);
            // The sound pools leave their amount field unset.
            if (pool[2] != null)
                Set(poolingManager, pool[2], int.Parse(pool[3]));
            poolParents[pool[0]] = new GameObject(pool[0] + " Pool").transform;
            Set(poolingManager, pool[4], poolParents[pool[0]]);
        }
    }

    private void LoadPowerUpScreen()
    {
        powerUpReferences = Add<PowerUpReferences>("PowerUp Screen");
        // Grenade comes last so that indices 0 to 2 match the three Set calls below; the Grenade
        // card is given to no field of the screen.
        foreach (var type in new[] { PowerUps.ExtraHealth, PowerUps.Speed, PowerUps.ExtraDamage, PowerUps.Grenade })
        {
            var card = Add<PowerUpElement>(type + " Card");
            card.powerUpType = type;
            // The Grenade card gets no images, which is why code that reads card images checks for
            // null.
            if (type != PowerUps.Grenade)
            {
                card.powerUpImage = new GameObject(type + " Image");
                card.powerUpEarnedImage = new GameObject(type + " Earned Image");
                // Each earned image starts hidden.
                card.powerUpEarnedImage.SetActive(false);
            }

            powerUpCards.Add(card);
        }

        Set(powerUpReferences, "extraHealthPowerUp", powerUpCards[0]);
        Set(powerUpReferences, "speedPowerUp", powerUpCards[1]);
        Set(powerUpReferences, "extraDamagePowerUp", powerUpCards[2]);
        powerUpReferences.characterAnimator = Add<Animator>("Character");
        // An inactive character hides every weapon model below it in the hierarchy until the
        // screen activates it.
        powerUpReferences.characterAnimator.gameObject.SetActive(false);
        LoadWeapons(WeaponType.Pistol, PowerUps.SecondPistol, PowerUps.ThirdPistol);
        LoadWeapons(WeaponType.Rifle, PowerUps.SecondRifle, PowerUps.ThirdRifle);
    }

    /// <summary>
    /// Three weapons of the type, their models on the character, three slots showing them in order,
    /// and the gameplay image showing the default one, which has no lock overlay.
    /// </summary>
    private void LoadWeapons(WeaponType type, PowerUps second, PowerUps third)
    {
        string[] names = { type.ToString(), "Second " + type, "Third " + type };
        // The default weapon's unlock is default(PowerUps), which is ExtraHealth.
        PowerUps[] unlocks = { default, second, third };
        weapons[type] = new List<WeaponElement>();
        slotImages[type] = new List<Image>();
        slotTexts[type] = new List<Text>();
        for (var i = 0; i < names.Length; i++)
        {
            var weapon = Add<WeaponElement>(names[i]);
            weapon.powerUpType = unlocks[i];
            weapon.weaponPos = i;
            weapon.weaponName = names[i];
            // Sprite names run "pistol1" to "pistol3", or "rifle1" to "rifle3", for i from 0 to 2.
            weapon.weaponImage = new Sprite { name = type.ToString().ToLower() + (i + 1) };
            weapon.weaponModel = new GameObject(names[i] + " Model");
            // The parent setter adds the model to the character's children.
            weapon.weaponModel.transform.parent = powerUpReferences.characterAnimator.gameObject.transform;
            if (i > 0)
                weapon.lockOverlay = new GameObject(names[i] + " Lock");
            weapons[type].Add(weapon);
            // Slot i starts out showing weapon i.
            slotImages[type].Add(Add<Image>(type + " Slot " + i));
            slotImages[type][i].sprite = weapon.weaponImage;
            slotTexts[type].Add(Add<Text>(type + " Slot Text " + i));
            slotTexts[type][i].text = weapon.weaponName;
        }

        gameplayImages[type] = Add<Image>("Gameplay " + type);
        gameplayImages[type].sprite = weapons[type][0].weaponImage;
        // Field names are derived from the type: Pistol gives "pistols", "pistolsDefault",
        // "pistolImages", "pistolTexts" and "gameplayPistol".
        var field = type.ToString().ToLower();
        // Each of the two fields gets its own copy, so reordering one list leaves the other and
        // weapons[type] in load order.
        Set(powerUpReferences, field + "s", new List<WeaponElement>(weapons[type]));
        Set(powerUpReferences, field + "sDefault", new List<WeaponElement>(weapons[type]));
        // The slot lists are passed as they are, so whatever the screen writes to them is what the
        // example and the tests read back.
        Set(powerUpReferences, field + "Images", slotImages[type]);
        Set(powerUpReferences, field + "Texts", slotTexts[type]);
        Set(powerUpReferences, "gameplay" + type, gameplayImages[type]);
    }

    /// <summary>
    /// Each component gets its own new GameObject named after it, and is registered for Awake.
    /// </summary>
    private T Add<T>(string name) where T : Component, new()
    {
        var script = new GameObject(name).AddComponent<T>();
        scripts.Add(script);
        return script;
    }

    /// <summary>
    /// Only non-public instance fields are found. If a name matches no field, GetField returns null
    /// and the call throws, which stops the load. Public fields are set directly instead.
    /// </summary>
    private static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
