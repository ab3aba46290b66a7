using HellTap.PoolKit;
using UnityEngine;

/// <summary>
/// The object pools of the gameplay scene and the level editor, with a prefab for every name that
/// the code and the level files spawn. Lanes sit at heights 2.5, 6.5 and 10.5; walls stand on the
/// track (y 0) and span all three lanes; the collision code decides by tag, height and roll.
/// </summary>
public static partial class Scenes {
    const float Lower = 2.5f, Middle = 6.5f, Upper = 10.5f;

    /// <summary>"ParticlePool", "ProjectilePool", "LevelItemsPool" and "EnvironmentPool".</summary>
    public static void AddPools() {
        AddPool("ParticlePool",
            Particles("BulletHitParticles", 0.3f),
            Particles("DestructibleObstacleParticles", 1f),
            Particles("EggDestructionParticles", 1f),
            Particles("PickUpGreenGemParticleEffect", 0.5f),
            Particles("TowerDestructionParticles", 1f),
            Particles("PlaneDestructionParticles", 1.5f));

        AddPool("ProjectilePool",
            // The player's shots: 80 units a second for 1 s, stopped by walls outside their gap.
            Bullet("PlayerBullet", "PlayerBullet", null, 8, 1, new Vector3(0.5f, 0.5f, 2), true),
            // The tri-level boss's shots fly back toward the player; a hit kills ("Bullet").
            Bullet("TriLevelBossBullet", "Bullet", "Enemy", -3, 4, new Vector3(1.5f, 1.5f, 3), false));

        var items = new System.Collections.Generic.List<GameObject>();
        string[] lanes = { "Lower", "Mid", "Upper" };
        string[] codes = { "L", "M", "U" };
        string[] levels = { "Lower", "Middle", "Upper" };
        float[] heights = { Lower, Middle, Upper };
        for (int i = 0; i < 3; i++) {
            // A wall with a gap in one lane, flat (H) or on its side (V).
            items.Add(Wall("Block" + lanes[i] + "Horizontal", codes[i] + "H"));
            items.Add(Wall("Block" + lanes[i] + "Vertical", codes[i] + "V"));
            items.Add(DestructionBlock(levels[i] + "DestructionBlock", heights[i]));
            items.Add(ShootableBlock(levels[i] + "ShootableBlock", heights[i]));
            // The block boss's shots: a gap wall flying toward the player, centred on the boss.
            foreach (string dir in new[] { "H", "V" }) {
                GameObject p = Item("Projectile" + codes[i] + dir, codes[i] + dir, "Towers", Vector3.zero, new Vector3(16, 30, 2), false);
                BulletBehaviour(p, -3, 4);
                items.Add(Done(p));
            }
        }
        items.Add(GreenGem());
        items.Add(Tower());
        items.Add(Grinder());
        items.Add(MoveableGrinder());
        items.Add(Egg());
        items.Add(IndestructibleBlock());
        items.Add(Ghost());
        foreach (string trigger in new[] { "SectionStartTrigger", "SectionEndTrigger", "TimerStartTrigger", "TimerEndTrigger" }) {
            GameObject t = Item(trigger, trigger, null, new Vector3(0, 7, 0), new Vector3(40, 20, 1), false);
            // The start trigger's first child is the marker shown on a level's first section.
            if (trigger == "SectionStartTrigger") Mesh(Node("StartMarker", t.transform, new Vector3(0, 14, 0)));
            items.Add(Done(t));
        }
        AddPool("LevelItemsPool", items.ToArray());

        AddPool("EnvironmentPool",
            Scenery("Ground", new Vector3(30, 0.2f, 40), false),
            Rock(Scenery("CanyonRock", new Vector3(12, 10, 20), false)),
            Scenery("OceanRock", new Vector3(10, 6, 20), true));
    }

    static void AddPool(string name, params GameObject[] prefabs) {
        Pool pool = Node(name).AddComponent<Pool>();
        pool.poolName = name;
        pool.prefabs = prefabs;
    }

    /// <summary>Marks a built object as a prefab (an asset the pools clone).</summary>
    static GameObject Done(GameObject go) {
        Engine.MakePrefab(go);
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size) {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    static GameObject Mesh(GameObject go) {
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A level item: tag, layer (null keeps Default) and a box collider on the root, which
    /// the editor grabs and links to its obstacle (EditorObstacleController).</summary>
    static GameObject Item(string name, string tag, string layer, Vector3 center, Vector3 size, bool editable = true) {
        GameObject go = new GameObject(name);
        go.tag = tag;
        if (layer != null) go.layer = LayerMask.NameToLayer(layer);
        if (size != Vector3.zero) Box(go, center, size);
        if (editable) go.AddComponent<EditorObstacleController>();
        return go;
    }

    /// <summary>A root on the track whose hit part is a child (the code hides what it hits, so the
    /// root's RecyclableObstacleController shows it again on reuse).</summary>
    static GameObject Holder(string name, string partName, string tag, string layer, Vector3 pos, Vector3 size) {
        GameObject root = Item(name, "Untagged", null, Vector3.zero, Vector3.zero);
        root.AddComponent<RecyclableObstacleController>();
        GameObject part = Mesh(Node(partName, root.transform, pos));
        part.tag = tag;
        part.layer = LayerMask.NameToLayer(layer);
        Box(part, Vector3.zero, size);
        return root;
    }

    static GameObject Particles(string name, float duration) {
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleSystem>().duration = duration;
        go.AddComponent<ParticleSystemAutoDestroy>();
        return Done(go);
    }

    /// <summary>BulletController (speed in tens of units a second, negative toward the player) with
    /// the trail it clears on despawn.</summary>
    static void BulletBehaviour(GameObject go, float speed, float life) {
        go.AddComponent<TrailRenderer>();
        BulletController bullet = go.AddComponent<BulletController>();
        bullet.bulletSpeed = speed;
        bullet.bulletLifeSpan = life;
    }

    static GameObject Bullet(string name, string tag, string layer, float speed, float life, Vector3 size, bool player) {
        GameObject go = Item(name, tag, layer, Vector3.zero, size, false);
        Mesh(go);
        BulletBehaviour(go, speed, life);
        if (player) {
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.isKinematic = true;
            go.AddComponent<PlayerBulletCollisionController>();
        }
        return Done(go);
    }

    /// <summary>A gap wall: the tag (LH ... UV) names the lane and roll that pass.</summary>
    static GameObject Wall(string name, string tag) {
        GameObject go = Item(name, tag, "Towers", new Vector3(0, 6.5f, 0), new Vector3(16, 13, 2));
        Mesh(Node("Wall", go.transform));
        return Done(go);
    }

    /// <summary>A block in one lane that only a boost smashes.</summary>
    static GameObject DestructionBlock(string name, float height) =>
        Done(Holder(name, "Block", "DestructibleObstacle", "Towers", new Vector3(0, height, 0), new Vector3(10, 3.5f, 2)));

    /// <summary>A wall (tag Obstacle, Default layer so shots pass it) with a block in one lane two
    /// levels below it; shooting the block twice disables the wall's collider (which nothing enables
    /// again: a reused wall comes back with its block but open).</summary>
    static GameObject ShootableBlock(string name, float height) {
        GameObject go = Item(name, "Obstacle", null, new Vector3(0, 6.5f, 0), new Vector3(16, 13, 2));
        GameObject blocks = Node("Blocks", go.transform);
        blocks.AddComponent<RecyclableObstacleController>();
        GameObject block = Mesh(Node("ShootableBlock", blocks.transform, new Vector3(0, height, 0)));
        block.tag = "ShootableObstacle";
        block.layer = LayerMask.NameToLayer("Towers");
        Box(block, Vector3.zero, new Vector3(6, 3.5f, 1));
        block.AddComponent<ShootableBlockController>().originalColor = new Color(0.8f, 0.3f, 0.2f, 1);
        return Done(go);
    }

    static GameObject GreenGem() {
        GameObject go = Item("GreenGem", "GreenGem", null, Vector3.zero, new Vector3(2, 2, 2));
        Spin(Mesh(Node("Gem", go.transform)), new Vector3(0, 1, 0), 90);
        return Done(go);
    }

    static void Spin(GameObject go, Vector3 axis, float speed) {
        Rotator r = go.AddComponent<Rotator>();
        r.rotation = axis;
        r.rotationSpeed = speed;
    }

    /// <summary>A tower block in one lane; hitting it crashes.</summary>
    static GameObject Tower() {
        GameObject go = Item("Tower", "Obstacle", "Towers", Vector3.zero, new Vector3(4, 3, 4));
        Mesh(Node("TowerMesh", go.transform));
        return Done(go);
    }

    static GameObject Grinder() {
        GameObject go = Item("Grinder", "Grinder", "Towers", Vector3.zero, new Vector3(4, 3, 1.5f));
        Spin(Mesh(Node("Blade", go.transform)), new Vector3(0, 0, 1), 360);
        return Done(go);
    }

    /// <summary>A grinder (first child) that rides up and down the lanes once the player is near;
    /// the root stands on the track and carries the collider the editor grabs.</summary>
    static GameObject MoveableGrinder() {
        GameObject go = Item("MoveableGrinder", "MoveableGrinder", null, new Vector3(0, 7, 0), new Vector3(6, 14, 1));
        GameObject grinder = Node("Grinder", go.transform);
        grinder.tag = "Grinder";
        grinder.layer = LayerMask.NameToLayer("Towers");
        Box(grinder, Vector3.zero, new Vector3(4, 3, 1.5f));
        Spin(Mesh(Node("Blade", grinder.transform)), new Vector3(0, 0, 1), 360);
        MoveableGrinderController mover = go.AddComponent<MoveableGrinderController>();
        mover.grinder = grinder;
        mover.movingSpeed = 8;
        return Done(go);
    }

    /// <summary>An egg in one lane: a boost smashes it for a fragment, else it crashes.</summary>
    static GameObject Egg() {
        GameObject go = Holder("Egg", "Shell", "Egg", "Towers", Vector3.zero, new Vector3(3, 3, 3));
        go.transform.GetChild(0).gameObject.AddComponent<ShakerRotator>();
        return Done(go);
    }

    static GameObject IndestructibleBlock() =>
        Done(Holder("IndestructibleBlock", "Block", "IndestructibleObstacle", "Towers", Vector3.zero, new Vector3(6, 3, 3)));

    /// <summary>A ghost that floats up and down through the lanes.</summary>
    static GameObject Ghost() {
        GameObject go = Item("Ghost", "Obstacle", "Towers", Vector3.zero, new Vector3(3, 3, 3));
        Mesh(go);
        go.AddComponent<GhostController>();
        go.AddComponent<Floater>();
        return Done(go);
    }

    /// <summary>Floor tiles and theme rocks: their length is the renderer's (unit cube scaled).</summary>
    /// <summary>A canyon rock lies at a random angle, each one its own.</summary>
    static GameObject Rock(GameObject go) {
        go.AddComponent<Rotator>().randomStartRotation = true;
        return go;
    }

    static GameObject Scenery(string name, Vector3 scale, bool floating) {
        GameObject go = Mesh(new GameObject(name));
        go.transform.localScale = scale;
        if (floating) go.AddComponent<Floater>();
        return Done(go);
    }
}
