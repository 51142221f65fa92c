/*
 * Runs the pedometer, VR and recorder scenes by feeding them gyro angles and accelerometer sample
 * files. Each file line is one sample, and samples are 0.02 s apart, so a file of N lines lasts N
 * * 0.02 seconds. Play.Walk makes a swing twice a second, and the tests check step counts, forward
 * motion, and the recorder's output file and settings.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The pedometer, VR and recorder scenes, fed by the gyro commands.</summary>
public class MotionTests
{
    [Fact]
    public void PedometerTurnsWithTheGyroCountsStepsAndMovesForward()
    {
        Play.Start("pedometer");
        Play.Run("gyro 90 0 0", "wait 0.1");
        Transform view = Play.Find("View").transform;
        Assert.Equal(0, view.rotation.eulerAngles.x, 2);
        Play.Run("gyro 60 0 0", "wait 0.1");
        // The pair 90 → 0 and 60 → 30 shows the view pitch counting down from the first gyro
        // angle.
        Assert.Equal(30, view.rotation.eulerAngles.x, 2);

        // Walk(500) lasts 10 s, which is 20 swings. The test accepts 15 to 20 steps, and the view
        // must move past z = 20.
        Play.Run("gyro 90 0 0", "accel " + Play.Walk(500), "wait 10");
        Pedometr walk = Play.Get<Pedometr>("Pedometr");
        Assert.InRange(walk.steps, 15, 20);
        Assert.Equal(walk.steps.ToString(), Play.Get<Text>("StepsLabel").text);
        Assert.True(view.position.z > 20);

        // The samples have run out by now. Over a further second the view may still drift, but by
        // no more than 0.5.
        Play.Run("wait 3");
        float z = view.position.z;
        Play.Run("wait 1");
        Assert.InRange(view.position.z - z, 0, 0.5f);
    }

    [Fact]
    public void StillPhoneCountsNoSteps()
    {
        Play.Start("pedometer");
        // 300 zero samples give 6 s of stillness, which must yield no steps and no movement.
        Play.Run("gyro 90 0 0", "accel " + Play.SampleFile(300, t => "0 0 0"), "wait 6");
        Assert.Equal(0, Play.Get<Pedometr>("Pedometr").steps);
        Assert.Equal(0, Play.Find("View").transform.position.z, 3);
    }

    [Fact]
    public void VrViewTurnsWithTheGyroAndStepsPushItForward()
    {
        Play.Start("vr");
        Play.Run("gyro 45 0 0", "wait 0.1");
        Transform view = Play.Find("View").transform;
        Assert.Equal(45, view.rotation.eulerAngles.x, 2);
        Play.Run("gyro 90 0 0", "accel " + Play.Walk(250), "wait 5");
        Assert.True(Play.Get<VRCamera>("VRCamera").steps >= 8);
        Assert.True(view.position.z > 10);
    }

    [Fact]
    public void RecorderWritesItsSamplesAndKeepsItsSettingsInRange()
    {
        Play.Start("recorder");
        AccelTester tester = Play.Get<AccelTester>("AccelTester");
        // Five decrements followed by one increment settle at 1000. The same wait also shows the
        // threshold label formatted with one decimal, as 9.0.
        for (int i = 0; i < 5; i++) Play.Run("press AccelTester DecNumPoints");
        Play.Run("press AccelTester IncNumPoints", "press AccelTester DecThreshold", "wait 0.1");
        Assert.Equal(1000, tester.numPoints);
        Assert.Equal("1000", Play.Get<Text>("PointsLabel").text);
        Assert.Equal("9.0", Play.Get<Text>("ThresholdLabel").text);
        tester.numPoints = 99900;
        tester.threshold = 0.5f;
        // Both settings are clamped: the point count at 100000 and the threshold at 0.
        Play.Run("press AccelTester IncNumPoints", "press AccelTester IncNumPoints", "press AccelTester DecThreshold");
        Assert.Equal(100000, tester.numPoints);
        Assert.Equal(0, tester.threshold);

        // Recording is stopped after 2 s of a 4 s walk, so at 0.02 s a sample there are about 100
        // lines, each with 19 space-separated fields.
        Play.Run("press AccelTester Run", "accel " + Play.Walk(200), "wait 2", "press AccelTester Stop");
        string[] lines = File.ReadAllLines("/storage/emulated/0/download/file.txt");
        Assert.InRange(lines.Length, 95, 105);
        Assert.All(lines, l => Assert.Equal(19, l.Split(' ').Length));
        Assert.StartsWith("Written to /storage/emulated/0/download/file.txt", Play.Get<Text>("LogLabel").text);

        Play.Run("key Escape");
        Assert.True(Host.quit);
    }

    [Fact]
    public void RecorderStopsByItselfWhenNumPointsAreTaken()
    {
        Play.Start("recorder");
        Play.Get<AccelTester>("AccelTester").numPoints = 500;
        // The increment is pressed after Run, yet the file still holds exactly 500 lines. So the
        // count in force when recording started is the one used.
        Play.Run("press AccelTester Run", "press AccelTester IncNumPoints", "accel " + Play.Walk(600), "wait 12");
        Assert.Equal(500, File.ReadAllLines("/storage/emulated/0/download/file.txt").Length);
        Assert.Equal("Written to /storage/emulated/0/download/file.txt 500 lines", Play.Get<Text>("LogLabel").text);
    }
}
