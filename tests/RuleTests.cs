/*
 * Feeds fixed inputs to the motion-signal helpers and the preference wrappers, then checks the
 * outputs. Each smoother is checked against a plain Smoother, or against itself with a delay. The
 * three step detectors take synthetic accelerometer points through the small helpers Steps and
 * Cycle. The preference tests call Host.Reset first so that keys written by other tests don't
 * change their results.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the motion scenes rest on: smoothing, maximum, peaks, the three step detectors,
/// and the PlayerPrefs helpers the tutorial flag goes through.</summary>
public class RuleTests
{
    [Fact]
    public void SmootherRisesTowardAStepAndTheBufferDelaysIt()
    {
        // The delay argument 3 shows up as a two-sample lag: late[i] equals outputs[i-2], and
        // late[1] is still 0.
        Smoother plain = new Smoother(4), delayed = new Smoother(4, 3);
        float[] outputs = new float[10], late = new float[10];
        for (int i = 0; i < 10; i++)
        {
            plain.Put(8);
            delayed.Put(8);
            outputs[i] = plain.GetSmoothedValue();
            late[i] = delayed.GetSmoothedValue();
        }
        // A constant input of 8 gives a first output strictly between 0 and 8 that rises on each
        // Put and reaches 8, to four decimals, by the tenth.
        Assert.True(outputs[0] > 0 && outputs[0] < 8);
        Assert.True(outputs[1] > outputs[0]);
        Assert.Equal(8, outputs[9], 4);
        // A delayed smoother read before any Put returns 0.
        Assert.Equal(0, new Smoother(4, 3).GetSmoothedValue());
        Assert.Equal(0, late[1]);
        for (int i = 2; i < 10; i++) Assert.Equal(outputs[i - 2], late[i]);
    }

    [Fact]
    public void SmootherVector3SmoothsEachAxisAndTakesNoDelayBelowZero()
    {
        // A negative delay behaves like no delay: each axis matches an undelayed Smoother fed that
        // axis alone.
        SmootherVector3 s = new SmootherVector3(4, -1);
        Smoother x = new Smoother(4), z = new Smoother(4);
        for (int i = 0; i < 6; i++)
        {
            s.Put(new Vector3(i, 0, -2 * i));
            x.Put(i);
            z.Put(-2 * i);
            Assert.Equal(x.GetSmoothedValue(), s.GetSmoothedValue().x, 4);
            Assert.Equal(z.GetSmoothedValue(), s.GetSmoothedValue().z, 4);
        }
        // After inputs 0 to 5, the x reading of 3.5 equals (2+3+4+5)/4.
        Assert.Equal(3.5f, s.GetSmoothedValue().x, 4);
        Assert.Equal(Vector3.zero, new SmootherVector3(4, 2).GetSmoothedValue());
    }

    [Fact]
    public void MaximumKeepsTheMaximumOfTheLastValues()
    {
        Maximum m = new Maximum(3);
        // With a window of 3, putting 0 leaves {3,1,0}, whose maximum is 3, and putting 2 leaves
        // {1,0,2}, whose maximum is 2.
        float[] seen = new[] { 5f, 3, 1, 0, 2, -1, -1 }.Select(v => { m.Put(v); return m.GetMaimumValue(); }).ToArray();
        Assert.Equal(new[] { 5f, 5, 5, 3, 2, 2, 2 }, seen);
    }

    [Fact]
    public void PeakDetectorIgnoresSmallSignalsAndReportsSwings()
    {
        // Values whose size is at most 5 return 0; after that, 10 falling to 8 returns 2 and -10
        // rising to -5 returns -5.
        PeakDetector d = new PeakDetector(-5);
        Assert.All(new[] { 3f, -4, 5, -5 }, v => Assert.Equal(0, d.Put(v)));
        Assert.Equal(new[] { 0f, 0, 2, 0, -5 }, new[] { 6f, 10, 8, -10, -5 }.Select(d.Put).ToArray());
    }

    [Fact]
    public void StepDetectorTellsForwardFromBackwardSteps()
    {
        StepDetector d = new StepDetector();
        // Points in the order up, back on z, then down return 1 on the last point.
        Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { Vector3.zero, new Vector3(0, 9, 0), new Vector3(0, 0, -9), new Vector3(0, -9, 0) }.Select(d.PutPoint).ToArray());
        // Up, forward on z, then down returns -1.
        Assert.Equal(new[] { 0, 0, -1 }, new[] { new Vector3(0, 9, 0), new Vector3(0, 0, 9), new Vector3(0, -9, 0) }.Select(d.PutPoint).ToArray());
        // A pattern that starts with a downward point reports nothing.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { new Vector3(0, -9, 0), new Vector3(0, 0, 9), new Vector3(0, 9, 0) }.Select(d.PutPoint).ToArray());
        // Up then down with no z point between them reports nothing.
        Assert.Equal(new[] { 0, 0 }, new[] { new Vector3(0, 9, 0), new Vector3(0, -9, 0) }.Select(d.PutPoint).ToArray());
        // a full pattern of neither direction starts over, so the next forward step counts
        StepDetector full = new StepDetector();
        // The first z+y point finishes no step, and the later up, back, down sequence is still
        // counted.
        Assert.Equal(new[] { 0, 0, 0, 0, 1 }, new[] { new Vector3(0, 9, 9), new Vector3(0, 0, 9), new Vector3(0, 9, 0), new Vector3(0, 0, -9), new Vector3(0, -9, 0) }.Select(full.PutPoint).ToArray());
    }

    /// <summary>
    /// Each step gets 24 zero points first, and the result is the first point's return plus ten
    /// times the second's.
    /// </summary>
    static int[] Steps(StepDetector2 d, params float[] forwardZ)
    {
        // a quiet phone between steps, then a vertical point and a forward or backward one
        return forwardZ.Select(z =>
        {
            for (int i = 0; i < 24; i++) d.PutPoint(0, 0, 0);
            return d.PutPoint(0, 9, 0) + 10 * d.PutPoint(0, 0, z);
        }).ToArray();
    }

    [Fact]
    public void StepDetector2GivesDirectionsDropsReversalsAndIgnoresShaking()
    {
        // each result is 10 times the step's second point plus its first
        Assert.Equal(new[] { -10, 0, 10, 10 }, Steps(new StepDetector2(), 9, -9, -9, -9));
        StepDetector2 d = new StepDetector2();
        // Without quiet points first, a back point followed by up then down returns -1 on the down
        // point.
        Assert.Equal(0, d.PutPoint(0, 0, -9));
        Assert.Equal(new[] { 0, -1 }, new[] { d.PutPoint(0, 9, 0), d.PutPoint(0, -9, 0) });

        StepDetector2 shaken = new StepDetector2();
        // Twelve large points on all axes stop the next valid-looking pair from counting.
        for (int i = 0; i < 12; i++) shaken.PutPoint(9, 9, 9);
        Assert.Equal(new[] { 0, 0 }, new[] { shaken.PutPoint(0, 9, 0), shaken.PutPoint(0, 0, -9) });
    }

    /// <summary>
    /// Maps each state number to the y and z signs the detector uses, and returns only the vector
    /// from the final point.
    /// </summary>
    static Vector4 Cycle(StepDetector3 d, params int[] states)
    {
        // states as the detector numbers them: 0 (y+, z+), 1 (y+, z-), -1 (y-, z+), -2 (y-, z-)
        Vector4 last = Vector4.zero;
        foreach (int s in states) last = d.PutPoint(1, s >= 0 ? 1 : -1, s == 0 || s == -1 ? 1 : -1);
        return last;
    }

    [Fact]
    public void StepDetector3ScoresEachCycleWhenItEnds()
    {
        StepDetector3 d = new StepDetector3();
        int[] forward = Enumerable.Repeat(0, 10).Concat(Enumerable.Repeat(1, 15)).ToArray();
        // No score appears until state -2 closes the cycle: 10 and 15 points out of 25 give 0.4
        // and 0.6.
        Assert.Equal(Vector4.zero, Cycle(d, forward));
        Vector4 step = Cycle(d, -2);
        Assert.Equal(new Vector4(0.4f, 0.6f, 0, 0), step);

        int[] weak = Enumerable.Repeat(-1, 5).Concat(Enumerable.Repeat(1, 15)).Concat(Enumerable.Repeat(0, 10)).Concat(new[] { -2 }).ToArray();
        Assert.True(Cycle(d, weak).x < 0);

        int[] backward = Enumerable.Repeat(1, 4).Concat(Enumerable.Repeat(0, 10)).Concat(Enumerable.Repeat(1, 7)).Concat(new[] { -1 }).ToArray();
        Vector4 back = Cycle(d, backward);
        // 4+10+7 gives 21 points before the closing -1, and the ten state-0 points among them give
        // -10/21.
        Assert.Equal(-10f / 21, back.x, 4);
        Assert.Equal(1, back.w);
    }

    [Fact]
    public void PlayerPrefsHelperSavesThreeTypesAndRefusesOthers()
    {
        Host.Reset(null, 0, 1080, 1920);
        PlayerPrefsHelper.Save("i", 3);
        PlayerPrefsHelper.Save("f", 1.5f);
        PlayerPrefsHelper.Save("s", "x");
        Assert.Equal(3, PlayerPrefsHelper.Load("i", typeof(int)));
        // Asking for float? still returns the stored float.
        Assert.Equal(1.5f, PlayerPrefsHelper.Load("f", typeof(float?)));
        Assert.Equal("x", PlayerPrefsHelper.Load("s", typeof(string)));
        Assert.Null(PlayerPrefsHelper.Load("missing", typeof(int)));
        // Loading a string key as bool returns 0, while a missing key returns null.
        Assert.Equal(0, PlayerPrefsHelper.Load("s", typeof(bool)));
        // Only int, float and string can be saved; a bool throws.
        Assert.Throws<PlayerPrefsException>(() => PlayerPrefsHelper.Save("b", true));
        Assert.True(PlayerPrefsHelper.Remove("i"));
        Assert.False(PlayerPrefs.HasKey("i"));
    }

    class Saver : DataSaverHelper
    {
        /// <summary>
        /// These wrappers reach the protected _LoadValue with a null second argument.
        /// </summary>
        public static int? Int(string key, int d) { return _LoadValue(key, null, d); }
        public static string Text(string key, string d) { return _LoadValue(key, null, d); }
    }

    [Fact]
    public void DataSaverHelperSavesTheDefaultForAMissingKey()
    {
        Host.Reset(null, 0, 1080, 1920);
        // A fresh read returns false and stores 0 under the key.
        Assert.False(DataSaver.IsTutorialShowed);
        Assert.Equal(0, PlayerPrefs.GetInt("_isTutorialShowed", -1));
        DataSaver.IsTutorialShowed = true;
        Assert.True(DataSaver.IsTutorialShowed);
        // A stored 2 reads as false, so not every nonzero value counts as shown.
        PlayerPrefs.SetInt("_isTutorialShowed", 2);
        Assert.False(DataSaver.IsTutorialShowed);

        Assert.Equal(7, Saver.Int("n", 7));
        Assert.Equal(7, PlayerPrefs.GetInt("n"));
        // Once the default 7 has been saved, a later default of 9 is ignored.
        Assert.Equal(7, Saver.Int("n", 9));
        Assert.Equal("a", Saver.Text("t", "a"));
        Assert.Equal("a", PlayerPrefs.GetString("t"));
    }
}
