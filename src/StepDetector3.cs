/*
 * Splits a stream of y and z signs into runs and counts how many samples fall into each of four
 * sign classes; the x sign is not read. When a class -2 or -1 sample follows a class 0 or 1
 * sample, PutPoint returns a Vector4 of ratios from CalculateResult and clears the counters; all
 * other samples return zero.
 */
using UnityEngine;

public class StepDetector3
{
    public StepDetector3() { }

    private int state = -2, prevState = -2;
    private int c0, c1, c2, c3, c4;
    private bool haveGapInBlue;
    private bool count;
    private int firstColor = -2;

    public Vector4 PutPoint(float sx, float sy, float sz)
    {
        // Classes: -2 for both negative, 0 for both positive, 1 for only y positive, -1 for only z
        // positive; when neither sign is positive and they are not both negative, state keeps its
        // previous value.
        if (sy < 0 && sz < 0)
        {
            state = -2;
        }
        if (sy > 0 && sz > 0)
        {
            state = 0;
        }
        else if (sy > 0)
        {
            state = 1;
        }
        else if (sz > 0)
        {
            state = -1;
        }
        Vector4 res = Vector4.zero;
        if (state == -2)
        {
            if (prevState == 0 || prevState == 1)
            {
                res = CalculateResult();
                Drop();
            }
            // Going from -1 to -2 clears the counters without a result.
            if (prevState == -1)
            {
                Drop();
            }
            c0++;
        }
        else if (state == -1)
        {
            if (prevState == 0 || prevState == 1)
            {
                res = CalculateResult();
                Drop();
            }
            c1++;
            if (firstColor == -2)
            {
                firstColor = -1;
            }
        }
        else if (state == 0)
        {
            if (prevState == 1 && c2 > 0)
            {
                haveGapInBlue = true;
            }
            c2++;
            if (firstColor == -2)
            {
                firstColor = 0;
            }
            count = true;
        }
        else if (state == 1)
        {
            c3++;
            if (firstColor == -2)
            {
                firstColor = 1;
            }
            if (count)
            {
                c4++;
            }
        }
        prevState = state;
        return res;
    }

    private void Drop()
    {
        c0 = 0;
        c1 = 0;
        c2 = 0;
        c3 = 0;
        c4 = 0;
        haveGapInBlue = false;
        firstColor = -2;
        count = false;
    }

    private Vector4 CalculateResult()
    {
        Vector4 v = Vector4.zero;
        // c2 + c3 is at least 1 here, because the previous sample held state 0 or 1 after the last
        // Drop. Example: c0 = 2, c1 = 0, c2 = 2, c3 = 3, c4 = 3 gives y = 0.6, z = 2/7 and x = q =
        // 0.4.
        v.y = (float)c4 / (c2 + c3);
        v.z = (float)c0 / (c0 + c1 + c2 + c3);
        v.w = firstColor;
        var q = (float)c2 / (c1 + c2 + c3);
        v.x = q;
        // зеленые пролетают
        if (v.y > 0.4f)
        {
            // ура - кажется шаг
            return v;
        }
        // полуось мала
        if (v.y > 0.3f)
        {
            // но точно шаг
            if (firstColor == 1)
            {
                // назад
                v.x = -q;
            }
            return v;
        }
        // что-то идет не так
        v.x = -q;
        return v;
    }

}
