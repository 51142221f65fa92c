/*
 * Keeps the mean of the last n vectors, updated by removing the overwritten sample's share and
 * adding the new one's; with m above 0 the mean also passes through an m-slot delay line. Slots
 * start at zero, so a single Put of v reads v/n.
 */
using UnityEngine;

public class SmootherVector3 {

    private Vector3[] accumulator;
    private Vector3[] buffer;
    private int indF;
    private int indL;
    private int indGet;
    private int indPut;
    private Vector3 smoothedValue;

    public SmootherVector3(int n, int m = 0) {
        if (n < 1) {
            n = 1;
        }
        if (m < 0) {
            m = 0;
        }
        accumulator = new Vector3[n];
        buffer = new Vector3[m];
        indF = 0;
        indL = (indF + 1) % n;
        indGet = m - 1;
        indPut = m - 1;
        smoothedValue = Vector3.zero;
    }

    public void Put(Vector3 v) {
        smoothedValue -= accumulator[indF] / accumulator.Length;
        accumulator[indF] = v;
        smoothedValue += accumulator[indF] / accumulator.Length;
        indF = (indF + 1) % accumulator.Length;
        indL = (indF + 1) % accumulator.Length;
        if (buffer.Length > 0) {
            buffer[indPut] = smoothedValue;
            // Get reads the slot that Put will write next, so the output lags by m - 1 samples:
            // with m = 3, after three Puts it returns the first mean.
            indGet = (indGet + 1) % buffer.Length;
            indPut = (indPut + 1) % buffer.Length;
        }
    }

    public Vector3 GetSmoothedValue() {
        if (buffer.Length == 0) {
            return smoothedValue;
        }
        return buffer[indGet];
    }

}
