// The scene list by build index, as the Unity editor would hold it: each builder makes its
// scene's objects and wires the scripts' public fields. Art is left out: images, sprites and
// materials are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Parallel arrays: names[i] is the scene whose builder is all[i], and Program and
    /// Host.LoadScene rely on that index. A new scene needs an entry in both arrays at the same
    /// position.
    /// </summary>
    public static readonly string[] names = { "hunt", "loading", "royale", "pedometer", "vr", "recorder" };
    public static readonly Action[] all = { Hunt, Loading, Royale, Pedometer, Vr, Recorder };

    /// <summary>
    /// The parent is set before localPosition, so position is relative to the parent; with no
    /// parent it is the world position. The active flag is set last.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = position;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The RectTransform makes these objects UI elements: Show prints their anchor and RectOf casts
    /// their transform. Returns the added component, not the object.
    /// </summary>
    static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Names get their index appended, e.g. Many("Card", 9, ...) makes Card0 to Card8, all Images.
    /// </summary>
    static GameObject[] Many(string name, int count, Transform parent, bool active)
    {
        return Enumerable.Range(0, count).Select(i => Ui<Image>(name + i, parent, active).gameObject).ToArray();
    }

    /// <summary>0: the creature hunt through the back camera.</summary>
    public static void Hunt()
    {
        GameObject cam = Make("Camera", Vector3.zero);
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        CameraScript radar = cam.AddComponent<CameraScript>();

        // A child of the camera 50 units ahead, so it turns with the camera; Resizer gets both the
        // camera and this plane.
        GameObject quad = Make("BackWebCamera", new Vector3(0, 0, 50), cam.transform);
        quad.AddComponent<Renderer>();
        quad.AddComponent<BackWebCamera>().cam = camera;
        Resizer resizer = Make("Resizer", Vector3.zero).AddComponent<Resizer>();
        resizer.cam = camera;
        resizer.plane = quad;

        GameObject ui = new GameObject("UI", typeof(RectTransform));
        ui.tag = "UI";
        Transform radarPanel = Ui<Image>("Radar", ui.transform).transform;
        radar.transformRadarSweep = Ui<Image>("RadarSweep", radarPanel).transform;
        radar.imageRadarPoint1 = Ui<Image>("RadarPoint1", radarPanel);
        radar.imageRadarPoint2 = Ui<Image>("RadarPoint2", radarPanel);
        radar.transformRadarPoint1 = radar.imageRadarPoint1.transform;
        radar.transformRadarPoint2 = radar.imageRadarPoint2.transform;
        // Ten blank sprites named RadarSprite0 to RadarSprite9, so Show can name whichever one a
        // radar point shows.
        radar.spritesRadarPoints = Enumerable.Range(0, 10).Select(i => new Sprite { name = "RadarSprite" + i }).ToArray();

        UI_Start start = ui.AddComponent<UI_Start>();
        start.cameraTransform = cam.transform;
        start.buttonOpenRadar = Ui<Image>("ButtonOpenRadar", ui.transform).gameObject;
        // The close buttons start inactive while the matching open buttons start active.
        start.buttonCloseRadar = Ui<Image>("ButtonCloseRadar", ui.transform, false).gameObject;
        start.buttonPokeball = Ui<Image>("ButtonPokeball", ui.transform).gameObject;
        start.buttonCollection = Ui<Image>("ButtonCollection", ui.transform).gameObject;
        start.buttonCloseCollection = Ui<Image>("ButtonCloseCollection", ui.transform, false).gameObject;
        start.uiPokemons = Many("CreatureIcon", 3, ui.transform, true);
        start.menuGO = Ui<Image>("Collection", ui.transform, false).gameObject;
        start.pokemonsCards = Many("Card", 9, start.menuGO.transform, false);
        start.resetGO = Ui<Image>("ResetPanel", ui.transform, false).gameObject;
        start.tabletScript = Ui<TabletScript>("Tablet", ui.transform);

        Init_Start tutorial = Make("Init_Start", Vector3.zero).AddComponent<Init_Start>();
        // Count 1 gives one-element arrays (TutorialTap0, TutorialRadar0); UI_Start gets the very
        // same array as tutorialObjects2, so both scripts act on one object.
        tutorial.tutorialObjects = Many("TutorialTap", 1, ui.transform, false);
        tutorial.tutorialObjects2 = Many("TutorialRadar", 1, ui.transform, false);
        start.tutorialObjects = tutorial.tutorialObjects2;

        // Host.Prefab takes the ball out of the scene: it gets no messages and serves only as an
        // Instantiate template. Components added afterwards still go onto that asset.
        GameObject ball = Host.Prefab(Make("Pokeball", Vector3.zero));
        // Kinematic, so StepPhysics neither applies gravity to the ball nor moves it.
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<SphereCollider>().radius = 0.3f;
        ball.AddComponent<PokeballScript>();
        start.pokeballPrefab = ball;

        GameObject generator = Make("PokemonsGenerator", Vector3.zero);
        generator.tag = "PokemonsGenerator";
        PokemonsGenerator creatures = generator.AddComponent<PokemonsGenerator>();
        creatures.cameraScript = radar;
        Vector3[] places = { new Vector3(0, -0.5f, 5), new Vector3(3, 0, 7), new Vector3(-3, 0, 6) };
        // One inactive creature per position, with number set to its index 0 to 2 in the pokemons
        // array.
        creatures.pokemons = places.Select((p, i) =>
        {
            GameObject c = Make("Creature" + i, p, null, false);
            // Host starts a trigger contact when centre distance is below the summed radii: with
            // the ball's 0.3 that is under 1.3. Example: a ball at (0, -0.5, 3.8) is 1.2 from
            // Creature0 and triggers it.
            SphereCollider trigger = c.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 1;
            PokemonScript s = c.AddComponent<PokemonScript>();
            s.number = i;
            s.isAutoLookTo = true;
            // Each creature gets its own inactive Explosion child carrying a ParticleSystem.
            s.explosion = Make("Explosion", Vector3.zero, c.transform, false);
            s.explosion.AddComponent<ParticleSystem>();
            return c;
        }).ToArray();
    }

    /// <summary>1: the loading screen, which goes on to the next scene.</summary>
    public static void Loading()
    {
        Make("Loading", Vector3.zero).AddComponent<Loading>();
        // An orthographic camera 10 units back; BGFitter gets it along with the background's
        // Renderer.
        Camera cam = Make("BGCamera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        cam.orthographic = true;
        GameObject back = Make("Background", Vector3.zero);
        // The background is scaled to a 16 by 9 ratio.
        back.transform.localScale = new Vector3(16, 9, 1);
        BGFitter fitter = Make("BGFitter", Vector3.zero).AddComponent<BGFitter>();
        fitter.cam = cam;
        fitter.back = back.AddComponent<Renderer>();
    }

    /// <summary>A weapon pickup prefab: a WeaponBlob holding a weapon and its model.</summary>
    static GameObject Pickup(string weaponName, int capacity, float rate, float damage)
    {
        // The pickup is built inactive with the weapon one unit above it and is returned as a
        // prefab. Example: Pickup("Rifle", 30, 8, 10) fills 30 of 30 rounds, and Weapon's cooldown
        // of 1 / fireRate gives a shot every 0.125 s doing 10 damage; the pistol's rate of 3 gives
        // 0.333 s and 20 damage.
        GameObject blob = Make(weaponName + "Pickup", Vector3.zero, null, false);
        SphereCollider trigger = blob.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 1;
        Weapon w = Make(weaponName, new Vector3(0, 1, 0), blob.transform).AddComponent<Weapon>();
        w.ammoCapacity = w.currentAmmo = capacity;
        w.fireRate = rate;
        w.damage = damage;
        w.weaponModel = Make(weaponName + "Model", Vector3.zero, w.transform);
        // The blob's weapon field points into its own hierarchy, so Host.Clone points a spawned
        // pickup's field at that pickup's own weapon copy.
        blob.AddComponent<WeaponBlob>().weapon = w;
        return Host.Prefab(blob);
    }

    /// <summary>2: the last-one-standing shooter.</summary>
    public static void Royale()
    {
        DangerArea zone = Make("DangerArea", Vector3.zero).AddComponent<DangerArea>();
        zone.endPoint = Make("EndPoint", Vector3.zero).transform;

        GameObject player = Make("Player", Vector3.zero, null, false);
        Player p = player.AddComponent<Player>();
        Health health = player.AddComponent<Health>();
        p.weapons = player.AddComponent<WeaponSystem>();
        player.AddComponent<SphereCollider>().radius = 1.5f;
        // AddComponent leaves UnityEvent fields null, so every event used is created here; the
        // listeners only log their event's name.
        p.onWin = new UnityEvent();
        p.onWin.AddListener(() => Debug.Log("onWin"));

        Canvas canvas = Ui<Canvas>("Canvas", null);
        Map map = Ui<Map>("Map", canvas.transform);
        map.minimizedPos = new Vector4(0.7f, 0.8f, 1, 1);
        map.maximizedPos = new Vector4(0.05f, 0.3f, 0.95f, 0.8f);
        map.player = player.transform;
        map.size = 1500;
        map.playerIcon = Ui<Image>("PlayerIcon", map.transform).RectOf();
        map.targetIconPrefab = Ui<Image>("TargetIcon", map.transform).RectOf();
        map.safetyArea = zone.endPoint;
        map.safetyAreaIcon = Ui<Image>("SafeAreaIcon", map.transform).RectOf();
        map.dangerCircle = zone;
        map.dangerCircleIcon = Ui<Image>("ZoneIcon", map.transform).RectOf();
        map.onShowMap = new UnityEvent();
        map.onShowMap.AddListener(() => Debug.Log("onShowMap"));
        map.onHideMap = new UnityEvent();
        map.onHideMap.AddListener(() => Debug.Log("onHideMap"));

        // The enemy is a prefab, built inactive; the spawner makes the copies.
        GameObject enemy = Host.Prefab(Make("Enemy", Vector3.zero, null, false));
        Enemy e = enemy.AddComponent<Enemy>();
        Health enemyHealth = enemy.AddComponent<Health>();
        enemyHealth.onHit = new UnityEvent();
        // Each hit on the enemy template's Health calls its Enemy's OnHit.
        enemyHealth.onHit.AddListener(e.OnHit);
        e.weapons = enemy.AddComponent<WeaponSystem>();
        e.anim = enemy.AddComponent<Animator>();
        enemy.AddComponent<SphereCollider>().radius = 1.5f;

        GameObject rifle = Pickup("Rifle", 30, 8, 10), pistol = Pickup("Pistol", 12, 3, 20);
        MySpawner spawner = Make("MySpawner", Vector3.zero).AddComponent<MySpawner>();
        spawner.player = player;
        spawner.enemiesPrefabs = new List<GameObject> { enemy };
        spawner.weaponsPrefabs = new List<GameObject> { rifle, pistol };

        WeaponStore store = Make("WeaponStore", Vector3.zero).AddComponent<WeaponStore>();
        // List order fixes the stored selection index: 0 is the rifle, 1 the pistol. The entries
        // are the prefabs' inactive weapons; WeaponSystem.Add copies one and activates the copy.
        store.weapons = new[] { rifle, pistol }.Select(b => b.GetComponent<WeaponBlob>().weapon).ToList();

        AmmoBar ammo = Ui<AmmoBar>("AmmoBar", canvas.transform);
        ammo.weapon = p.weapons;
        // The Slider sits on the AmmoBar's own object; AmmoBar reads the player's WeaponSystem.
        ammo.bar = ammo.gameObject.AddComponent<Slider>();
        Blood blood = Ui<Blood>("Blood", canvas.transform);
        blood.blood = blood.gameObject.AddComponent<Image>();
        health.onHit = new UnityEvent();
        health.onHit.AddListener(blood.Hit);
        health.onDie = new UnityEvent();
        // Health.Die invokes onDie, so Player.Die runs before the player object is destroyed.
        health.onDie.AddListener(p.Die);

        Make("Arrow", new Vector3(0, 20, 0)).AddComponent<Arrow>();
        GameObject bolt = Make("LightningBolt", new Vector3(0, 10, 30));
        bolt.AddComponent<Renderer>();
        bolt.AddComponent<LightningBolt>();
        Make("UnityAdsExample", Vector3.zero).AddComponent<UnityAdsExample>();
        Ui<WatchAdd>("WatchAdd", canvas.transform);
    }

    /// <summary>
    /// The cast fails on a plain Transform, so this is only used on objects made by Ui.
    /// </summary>
    static RectTransform RectOf(this Component c) { return (RectTransform)c.transform; }

    /// <summary>3: the step-powered walk.</summary>
    public static void Pedometer()
    {
        Pedometr walk = Make("Pedometr", Vector3.zero).AddComponent<Pedometr>();
        // The view sits at a height of 1.7 with its own camera; Rotator is a separate object at
        // the origin.
        walk.toRotate = Make("View", new Vector3(0, 1.7f, 0));
        walk.toRotate.AddComponent<Camera>();
        walk.rotator = Make("Rotator", Vector3.zero);
        walk.lbl = Ui<Text>("StepsLabel", null);
    }

    /// <summary>4: the VR walk.</summary>
    public static void Vr()
    {
        VRCamera vr = Make("VRCamera", Vector3.zero).AddComponent<VRCamera>();
        vr.toRotate = Make("View", new Vector3(0, 1.7f, 0));
        vr.toRotate.AddComponent<Camera>();
    }

    /// <summary>5: the motion recorder; the phone's download folder is made for it.</summary>
    public static void Recorder()
    {
        // Made before the tester is added; CreateDirectory does nothing if the folder already
        // exists.
        Directory.CreateDirectory("/storage/emulated/0/download");
        AccelTester tester = Make("AccelTester", Vector3.zero).AddComponent<AccelTester>();
        tester.toRotate = Make("Phone", Vector3.zero);
        tester.lblLog = Ui<Text>("LogLabel", null);
        tester.lblThresh = Ui<Text>("ThresholdLabel", null);
        tester.lblPoints = Ui<Text>("PointsLabel", null);
    }
}
