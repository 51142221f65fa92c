using UnityEngine;

/// <summary>
/// Keeps the maximum of the last n values. The window is filled with float.MinValue to start.
/// </summary>
public class Maximum {

    private float[] accumulator;
    private int ind;
    private int indGet;
    private int indPut;
    private float maximum;

    public Maximum(int n) {
        if (n < 1) {
            n = 1;
        }
        accumulator = new float[n];
        ind = 0;
        maximum = float.MinValue;
        for (int i = 0; i < accumulator.Length; i++) {
            accumulator[i] = maximum;
        }
    }

    public void Put(float v) {
        // The new value always replaces the oldest one. If that one was the current maximum, the
        // whole window is rescanned; otherwise the maximum can only grow.
        if (accumulator[ind] == maximum) {
            accumulator[ind] = v;
            maximum = accumulator[0];
            for (int i = 1; i < accumulator.Length; i++) {
                if (accumulator[i] > maximum) {
                    maximum = accumulator[i];
                }
            }
        }
        else {
            accumulator[ind] = v;
            if (v > maximum) {
                maximum = v;
            }
        }
        ind = (ind + 1) % accumulator.Length;
    }

    public float GetMaimumValue() {
        return maximum;
    }

}
