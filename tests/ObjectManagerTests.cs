/*
 * Tests the static resource cache and the SafeOperations helpers inside the engine harness. The
 * constructor sets the cache to a new list, so every fact starts empty. Resources load through
 * LoadResource(path, name). A cached entry is found again by name alone. A missing one returns
 * null and is reported on every call. ClearResources unloads the cached entries, and after a frame
 * the next load returns a new object. The SafeOperations facts cover three things: creating
 * objects with a parent or component types, cloning under a parent, and destroying, which takes
 * effect once a frame has run.
 */
using System.Collections.Generic;
using MagneticScrollView;
using UnityEngine;
using Xunit;

public class ObjectManagerTests : EngineTest {
    // The cache is static: each test starts with an empty one.
    public ObjectManagerTests() { ObjectManager.Resource = new List<Object>(); }

    [Fact]
    public void LoadsAResourceOnceAndReusesIt() {
        var level = ObjectManager.LoadResource("Levels/", "Level1") as TextAsset;
        Assert.Contains("\"Level1\"", level.text);
        // Found by name in the cache: the path is not read again.
        Assert.Same(level, ObjectManager.LoadResource("", "Level1"));
    }

    [Fact]
    public void MissingResourceIsNullReportedAndLookedUpAgain() {
        Assert.Null(ObjectManager.LoadResource("Levels/", "Nowhere"));
        Assert.Null(ObjectManager.LoadResource("Levels/", "Nowhere"));
        // The message appears twice because a miss is not cached, so the second lookup reports
        // again.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Output, "ObjectManager: Nowhere hasn't been loaded before").Count);
    }

    [Fact]
    public void ClearedResourcesAreUnloadedAndLoadedAfresh() {
        Object first = ObjectManager.LoadResource("", "levels");
        ObjectManager.ClearResources();
        Engine.Frame();
        Assert.Contains("ObjectManager: Resources cleared.", Output);
        // Unity's overloaded == is true for a destroyed object even though the reference is still
        // held.
        Assert.True(first == null);
        Assert.NotSame(first, ObjectManager.LoadResource("", "levels"));
    }

    [Fact]
    public void SafeOperationsCreateAndParentObjects() {
        GameObject root = SafeOperations.NewGameObject("Root");
        root.transform.position = new Vector3(5, 0, 0);
        GameObject child = SafeOperations.NewGameObject("Child", root.transform);
        GameObject box = SafeOperations.NewGameObject("Box", typeof(BoxCollider));

        Assert.Null(root.transform.parent);
        Assert.Same(root.transform, child.transform.parent);
        // The child is created at its parent's origin, so its world position equals the parent's
        // (5, 0, 0).
        Assert.Equal(new Vector3(5, 0, 0), child.transform.position);
        Assert.NotNull(box.GetComponent<BoxCollider>());
        // SafeAddComponent returns the component it added, the same one GetComponent then finds.
        Assert.Same(box.SafeAddComponent<AudioSource>(), box.GetComponent<AudioSource>());
    }

    [Fact]
    public void SafeOperationsCloneUnderAParentKeepingLocalPlacementAndDestroy() {
        GameObject parent = SafeOperations.NewGameObject("Parent");
        parent.transform.position = new Vector3(5, 0, 0);
        GameObject template = SafeOperations.NewGameObject("Template", typeof(BoxCollider));
        template.transform.position = new Vector3(1, 2, 3);

        GameObject clone = SafeOperations.Instantiate(template, parent.transform);
        Assert.Same(parent.transform, clone.transform.parent);
        // The template's (1, 2, 3) is kept as the local placement under the parent at x 5, giving
        // (1 + 5, 2, 3) = (6, 2, 3).
        Assert.Equal(new Vector3(6, 2, 3), clone.transform.position);
        Assert.NotNull(clone.GetComponent<BoxCollider>());

        SafeOperations.Destroy(clone);
        Engine.Frame();
        Assert.True(clone == null);
        // Destroying the clone also removes it from the parent's children.
        Assert.Equal(0, parent.transform.childCount);
    }
}
