/*
 * Keeps preloaded, reusable GameObject instances for fourteen kinds of bullets, sound effects and
 * visual effects, so gameplay can reuse them instead of instantiating on demand. Awake registers
 * the component and calls FillPool. FillPool builds one list per kind by instantiating that kind's
 * prefab a configured number of times under a configured parent. Each Get method returns the first
 * instance in its list that is inactive in the hierarchy; when every instance is busy, it
 * instantiates, appends and returns a new one. Callers claim an instance by activating it and
 * release it by deactivating it, since the pool never changes an instance's active state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolingManager : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for the bullet pool. Each kind below pairs a prefab with a Transform that
    /// becomes the parent of every clone of that kind.
    /// </summary>
    [SerializeField] [Header("Bullet")] private GameObject bullet;
    /// <summary>
    /// Number of bullets created up front. Zero leaves the list empty, so it grows only through
    /// GetBullet. This same value also sizes the bullet-SFX, arrow-SFX and heavy-bullet-SFX pools.
    /// </summary>
    [SerializeField] private int bulletPoolAmount = 0;
    [SerializeField] private Transform bulletPoolParent;

    /// <summary>
    /// Has no count of its own: FillPool preloads this pool with bulletPoolAmount clones, one per
    /// preloaded bullet.
    /// </summary>
    [SerializeField] [Header("Bullet-SFX")] private GameObject bulletSFX;
    [SerializeField] private Transform bulletSFXPoolParent;

    [SerializeField] [Header("FootSteps")] private GameObject footStep;
    [SerializeField] private int footStepsPoolAmount = 0;
    [SerializeField] private Transform footStepsPoolParent;

    [Header("Landing")] [SerializeField] private GameObject landing;
    [SerializeField] private int landingPoolAmount = 0;

    [SerializeField] private Transform landingPoolParent;

    [Header("Hit")] [SerializeField] private GameObject hit;
    [SerializeField] private int hitPoolAmount = 0;
    [SerializeField] private Transform hitPoolParent;

    [Header("Dead")] [SerializeField] private GameObject dead;
    [SerializeField] private int deadPoolAmount = 0;
    [SerializeField] private Transform deadPoolParent;

    [Header("Jump")] [SerializeField] private GameObject jump;
    [SerializeField] private int jumpPoolAmount = 0;
    [SerializeField] private Transform jumpPoolParent;

    [SerializeField] [Header("Shell")] private GameObject shell;
    [SerializeField] private int shellPoolAmount = 0;
    [SerializeField] private Transform shellPoolParent;

    [SerializeField] [Header("Effect")] private GameObject effect;
    [SerializeField] private int effectPoolAmount = 0;
    [SerializeField] private Transform effectPoolParent;

    [Header("BloodEffect")] [SerializeField]
    private GameObject bloodEffect;

    [SerializeField] private int bloodEffectPoolAmount = 0;
    [SerializeField] private Transform bloodEffectPoolParent;

    [Header("Arrow Bullet")] [SerializeField]
    private GameObject arrowBullet;

    [SerializeField] private int arrowBulletPoolAmount = 0;
    [SerializeField] private Transform arrowBulletPoolParent;

    [SerializeField] [Header("Heavy Bullet")]
    private GameObject heavyBullet;

    [SerializeField] private int heavyBulletPoolAmount = 0;
    [SerializeField] private Transform heavyBulletPoolParent;

    /// <summary>
    /// Like the other SFX pools, this is preloaded with bulletPoolAmount clones rather than a
    /// separate amount.
    /// </summary>
    [SerializeField] [Header("Arrow Bullet-SFX")]
    private GameObject arrowBulletSFX;

    [SerializeField] private Transform arrowBulletSFXPoolParent;

    [SerializeField] [Header("Heavy Bullet-SFX")]
    private GameObject heavyBulletSFX;

    [SerializeField] private Transform heavyBulletSFXPoolParent;

    /// <summary>
    /// Awake runs before any Start, so components that look this manager up in Start find filled
    /// pools. The Get methods dereference the lists and would throw NullReferenceException if
    /// called before FillPool.
    /// </summary>
    private void Awake()
    {
        Locator.Add<PoolingManager>(this, false);
        FillPool();
    }

    /// <summary>
    /// Each list is replaced, not cleared. A second call leaves the earlier clones in the scene
    /// under their parents, no longer handed out, and adds a full new set. Clones keep the prefab's
    /// active state, so a prefab must be saved inactive for its preloaded clones to count as free.
    /// IsPoolInitialized is set only after the last list is filled.
    /// </summary>
    public void FillPool()
    {
        bulletPool = new List<GameObject>();
        // With bulletPoolAmount 5 this creates five bullets; zero or a negative amount skips the
        // loop and leaves an empty list.
        for (var i = 0; i < bulletPoolAmount; i++)
            bulletPool.Add(
                Instantiate(bullet, bulletPoolParent));
        bulletSFXPool = new List<GameObject>();
        for (var i = 0; i < bulletPoolAmount; i++)
            bulletSFXPool.Add(
                Instantiate(bulletSFX, bulletSFXPoolParent));
        footStepsPool = new List<GameObject>();
        for (var i = 0; i < footStepsPoolAmount; i++)
            footStepsPool.Add(
                Instantiate(footStep,
                    footStepsPoolParent));
        landingPool = new List<GameObject>();
        for (var i = 0; i < landingPoolAmount; i++)
            landingPool.Add(
                Instantiate(landing,
                    landingPoolParent));
        hitPool = new List<GameObject>();
        for (var i = 0; i < hitPoolAmount; i++)
            hitPool.Add(Instantiate(hit,
                hitPoolParent));
        deadPool = new List<GameObject>();
        for (var i = 0; i < deadPoolAmount; i++)
            deadPool.Add(Instantiate(dead,
                deadPoolParent));
        jumpPool = new List<GameObject>();
        for (var i = 0; i < jumpPoolAmount; i++)
            jumpPool.Add(Instantiate(jump,
                jumpPoolParent));
        shellPool = new List<GameObject>();
        for (var i = 0; i < shellPoolAmount; i++)
            shellPool.Add(Instantiate(shell,
                shellPoolParent));
        effectPool = new List<GameObject>();
        for (var i = 0; i < effectPoolAmount; i++)
            effectPool.Add(Instantiate(effect,
                effectPoolParent));
        bloodEffectPool = new List<GameObject>();
        for (var i = 0; i < bloodEffectPoolAmount; i++)
            bloodEffectPool.Add(Instantiate(bloodEffect,
                bloodEffectPoolParent));
        arrowPool = new List<GameObject>();
        for (var i = 0; i < arrowBulletPoolAmount; i++)
            arrowPool.Add(Instantiate(arrowBullet,
                arrowBulletPoolParent));
        heavyBulletPool = new List<GameObject>();
        for (var i = 0; i < heavyBulletPoolAmount; i++)
            heavyBulletPool.Add(Instantiate(heavyBullet,
                heavyBulletPoolParent));
        // Sized by bulletPoolAmount, not arrowBulletPoolAmount. With 5 bullets and 2 arrows
        // configured, there are still 5 arrow-SFX clones.
        arrowBulletSFXPool = new List<GameObject>();
        for (var i = 0; i < bulletPoolAmount; i++)
            arrowBulletSFXPool.Add(
                Instantiate(arrowBulletSFX, arrowBulletSFXPoolParent));
        heavyBulletSFXPool = new List<GameObject>();
        for (var i = 0; i < bulletPoolAmount; i++)
            heavyBulletSFXPool.Add(
                Instantiate(heavyBulletSFX, heavyBulletSFXPoolParent));
        IsPoolInitialized = true;
    }

    /// <summary>
    /// Scans from index 0 and returns the first bullet whose activeInHierarchy is false. The result
    /// is not activated here, so two calls without the caller activating the first return the same
    /// instance. If the parent Transform is inactive, every child reads as free.
    /// </summary>
    public GameObject GetBullet()
    {
        for (var i = 0; i < bulletPool.Count; i++)
            if (!bulletPool[i].activeInHierarchy)
                return bulletPool[i];
        // Every bullet is busy, so the pool grows by one and the clone at the last index is
        // returned. Example: three preloaded bullets that are all active produce a fourth at index
        // 3. The list never shrinks.
        bulletPool.Add(Instantiate(bullet, bulletPoolParent));
        return bulletPool[bulletPool.Count - 1];
    }

    /// <summary>
    /// Uses the same scan-then-grow pattern as GetBullet. Every Get method below differs only in
    /// the list, prefab and parent it uses.
    /// </summary>
    public GameObject GetBulletSFX()
    {
        for (var i = 0; i < bulletSFXPool.Count; i++)
            if (!bulletSFXPool[i].activeInHierarchy)
                return bulletSFXPool[i];
        bulletSFXPool.Add(Instantiate(bulletSFX, bulletSFXPoolParent));
        return bulletSFXPool[bulletSFXPool.Count - 1];
    }

    public GameObject GetFootStep()
    {
        for (var i = 0; i < footStepsPool.Count; i++)
            if (!footStepsPool[i].activeInHierarchy)
                return footStepsPool[i];
        footStepsPool.Add(Instantiate(footStep,
            footStepsPoolParent));
        return footStepsPool[footStepsPool.Count - 1];
    }

    public GameObject GetLanding()
    {
        for (var i = 0; i < landingPool.Count; i++)
            if (!landingPool[i].activeInHierarchy)
                return landingPool[i];
        landingPool.Add(
            Instantiate(landing, landingPoolParent));
        return landingPool[landingPool.Count - 1];
    }

    public GameObject GetHit()
    {
        for (var i = 0; i < hitPool.Count; i++)
            if (!hitPool[i].activeInHierarchy)
                return hitPool[i];
        hitPool.Add(Instantiate(hit, hitPoolParent));
        return hitPool[hitPool.Count - 1];
    }

    public GameObject GetDead()
    {
        for (var i = 0; i < deadPool.Count; i++)
            if (!deadPool[i].activeInHierarchy)
                return deadPool[i];
        deadPool.Add(Instantiate(dead, deadPoolParent));
        return deadPool[deadPool.Count - 1];
    }

    public GameObject GetJump()
    {
        for (var i = 0; i < jumpPool.Count; i++)
            if (!jumpPool[i].activeInHierarchy)
                return jumpPool[i];
        jumpPool.Add(Instantiate(jump, jumpPoolParent));
        return jumpPool[jumpPool.Count - 1];
    }

    public GameObject GetShell()
    {
        for (var i = 0; i < shellPool.Count; i++)
            if (!shellPool[i].activeInHierarchy)
                return shellPool[i];
        shellPool.Add(
            Instantiate(shell, shellPoolParent));
        return shellPool[shellPool.Count - 1];
    }

    public GameObject GetEffect()
    {
        for (var i = 0; i < effectPool.Count; i++)
            if (!effectPool[i].activeInHierarchy)
                return effectPool[i];
        effectPool.Add(
            Instantiate(effect, effectPoolParent));
        return effectPool[effectPool.Count - 1];
    }

    public GameObject GetBloodEffect()
    {
        for (var i = 0; i < bloodEffectPool.Count; i++)
            if (!bloodEffectPool[i].activeInHierarchy)
                return bloodEffectPool[i];
        bloodEffectPool.Add(Instantiate(bloodEffect,
            bloodEffectPoolParent));
        return bloodEffectPool[bloodEffectPool.Count - 1];
    }

    /// <summary>
    /// Reads and grows arrowPool, cloning arrowBullet under arrowBulletPoolParent.
    /// </summary>
    public GameObject GetArrow()
    {
        for (var i = 0; i < arrowPool.Count; i++)
            if (!arrowPool[i].activeInHierarchy)
                return arrowPool[i];
        arrowPool.Add(
            Instantiate(arrowBullet, arrowBulletPoolParent));
        return arrowPool[arrowPool.Count - 1];
    }

    public GameObject GetHeavyBullet()
    {
        for (var i = 0; i < heavyBulletPool.Count; i++)
            if (!heavyBulletPool[i].activeInHierarchy)
                return heavyBulletPool[i];
        heavyBulletPool.Add(Instantiate(heavyBullet,
            heavyBulletPoolParent));
        return heavyBulletPool[heavyBulletPool.Count - 1];
    }

    /// <summary>
    /// Grows independently of the arrow pool, so after heavy use it can hold more entries than
    /// bulletPoolAmount.
    /// </summary>
    public GameObject GetArrowSFX()
    {
        for (var i = 0; i < arrowBulletSFXPool.Count; i++)
            if (!arrowBulletSFXPool[i].activeInHierarchy)
                return arrowBulletSFXPool[i];
        arrowBulletSFXPool.Add(Instantiate(arrowBulletSFX,
            arrowBulletSFXPoolParent));
        return arrowBulletSFXPool[arrowBulletSFXPool.Count - 1];
    }

    public GameObject GetHeavyBulletSFX()
    {
        for (var i = 0; i < heavyBulletSFXPool.Count; i++)
            if (!heavyBulletSFXPool[i].activeInHierarchy)
                return heavyBulletSFXPool[i];
        heavyBulletSFXPool.Add(Instantiate(heavyBulletSFX,
            heavyBulletSFXPoolParent));
        return heavyBulletSFXPool[heavyBulletSFXPool.Count - 1];
    }

    /// <summary>
    /// One list per kind, created by FillPool and grown by its Get method; each is null until
    /// FillPool runs. Scan order favours low indices, so early entries are reused first.
    /// </summary>
    private List<GameObject> bulletPool;
    private List<GameObject> bulletSFXPool;
    private List<GameObject> footStepsPool;
    private List<GameObject> landingPool;
    private List<GameObject> hitPool;
    private List<GameObject> deadPool;
    private List<GameObject> jumpPool;
    private List<GameObject> shellPool;
    private List<GameObject> effectPool;
    private List<GameObject> bloodEffectPool;
    private List<GameObject> arrowPool;
    private List<GameObject> heavyBulletPool;
    private List<GameObject> arrowBulletSFXPool;
    private List<GameObject> heavyBulletSFXPool;

    /// <summary>
    /// True once FillPool has filled every pool.
    /// </summary>
    public bool IsPoolInitialized { get; private set; } = false;
}
