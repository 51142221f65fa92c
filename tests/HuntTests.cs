/*
 * Drives the creature-hunt scene and the loading scene through Play, which restarts the program
 * with a prefs file and feeds it wait, tap, gyro and button commands, then reads object state back
 * by name. Most tests start from empty prefs. Two tests call PlayerPrefs.Save before Play.Restart,
 * because Restart reuses the same prefs file, and only values written out by Save carry over to
 * the next run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The creature hunt (scene 0) and the loading scene (1).</summary>
public class HuntTests
{
    [Fact]
    public void TutorialShowsOnTheFirstRunOnlyAndATapSwapsIt()
    {
        // The prefs file is empty here, which counts as a first run, so the tap tutorial shows.
        Play.Start("hunt");
        Assert.True(Play.Active("TutorialTap0"));
        Assert.False(Play.Active("TutorialRadar0"));
        Play.Run("tap");
        Assert.False(Play.Active("TutorialTap0"));
        Assert.True(Play.Active("TutorialRadar0"));
        // Even though the tutorial has changed, no object named Init_Start exists in this scene,
        // so Get finds nothing.
        Assert.Null(Play.Get<Init_Start>("Init_Start"));
        PlayerPrefs.Save();

        Play.Restart("hunt");
        // After the restart, half a second passes to show that neither tutorial comes back on a
        // run that already has saved prefs.
        Play.Run("wait 0.5");
        Assert.False(Play.Active("TutorialTap0"));
        Assert.False(Play.Active("TutorialRadar0"));
    }

    [Fact]
    public void AtMostTwoUncaughtCreaturesAppearInOrderAndGoToTheRadar()
    {
        // The prefs line uses the "type, tab, key, tab, value" layout that PlayerPrefs.Load
        // parses, and it marks Pokemon1 as caught. As a result, Creature1 is skipped, and the two
        // radar slots go to Creature0 and Creature2.
        Play.Start("hunt", "int\tPokemon1\t1\n");
        Play.Run("wait 0.5");
        CameraScript radar = Play.Get<CameraScript>("Camera");
        Assert.True(Play.Active("Creature0"));
        Assert.False(Play.Active("Creature1"));
        Assert.True(Play.Active("Creature2"));
        Assert.Equal("Creature0", radar.pokemonTransform1.name);
        Assert.Equal("Creature2", radar.pokemonTransform2.name);
        Assert.Equal(2, Play.Get<PokemonsGenerator>("PokemonsGenerator").showingCount);
    }

    [Fact]
    public void RadarFollowsHeadingAndDistances()
    {
        Play.Start("hunt");
        Play.Find("Camera").transform.rotation = Quaternion.Euler(0, 90, 0);
        Play.Run("wait 0.5");
        CameraScript radar = Play.Get<CameraScript>("Camera");
        // The final argument is the decimal precision, so the sweep angle must match the camera's
        // 90 degree heading to two places.
        Assert.Equal(90, radar.transformRadarSweep.localRotation.eulerAngles.z, 2);
        // Creature0 straight ahead at 5.02: marker at the 10 degree offset, the 4..6 sprite
        Assert.Equal(10, radar.transformRadarPoint1.localRotation.eulerAngles.z, 2);
        Assert.Equal("RadarSprite7", radar.imageRadarPoint1.sprite.name);
        Assert.True(Play.Active("Creature1"));

        // Creature1 is moved to 9 units away and Creature0 to 13. Both then drop out of view, and
        // marker 1 switches to RadarSprite3 for the larger distance.
        Play.Find("Creature1").transform.position = new Vector3(0, 0, 9);
        Play.Find("Creature0").transform.position = new Vector3(0, 0, 13);
        Play.Run("wait 0.1");
        Assert.False(Play.Find("Creature1").activeSelf);
        Assert.False(Play.Find("Creature0").activeSelf);
        Assert.Equal("RadarSprite3", radar.imageRadarPoint1.sprite.name);

        // With a null transform in a slot, that slot's marker image is disabled rather than left
        // with a stale position.
        radar.pokemonTransform2 = null;
        Play.Run("wait 0.1");
        Assert.False(radar.imageRadarPoint2.enabled);
    }

    [Fact]
    public void ThrownBallFliesAlongTheViewAndIsRemovedPast200()
    {
        Play.Start("hunt");
        // Euler(-60, 180, 0) tilts the view upward and faces it toward negative z. That is why the
        // ball ends up with a negative z and a rising y.
        Play.Find("Camera").transform.rotation = Quaternion.Euler(-60, 180, 0);
        Play.Run("wait 0.1", "press UI Action_ThrowPokeball", "wait 0.5");
        Transform ball = Play.Find("Pokeball_1").transform;
        Assert.True(ball.position.z < -2 && ball.position.y > 2);
        Play.Run("wait 8");
        // The test uses == null rather than Assert.Null, because a destroyed object still exists
        // as a reference and only compares equal to null.
        Assert.True(ball == null);
    }

    [Fact]
    public void BallCatchesTheCreatureAndTheNextOneAppears()
    {
        Play.Start("hunt");
        Play.Run("wait 0.5", "press UI Action_ThrowPokeball", "wait 0.4");
        // Within 0.4 s the ball has reached Creature0 and is gone. The catch is stored as Pokemon0
        // = 1, and its icon is hidden.
        Assert.Null(Play.Find("Pokeball_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Pokemon0"));
        Assert.False(Play.Active("CreatureIcon0"));
        Assert.True(Play.Active("Explosion"));
        Assert.True(Play.Get<ParticleSystem>("Explosion").playOnAwake);
        Play.Run("wait 0.5");
        Assert.Null(Play.Find("Creature0"));
        Assert.True(Play.Active("Creature2"));
        PlayerPrefs.Save();

        Play.Restart("hunt");
        // After the restart, the saved catch keeps CreatureIcon0 hidden while CreatureIcon1 still
        // shows.
        Assert.False(Play.Active("CreatureIcon0"));
        Assert.True(Play.Active("CreatureIcon1"));
    }

    [Fact]
    public void TabletOpensAndClosesAndIgnoresPressesForHalfASecond()
    {
        Play.Start("hunt");
        Play.Run("tap", "press UI Action_OpenTablet");
        Assert.True(Play.Active("ButtonCloseRadar"));
        Assert.False(Play.Active("ButtonOpenRadar") || Play.Active("ButtonPokeball") || Play.Active("ButtonCollection"));
        Assert.False(Play.Active("TutorialRadar0"));
        // This close press comes only 0.3 s after opening, inside the half-second lock, so the
        // close button stays up.
        Play.Run("wait 0.3", "press UI Action_CloseTablet");
        Assert.True(Play.Active("ButtonCloseRadar"));
        Play.Run("wait 0.3");
        // At 0.6 s the tilt reads 289.5 degrees, which is the eulerAngles form of -70.5.
        Assert.Equal(289.5f, Play.Find("Tablet").transform.localRotation.eulerAngles.x, 2);
        Play.Run("press UI Action_CloseTablet", "wait 1");
        Assert.False(Play.Active("ButtonCloseRadar"));
        Assert.True(Play.Active("ButtonOpenRadar") && Play.Active("ButtonPokeball") && Play.Active("ButtonCollection"));
        // A w of plus or minus 1 means the identity rotation, since q and -q give the same
        // rotation. So the tablet has turned fully back.
        Assert.Equal(1, Mathf.Abs(Play.Find("Tablet").transform.localRotation.w), 4);
    }

    static string ShownCard()
    {
        // Single throws if no card or more than one card is active, so each call also asserts that
        // exactly one card is shown.
        return Enumerable.Range(0, 9).Select(i => "Card" + i).Single(Play.Active);
    }

    [Fact]
    public void CollectionShowsOneOfNineCardsAndWraps()
    {
        Play.Start("hunt");
        Play.Run("press UI Action_Collection");
        Assert.True(Play.Active("ButtonCloseCollection"));
        Assert.False(Play.Active("ButtonPokeball"));
        Assert.Equal("Card0", ShownCard());
        // The cards wrap in both directions. Left from 0 gives 8, then two rights go 8 to 0 to 1.
        Play.Run("press UI Action_Left");
        Assert.Equal("Card8", ShownCard());
        Play.Run("press UI Action_Right", "press UI Action_Right");
        Assert.Equal("Card1", ShownCard());
        Play.Run("press UI Action_CloseCollection");
        Assert.False(Play.Active("Collection"));
        Assert.True(Play.Active("ButtonPokeball"));
    }

    [Fact]
    public void ResetTogglesItsObjectAndRestartBuildsSceneZeroAgain()
    {
        Play.Start("hunt");
        GameObject ui = Play.Find("UI");
        Play.Run("press UI Action_Reset");
        Assert.True(Play.Active("ResetPanel"));
        Play.Run("press UI Action_Reset");
        Assert.False(Play.Active("ResetPanel"));
        Play.Run("press UI Restart", "wait 0.1");
        // The old UI object has been destroyed, while Find returns the new one built when scene 0
        // is loaded again.
        Assert.True(ui == null);
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(Play.Find("UI"));
    }

    [Fact]
    public void BackCameraFillsTheViewAndIsReleasedOnDestroy()
    {
        Play.Start("hunt");
        Transform quad = Play.Find("BackWebCamera").transform;
        // The quad's width is scaled by 1080/1920, and its height is further scaled by 720/1280.
        Assert.Equal(57.735f * 1080 / 1920, quad.localScale.x, 2);
        Assert.Equal(57.735f * 1080 / 1920 * 720 / 1280, quad.localScale.y, 2);
        Material material = quad.GetComponent<Renderer>().material;
        WebCamTexture picture = (WebCamTexture)material.mainTexture;
        Assert.True(picture.isPlaying);
        Play.Run("wait 0.1");
        Assert.Contains("50 60 32.475952", Play.logs);

        Play.Run("press UI Restart", "wait 0.1");
        // Restarting destroys the quad. The material loses its texture, and the camera picture is
        // stopped and destroyed too.
        Assert.Null(material.mainTexture);
        Assert.False(picture.isPlaying);
        Assert.True(picture == null);
    }

    [Fact]
    public void LoadingFitsTheBackgroundAndLoadsTheNextScene()
    {
        Play.Start("loading");
        Camera cam = Play.Get<Camera>("BGCamera");
        Play.Run("wait 0.1");
        // After one wait, the loading scene has already moved to level 2, the scene that holds
        // DangerArea.
        Assert.Equal(4.5f, cam.orthographicSize);
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(Play.Find("DangerArea"));

        Play.Start("loading");
        cam = Play.Get<Camera>("BGCamera");
        Play.Find("Background").transform.localScale = new Vector3(4, 16, 1);
        Play.Run("wait 0.02");
        // For a background 4 wide, the size is 4 / (2 * 1080 / 1920) = 4 / 1.125, about 3.556.
        // This shows the size is derived from the background's width and the screen's aspect
        // ratio.
        Assert.Equal(4 / (2 * 1080 / 1920f), cam.orthographicSize, 3);
    }
}
