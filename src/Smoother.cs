using UnityEngine;

/// <summary>
/// A running mean over the last n values. It starts from zeros, so the first n outputs are pulled
/// toward 0.
/// </summary>
public class Smoother {
    
    private float[] accumulator;
    private float[] buffer;
    private int indF;
    private int indL;
    private int indGet;
    private int indPut;
    private float smoothedValue;

    public Smoother(int n, int m = 0) {
        if (n < 1) {
            n = 1;
        }
        accumulator = new float[n];
        buffer = new float[m];
        indF = 0;
        indL = (indF + 1) % n;
        indGet = m - 1;
        indPut = m - 1;
        smoothedValue = 0.0f;
    }

    public void Put(float v) {
        // The oldest value, in the slot about to be overwritten, leaves the mean before the new one
        // enters. The mean is updated incrementally, so float rounding can add up over long runs.
        smoothedValue -= accumulator[indF] / accumulator.Length;
        accumulator[indF] = v;
        smoothedValue += accumulator[indF] / accumulator.Length;
        indF = (indF + 1) % accumulator.Length;
        indL = (indF + 1) % accumulator.Length;
        // With m > 0 the output is the mean delayed by a ring buffer of size m.
        if (buffer.Length > 0) {
            buffer[indPut] = smoothedValue;
            indGet = (indGet + 1) % buffer.Length;
            indPut = (indPut + 1) % buffer.Length;
        }
    }

    public float GetSmoothedValue() {
        if (buffer.Length == 0) {
            return smoothedValue;
        }
        return buffer[indGet];
    }

}
