// The host's part, which the engine did from its scenes: makes the prefabs, registers the scene
// builder as level 0, loads it and runs the input script from stdin. No game logic is here.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Walls get this layer, and every raycast mask below is 1 &lt;&lt; 8 = 256, so the wall tile's
    /// layer and the masks must change together or the casts stop seeing walls.
    /// </summary>
    const int WallsLayer = 8;

    static void Main(string[] args)
    {
        // Only `editor` alone or `game` with a level file path is accepted; any other arguments
        // print the usage and exit with code 2 before a level is built, and in game mode a missing
        // file throws from File.ReadAllText here.
        if (args.Length == 1 && args[0] == "editor") Editor();
        else if (args.Length == 2 && args[0] == "game") Game(File.ReadAllText(args[1]));
        else
        {
            Console.Error.WriteLine("usage: host editor | host game LEVEL");
            Environment.Exit(2);
        }
        // Each mode adds exactly one builder, so index 0 is the chosen mode's scene; Run builds
        // any pending level before it reads its first command from stdin.
        Application.LoadLevel(0);
        Engine.Run(Console.In);
    }

    static GameObject Camera(float orthographicSize)
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // Turning 90 degrees about x makes the camera's forward (0, 0, 1) become (0, -1, 0), so it
        // looks straight down onto the x–z plane.
        camera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        camera.AddComponent<Camera>().orthographicSize = orthographicSize;
        return camera;
    }

    static GameObject Tile(string name, float size)
    {
        var tile = new GameObject(name);
        // The mesh carries only bounds: a flat size-by-size square in x and z with no height.
        tile.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds { size = new Vector3(size, 0, size) } };
        tile.AddComponent<Renderer>();
        return tile;
    }

    static void Editor()
    {
        var tile = Tile("Tile", 10);
        // Nine materials: Wall1 to Wall8 at indices 0 to 7 and Ship at index 8.
        var materials = Enumerable.Range(1, 8).Select(i => new Material("Wall" + i)).Append(new Material("Ship")).ToArray();
        // One 1×1 texture per iconType name, in enum order; the name matters because the toolbar
        // matches a clicked name against each image's name.
        var icons = Enum.GetNames(typeof(iconType)).Select(name => new Texture2D(1, 1) { name = name }).ToArray();
        var skin = new GUISkin();
        // The lambda runs on each load of level 0, so the camera and its scripts are made new each
        // time, while the tile, materials, icons and skin made above are shared by every load.
        Engine.levels.Add(() =>
        {
            var camera = Camera(120);
            camera.transform.position = new Vector3(135, 100, -125);
            var editor = camera.AddComponent<LevelEditor>();
            editor.tilePrefab = tile;
            editor.tileMaterials = materials;
            var gui = camera.AddComponent<EditorGUI>();
            gui.icons = icons;
            gui.toolbarSkin = skin;
        });
    }

    static GameObject Prefab(string name, string tag, float radius, bool isTrigger = false)
    {
        var prefab = new GameObject(name) { tag = tag };
        var collider = prefab.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return prefab;
    }

    static void Child(GameObject parent, string name, Vector3 position)
    {
        var child = new GameObject(name);
        child.AddComponent<Renderer>();
        child.transform.parent = parent.transform;
        child.transform.position = position;
    }

    static AudioSource Audio(GameObject owner, string clip, float volume)
    {
        var audio = owner.AddComponent<AudioSource>();
        audio.clip = new AudioClip { name = clip };
        audio.volume = volume;
        return audio;
    }

    static void Game(string levelText)
    {
        // Walls are 4-unit tiles whose trigger box has the same flat 4 by 4 footprint, and they
        // sit on the walls layer so the masked casts find them.
        var wall = Tile("Wall", 4);
        wall.layer = WallsLayer;
        var box = wall.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 0, 4);
        box.isTrigger = true;
        var wallMaterials = Enumerable.Range(1, 8).Select(i =>
        {
            var texture = new Texture2D(8, 8, TextureFormat.ARGB32);
            // Fills all 64 pixels: p % 8 is the column and p / 8 the row, so p = 9 sets pixel (1,
            // 1).
            for (int p = 0; p < 64; p++) texture.SetPixel(p % 8, p / 8, Color.white);
            return new Material("Wall" + i) { mainTexture = texture };
        }).ToArray();

        var bullet = Prefab("Bullet", "bullet", 0.2f);
        bullet.AddComponent<Rigidbody>().mass = 0.1f;
        bullet.AddComponent<Renderer>().material = new Material("Bullet");
        var bulletControl = bullet.AddComponent<BulletControl>();
        bulletControl.shootSound = new AudioClip { name = "shot" };
        bulletControl.layerMask = 1 << WallsLayer;
        bullet.AddComponent<RaycastCheck>().layerMask = 1 << WallsLayer;
        // One empty object serves as the explosion prefab for the ship, both enemies and the
        // turret.
        var explosion = new GameObject("Explosion");

        var ship = Prefab("Ship", "Player", 1);
        ship.AddComponent<Rigidbody>();
        Audio(ship, "thrust", 0);
        var shipControl = ship.AddComponent<ShipControl>();
        shipControl.bullet = bullet;
        shipControl.explosion = explosion;
        ship.AddComponent<RaycastCheck>().layerMask = 1 << WallsLayer;
        // Four raycast points sit 0.8 out along +x, -x, +z and -z, inside the ship's radius-1
        // collider; as the prefab is at the origin with no rotation, these world positions are
        // also their local offsets.
        foreach (var (x, z) in new[] { (0.8f, 0f), (-0.8f, 0f), (0f, 0.8f), (0f, -0.8f) })
            Child(ship, "RaycastPoint", new Vector3(x, 0, z));

        var enemyTrigger = Prefab("EnemyTrigger", "trigger", 12, true);
        enemyTrigger.AddComponent<EnemyTrigger>();
        enemyTrigger.AddComponent<ShootBullet>().bullet = bullet;
        var enemy = Prefab("Enemy", "enemy", 1);
        var enemyScript = enemy.AddComponent<Enemy>();
        // The enemy holds the EnemyTrigger component of the separate trigger prefab; unlike the
        // turret's trigger, that prefab is not parented, so cloning the enemy does not clone it.
        enemyScript.trigger = enemyTrigger.GetComponent<EnemyTrigger>();
        enemyScript.explosion = explosion;
        enemy.AddComponent<LookAhead>().layerMask = 1 << WallsLayer;
        // LookPoint is 2.5 ahead on +z, past the enemy's radius-1 collider.
        Child(enemy, "LookPoint", new Vector3(0, 0, 2.5f));

        var simpleTrigger = Prefab("SimpleEnemyTrigger", "trigger", 12, true);
        simpleTrigger.AddComponent<SimpleEnemyTrigger>();
        var simpleEnemy = Prefab("SimpleEnemy", "enemy", 1);
        var simpleScript = simpleEnemy.AddComponent<SimpleEnemy>();
        simpleScript.trigger = simpleTrigger.GetComponent<SimpleEnemyTrigger>();
        simpleScript.explosion = explosion;

        var turret = Prefab("Turret", "Untagged", 1.5f);
        turret.AddComponent<Turret>().explosion = explosion;
        var turretTrigger = Prefab("TurretTrigger", "trigger", 15, true);
        turretTrigger.AddComponent<TurretTrigger>();
        turretTrigger.AddComponent<ShootBullet>().bullet = bullet;
        // Parenting the trigger under the turret makes Instantiate clone it along with the turret,
        // since cloning walks the children.
        turretTrigger.transform.parent = turret.transform;

        var savePoint = Prefab("SavePoint", "trigger", 2, true);
        savePoint.AddComponent<Renderer>().material = new Material("SavePoint") { color = new Color(0.5f, 0, 0) };
        Audio(savePoint, "save", 1);
        savePoint.AddComponent<SavePoint>();

        // Objects made inside this builder join the scene, because a level load sets Engine.loaded
        // before the builder runs.
        Engine.levels.Add(() =>
        {
            var level = new GameObject("Level");
            level.AddComponent<Manager>().shipPrefab = ship.transform;
            var levelLoad = level.AddComponent<LevelLoad>();
            levelLoad.levelData = new TextAsset(levelText);
            levelLoad.wallPrefab = wall.transform;
            levelLoad.wallMaterials = wallMaterials;
            // The order here gives each prefab its index in objectPrefabs: ship 0, enemy 1, simple
            // enemy 2, turret 3, save point 4.
            levelLoad.objectPrefabs = new[] { ship, enemy, simpleEnemy, turret, savePoint }.Select(o => o.transform).ToArray();
            // A closer camera than the editor's (orthographic size 30 rather than 120), carrying
            // FollowObject.
            Camera(30).AddComponent<FollowObject>();
            var fps = new GameObject("FPS");
            fps.AddComponent<GUIText>();
            fps.AddComponent<FPSCounter>();
        });
    }
}
