/*
 * Checks the pooling manager through a loaded scene. Its Awake registers it with Locator and fills
 * every pool under its parent. Each Get method hands out an inactive object, and grows its pool by
 * one clone of that pool's prefab only when every object is active.
 */
using UnityEngine;
using Xunit;

// The scripts share static state (PlayerPrefs, Locator, AnalyticsManager.Instance).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PoolingManagerTests
{
    [Fact]
    public void AwakeRegistersTheManagerAndPreMakesEachPoolUnderItsParent()
    {
        var scene = Scene.Load();

        Assert.Same(scene.poolingManager, Locator.Get<PoolingManager>());
        Assert.True(scene.poolingManager.IsPoolInitialized);
        // The table's amounts apply: Bullet has 1 and Hit has 2; ArrowSFX has no amount yet still
        // holds one object.
        Assert.Equal(1, scene.poolParents["Bullet"].childCount);
        Assert.Equal(2, scene.poolParents["Hit"].childCount);
        Assert.Equal(1, scene.poolParents["ArrowSFX"].childCount);
    }

    [Fact]
    public void GetHandsOutAnInactiveBulletUntilAllAreActiveThenGrowsByOne()
    {
        var scene = Scene.Load();
        var manager = Locator.Get<PoolingManager>();
        var parent = scene.poolParents["Bullet"];

        // Get does not activate what it hands out, so the same inactive bullet comes back until
        // the caller activates it.
        var first = manager.GetBullet();
        Assert.False(first.activeSelf);
        Assert.Same(first, manager.GetBullet());
        first.SetActive(true);
        // With the only bullet active, Get grows the pool to 2.
        var grown = manager.GetBullet();
        Assert.NotSame(first, grown);
        Assert.Equal(2, parent.childCount);
        Assert.Same(parent, grown.transform.parent);
        grown.SetActive(true);
        // A freed object is reused before the pool grows again.
        first.SetActive(false);
        Assert.Same(first, manager.GetBullet());
        Assert.Equal(2, parent.childCount);
    }

    [Fact]
    public void EveryGetGrowsItsOwnPoolWithItsOwnPrefab()
    {
        var scene = Scene.Load();
        foreach (var pool in scene.poolParents)
        {
            var parent = pool.Value;
            // Activating every object forces each Get to grow its pool.
            for (var i = 0; i < parent.childCount; i++)
                parent.GetChild(i).gameObject.SetActive(true);
            var size = parent.childCount;

            var got = (GameObject) typeof(PoolingManager).GetMethod("Get" + pool.Key)
                .Invoke(scene.poolingManager, null);

            Assert.Equal(size + 1, parent.childCount);
            Assert.Same(parent, got.transform.parent);
            // The name proves the clone came from this pool's own prefab, for example
            // "Hit(Clone)".
            Assert.Equal(pool.Key + "(Clone)", got.name);
            Assert.False(got.activeSelf);
        }
    }
}
