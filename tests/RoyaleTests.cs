/*
 * Exercises the shooter scene. Royale starts it from a prefs file and sets the spawner's enemy and
 * weapon counts before the first frame runs. The tests then move objects, call Health and
 * WeaponSystem directly, and wait, checking the shrinking zone, the minimap, pickups, damage,
 * payouts stored in the Balance pref, ads and the rewarded actions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The shooter scene and the rules of its zone, health and weapons.</summary>
public class RoyaleTests
{
    /// <summary>
    /// The counts are set right after Start and before any wait. They take effect only because the
    /// spawner places its objects during a later frame, and test 574 shows the Player still
    /// inactive before that first wait.
    /// </summary>
    static MySpawner Royale(int enemies, int weapons, string prefs = "")
    {
        Play.Start("royale", prefs);
        MySpawner spawner = Play.Get<MySpawner>("MySpawner");
        spawner.enemiesCount = enemies;
        spawner.weaponsCount = weapons;
        return spawner;
    }

    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    static GameObject Player { get { return Play.Find("Player"); } }

    [Fact]
    public void SpawnerPlacesOpponentsAndPickupsThenThePlayer()
    {
        Royale(3, 4);
        Assert.False(Player.activeSelf);
        Play.Run("wait 0.1");
        Assert.Equal(3, All<Enemy>().Length);
        Assert.Equal(4, All<WeaponBlob>().Length);
        Assert.True(Player.activeSelf);
        // Opponents are kept within 100 units of the origin on x and z, while pickups are kept
        // within 80.
        Assert.All(All<Enemy>(), e => Assert.True(Mathf.Abs(e.transform.position.x) <= 100 && Mathf.Abs(e.transform.position.z) <= 100));
        Assert.All(All<WeaponBlob>(), b => Assert.True(Mathf.Abs(b.transform.position.x) <= 80 && Mathf.Abs(b.transform.position.z) <= 80));
    }

    [Fact]
    public void ZoneWaitsThenShrinksTowardTheNextCircleAndKillsAtItsEdge()
    {
        Royale(0, 0);
        DangerArea zone = Play.Get<DangerArea>("DangerArea");
        zone.baseZoneSize = 100;
        zone.time = 10;
        Play.Run("wait 0.1");
        // With a base size of 100, the starting radius is 150 and the scale is 300, twice the
        // radius. The next circle has a radius of 75 to 85, and its centre sits 100 minus that
        // radius from the origin.
        Assert.Equal(150, zone.radius);
        Assert.Equal(300, zone.transform.localScale.x);
        Assert.InRange(zone.endRadius, 75, 85);
        Assert.Equal(100 - zone.endRadius, Vector3.Distance(zone.endPoint.position, Vector3.zero), 3);
        // At 29.9 s the radius is still 150. Five seconds later it is between 110 and 120, and the
        // centre has covered roughly half of the way to the end point.
        Play.Run("wait 29.8");
        Assert.Equal(150, zone.radius);
        Play.Run("wait 5");
        Assert.InRange(zone.radius, 110, 120);
        Vector3 toEnd = zone.endPoint.position - zone.transform.position;
        Assert.InRange(toEnd.magnitude, 0.45f * (100 - zone.endRadius), 0.55f * (100 - zone.endRadius));

        // The player is placed 0.5 inside the current edge, and within a tenth of a second it is
        // destroyed and logged exactly once.
        Player.transform.position = zone.transform.position + new Vector3(zone.radius - 0.5f, 2, 0);
        Play.Run("wait 0.1");
        Assert.True(Player == null);
        Assert.Single(Play.logs, l => l.StartsWith("Kill Player"));
    }

    [Fact]
    public void ZoneStagesStopOnceTheSizeIsFiftyOrLess()
    {
        Royale(0, 0);
        DangerArea zone = Play.Get<DangerArea>("DangerArea");
        zone.baseZoneSize = 100;
        // Setting time to 1 runs the stages quickly. After 200 s the end radius is 50 or less, and
        // 40 more seconds change neither the radius nor the centre.
        zone.time = 1;
        Play.Run("wait 200");
        Assert.True(zone.endRadius <= 50);
        float radius = zone.radius;
        Vector3 centre = zone.transform.position;
        Play.Run("wait 40");
        Assert.Equal(radius, zone.radius);
        Assert.Equal(centre.x, zone.transform.position.x);
    }

    [Fact]
    public void MinimapPlacesIconsAndAnimatesBetweenSizes()
    {
        Royale(2, 2);
        Play.Run("wait 1");
        Map map = Play.Get<Map>("Map");
        Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Play.Run("wait 0.1");
        Vector3 p = Player.transform.position;
        // The map spans 1500 world units. For example, x = 300 gives an anchor of 300/1500 + 0.5 =
        // 0.7. The z value is also multiplied by 1080/1920.
        Assert.Equal(p.x / 1500 + 0.5f, map.playerIcon.anchorMin.x, 4);
        Assert.Equal(p.z / 1500 * 1080 / 1920 + 0.5f, map.playerIcon.anchorMin.y, 4);
        // Turning the player to 90 degrees about y shows up as 270 about z on the icon, the same
        // as -90.
        Assert.Equal(270, map.playerIcon.localRotation.eulerAngles.z, 2);
        // Icons are collected from Host.objects by their clone name. With two opponents and two
        // pickups, two icons have a full red channel and two have a full green channel, and all
        // start hidden.
        RectTransform[] icons = Host.objects.Where(g => g.name == "TargetIcon(Clone)").Select(g => (RectTransform)g.transform).ToArray();
        Assert.Equal(2, icons.Count(i => i.GetComponent<Image>().color.r == 1));
        Assert.Equal(2, icons.Count(i => i.GetComponent<Image>().color.g == 1));
        Assert.All(icons, i => Assert.False(i.gameObject.activeSelf));

        Play.Run("press Map Click", "wait 1");
        Assert.Contains("onShowMap", Play.logs);
        Assert.Equal(map.maximizedPos.x, ((RectTransform)map.transform).anchorMin.x, 4);
        Assert.All(icons, i => Assert.True(i.gameObject.activeSelf));
        Assert.True(map.dangerCircleIcon.gameObject.activeSelf && map.safetyAreaIcon.gameObject.activeSelf);
        // For a radius of 750, the diameter on the map is 2 * 750 / 1500 * 1080 = 1080.
        Assert.Equal(2 * 750 / 1500f * 1080, map.dangerCircleIcon.sizeDelta.x, 1);

        Play.logs.Clear();
        Play.Run("press Map Click", "wait 1");
        Assert.Contains("onHideMap", Play.logs);
        Assert.All(icons, i => Assert.False(i.gameObject.activeSelf));
        Assert.False(map.dangerCircleIcon.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerStartsWithTheSelectedWeaponPicksUpOthersAndShowsAmmo()
    {
        MySpawner spawner = Royale(0, 0, "int\tSelectedWeapon\t1\n");
        Play.Run("wait 0.1");
        WeaponSystem weapons = Player.GetComponent<WeaponSystem>();
        Weapon pistol = weapons.GetCurrentWeapon();
        Assert.Equal("Pistol", pistol.name);
        Assert.Equal(1, Play.Get<Slider>("AmmoBar").value);
        pistol.clips = 1;
        Play.Run("wait 0.1");
        // Setting clips to 1 halves the bar to 0.5.
        Assert.Equal(0.5f, Play.Get<Slider>("AmmoBar").value);

        // The pickups are prefabs 0, 0 and 1. Only the first is taken. The second rifle is refused
        // as a copy, and the pistol is already held, so both stay in the world.
        GameObject[] pickups = new[] { 0, 0, 1 }.Select(i => Object.Instantiate(spawner.weaponsPrefabs[i])).ToArray();
        foreach (GameObject pickup in pickups)
        {
            pickup.transform.position = Player.transform.position;
            pickup.SetActive(true);
            Play.Run("wait 0.1");
        }
        Assert.True(pickups[0] == null);
        Assert.True(pickups[1] != null && pickups[2] != null);
        Assert.Equal("Rifle", weapons.GetCurrentWeapon().name);
        Assert.Equal(2, weapons.weapons.Count);

        Royale(0, 0);
        Play.Run("wait 0.1");
        // Without a SelectedWeapon pref, the player holds nothing and the ammo bar shows 0.
        Assert.Null(Player.GetComponent<WeaponSystem>().GetCurrentWeapon());
        Assert.Equal(0, Play.Get<Slider>("AmmoBar").value);
    }

    [Fact]
    public void OpponentArmsItselfWandersAndTurnsOnItsAttacker()
    {
        Royale(1, 1);
        DangerArea zone = Play.Get<DangerArea>("DangerArea");
        zone.baseZoneSize = 100;
        Play.Run("wait 0.1");
        // A large timer value is set after the first frame, before the thirty-odd seconds of
        // waiting that follow.
        zone.timer = 1000;
        Enemy enemy = All<Enemy>()[0];
        enemy.transform.position = Vector3.zero;
        All<WeaponBlob>()[0].transform.position = new Vector3(10, 2, 0);
        // The player is placed 140 units away, so the opponent's first moves are arming itself and
        // wandering, not reacting to the player.
        Player.transform.position = new Vector3(0, 2, -140);
        Play.Run("wait 8");
        Assert.Empty(All<WeaponBlob>());
        Assert.NotNull(enemy.weapon);
        // Once the opponent holds the picked weapon, the weapon's model is hidden.
        Assert.False(enemy.weapon.weaponModel.activeSelf);
        Play.Run("wait 30");
        Assert.True(Vector3.Distance(enemy.transform.position, zone.endPoint.position) < zone.endRadius / 2 + 4);
        Assert.Equal("Idle", enemy.anim.state);

        enemy.GetComponent<Health>().Damage(1, Player);
        Play.Run("wait 1");
        Vector3 toPlayer = (Player.transform.position - enemy.transform.position).normalized;
        // A dot product above 0.95 means the opponent faces the attacker to within about 18
        // degrees.
        Assert.True(Vector3.Dot(enemy.transform.forward, toPlayer) > 0.95f);
        Assert.Equal("Walk", enemy.anim.state);

        // The player is put 15 units ahead of the opponent. The opponent stops walking, and the
        // player either dies or loses health.
        Player.transform.position = enemy.transform.position + 15 * enemy.transform.forward + new Vector3(0, 2, 0);
        Play.Run("wait 5");
        Assert.Equal("Idle", enemy.anim.state);
        Assert.True(Player == null || Player.GetComponent<Health>().health < 100);
    }

    [Fact]
    public void HitsFlashBloodAndADeathPaysTheKillerAndResetsTheChoice()
    {
        Royale(2, 0, "int\tSelectedWeapon\t0\n");
        Play.Run("wait 0.1");
        Health[] enemies = All<Enemy>().Select(e => e.GetComponent<Health>()).ToArray();
        Health health = Player.GetComponent<Health>();
        health.Damage(30, enemies[0].gameObject);
        Assert.Equal(70, health.health);
        // A hit of 30 sets the blood overlay's alpha to 0.4, and 0.3 s later it has faded to 0.
        Assert.Equal(0.4f, Play.Get<Image>("Blood").color.a, 4);
        Play.Run("wait 0.3");
        Assert.Equal(0, Play.Get<Image>("Blood").color.a);

        enemies[0].Damage(100, Player);
        Play.Run("wait 0.1");
        Assert.True(enemies[0] == null);
        // Starting from empty prefs, one kill by the player leaves the balance at 1100. The
        // player's own death then resets the weapon choice to -1 without changing the balance.
        Assert.Equal(1100, PlayerPrefs.GetInt("Balance"));
        health.Damage(100, enemies[1].gameObject);
        Play.Run("wait 0.1");
        Assert.True(Player == null);
        Assert.Equal(-1, PlayerPrefs.GetInt("SelectedWeapon"));
        Assert.Equal(1100, PlayerPrefs.GetInt("Balance"));
    }

    [Fact]
    public void HealthDiesOnceAndPaysOnlyAnotherPlayer()
    {
        Royale(3, 0);
        Play.Run("wait 0.1");
        Health[] enemies = All<Enemy>().Select(e => e.GetComponent<Health>()).ToArray();
        int deaths = 0;
        enemies[0].onDie = new UnityEngine.Events.UnityEvent();
        enemies[0].onDie.AddListener(() => deaths++);
        enemies[0].Damage(40, Player);
        Assert.Equal(60, enemies[0].health);
        // Calling Die twice still raises onDie only once.
        enemies[0].Die();
        enemies[0].Die();
        // Damage the opponent deals to itself, and a kill by another opponent, add nothing to the
        // balance. Only the kill with the player as attacker pays.
        enemies[1].Damage(200, enemies[1].gameObject);
        enemies[2].Damage(200, enemies[0].gameObject);
        Play.Run("wait 0.1");
        Assert.Equal(1, deaths);
        Assert.Equal(1100, PlayerPrefs.GetInt("Balance"));
        Assert.Empty(All<Enemy>());
        // When the player kills itself, no payment is made either.
        Player.GetComponent<Health>().Damage(200, Player);
        Play.Run("wait 0.1");
        Assert.Equal(1100, PlayerPrefs.GetInt("Balance"));
    }

    [Fact]
    public void WeaponSystemRefusesNullAndASecondCopy()
    {
        Royale(0, 0);
        Play.Run("wait 0.1");
        WeaponSystem weapons = Player.GetComponent<WeaponSystem>();
        Weapon rifle = WeaponStore.Instance().GetWeapon(0);
        // Index 2 lies outside the store and gives null.
        Assert.Null(WeaponStore.Instance().GetWeapon(2));
        Assert.False(weapons.Add(null));
        Assert.True(weapons.Add(rifle));
        Assert.False(weapons.Add(rifle));
        Weapon held = weapons.GetCurrentWeapon();
        // Add keeps a clone rather than the store's object. The clone is parented to the player,
        // and its model is parented to the clone.
        Assert.NotSame(rifle, held);
        Assert.Same(Player.transform, held.transform.parent);
        Assert.Same(held.transform, held.weaponModel.transform.parent);
        Assert.True(weapons.Add(WeaponStore.Instance().GetWeapon(1)));
        // Adding a new weapon makes it the current one.
        Assert.Equal("Pistol", weapons.GetCurrentWeapon().name);
    }

    [Fact]
    public void WeaponShootsItsRoundsAndReloadsFromClips()
    {
        Royale(0, 0, "int\tSelectedWeapon\t0\n");
        Play.Run("wait 0.1");
        Weapon rifle = Player.GetComponent<WeaponSystem>().GetCurrentWeapon();
        rifle.ammoCapacity = rifle.currentAmmo = 2;
        rifle.clips = 1;
        rifle.fireRate = 5;
        GameObject target = new GameObject("Target");
        target.AddComponent<SphereCollider>().radius = 1;
        Health health = target.AddComponent<Health>();
        target.transform.position = rifle.transform.position + new Vector3(0, 0, 10);
        rifle.fire = true;
        // With a capacity of 2 and a fire rate of 5, both rounds are gone by 0.3 s. The single
        // clip then refills the weapon by 0.5 s, and after that it stays empty. That is 4 rounds
        // in all, each dealing its damage to the target at 10 units.
        Play.Run("wait 0.3");
        Assert.Equal(0, rifle.currentAmmo);
        Play.Run("wait 0.2");
        Assert.Equal(2, rifle.currentAmmo);
        Assert.Equal(0, rifle.clips);
        Play.Run("wait 2");
        Assert.Equal(0, rifle.currentAmmo);
        Assert.Equal(100 - 4 * rifle.damage, health.health);
        Assert.Same(Player, health.lastAttacker);
    }

    [Fact]
    public void WinPaysOnceWhenNoOtherHealthIsLeft()
    {
        Royale(0, 0);
        Play.Run("wait 1");
        Assert.Equal(2000, PlayerPrefs.GetInt("Balance"));
        Play.Run("wait 2");
        Assert.Equal(2000, PlayerPrefs.GetInt("Balance"));
        Assert.Single(Play.logs, "onWin");
    }

    [Fact]
    public void TeleportAndAddAmmoFollowTheRewardedVideoOnly()
    {
        Royale(0, 0, "int\tSelectedWeapon\t0\n");
        Vector3 before = Player.transform.position;
        // Before the first frame the rewarded video is not ready, so Teleport neither moves the
        // player nor does anything beyond logging.
        Play.Run("press Player Teleport");
        Assert.Equal(before, Player.transform.position);
        Assert.Contains("Ad rewardedVideo is not ready", Play.logs);

        Play.Run("wait 0.1", "press Player AddAmmo");
        // A rewarded AddAmmo leaves the weapon with 7 clips.
        Assert.Equal(7, Player.GetComponent<WeaponSystem>().GetCurrentWeapon().clips);
        Play.Run("press Player Teleport");
        DangerArea zone = Play.Get<DangerArea>("DangerArea");
        Vector3 flat = Player.transform.position - zone.endPoint.position;
        Assert.Equal(2, flat.y);
        flat.y = 0;
        // Teleport lands at a height of 2, and within endRadius - 20 of the next circle's centre
        // on the ground plane.
        Assert.True(flat.magnitude <= zone.endRadius - 20);
        Vector3 landed = Player.transform.position;
        Play.Run("press WatchAdd Watch");
        Assert.Equal(landed, Player.transform.position);

        // When ads are marked uninitialised, AddAmmo changes nothing.
        Advertisement.isInitialized = false;
        Play.Run("press Player AddAmmo");
        Assert.Equal(7, Player.GetComponent<WeaponSystem>().GetCurrentWeapon().clips);
    }

    [Fact]
    public void AdsStartFromTheSettingsAssetAndWatchShowsTheSkippableVideo()
    {
        Royale(0, 0);
        Play.Run("wait 0.1", "press WatchAdd Watch");
        Assert.True(Advertisement.isInitialized && Advertisement.testMode);
        Assert.Equal("YOUR_ANDROID_GAME_ID", Advertisement.gameId);
        Assert.Contains("Initializing Unity Ads with game ID YOUR_ANDROID_GAME_ID in test mode", Play.logs);
        Assert.Contains("Ad Finished", Play.logs);

        string asset = Path.Combine(System.AppContext.BaseDirectory, "Resources", "UnityAdsSettings.asset");
        // The settings asset is moved aside to make initialisation fail. The finally block puts it
        // back so later tests find it, which relies on the assembly-wide ban on running tests in
        // parallel.
        File.Move(asset, asset + ".off");
        try
        {
            Advertisement.isInitialized = false;
            UnityAdsHelper.Initialize();
            Assert.False(Advertisement.isInitialized);
            Assert.Contains("Failed to initialize Unity Ads. Settings file not found.", Play.logs);
        }
        finally { File.Move(asset + ".off", asset); }
    }

    [Fact]
    public void ArrowBobsFifteenUnitsAndTheBoltGetsASeed()
    {
        Royale(0, 0);
        // 120 frames of 0.0167 s cover about 2 s. The lowest and highest heights are exactly 5 and
        // 20, a 15-unit bob.
        float[] heights = Enumerable.Range(0, 120).Select(i => { Play.Run("wait 0.0167"); return Play.Find("Arrow").transform.position.y; }).ToArray();
        Assert.Equal(5, heights.Min());
        Assert.Equal(20, heights.Max());
        Assert.InRange(Play.Get<Renderer>("LightningBolt").material.floats["_StartSeed"], 0, 1000);
    }
}
