/*
 * Turns a signal into signed turning-point reports: it arms once the input passes plus or minus
 * threshold, then tracks the running extreme and flips direction when the input retreats from it
 * by at least 10% of the max-to-min span.
 */
using UnityEngine;

public class PeakDetector {

    private float min, max;
    private float threshold = 2.0f;
    private float treshold_coeff = 0.1f;

    private enum Slope {
        undef, incline, decline
    }

    private Slope slope;

    public PeakDetector(float thr) {
        threshold = Mathf.Abs(thr);
    }

    public float Put(float v) {
        var peak = 0.0f;
        if (slope == Slope.undef) {
            if (v > threshold) {
                slope = Slope.incline;
            }
            if (v < -threshold) {
                slope = Slope.decline;
            }
        }
        if (slope == Slope.incline) {
            if (v > max) {
                max = v;
            }
            else {
                if (max - v >= treshold_coeff * (max - min)) {
                    min = v;
                    slope = Slope.decline;
                    // The report is the size of the retreat, not of the swing: with min 0 and max
                    // 20, an input of 17 returns 3.
                    peak = max - min;
                }
            }
        }
        else if (slope == Slope.decline) {
            if (v < min) {
                min = v;
            }
            if (v - min >= treshold_coeff * (max - min)) {
                max = v;
                slope = Slope.incline;
                peak = min - max;
            }
        }
        return peak;
    }

}
