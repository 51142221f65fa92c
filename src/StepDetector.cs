/*
 * Matches the y and z components of an acceleration vector against two four-event sign sequences
 * and reports a step direction. PutPoint reduces each sample to a y class and a z class with a
 * dead zone of plus or minus 5, skips samples inside it on both axes, and fills a 2 by 4 pattern
 * one column per event; ChekPattern scores that pattern against both templates. The pattern and
 * its fill level ind persist between calls, so samples must arrive in time order; a call returns 1
 * or -1 only on the sample that completes a match, and 0 otherwise.
 */
using UnityEngine;

public class StepDetector
{

    private int ind;
    /// <summary>
    /// Row 0 holds y signs and row 1 holds z signs, and column j is the j-th event of the current
    /// sequence; y entries only ever land in column 0 (as 1) and column 2 (as -1), z entries land
    /// in columns 1 to 3, and every entry is -1, 0 or 1.
    /// </summary>
    private int[,] pattern = new int[2, 4];

    /// <summary>
    /// The first word is the y class and the second is the z class: Plus above 5, Minus below -5,
    /// Zero in between.
    /// </summary>
    private enum PointType
    {
        ZeroZero, ZeroPlus, ZeroMinus,
        PlusZero, PlusPlus, PlusMinus,
        MinusZero, MinusPlus, MinusMinus
    };

    // Конструктор
    public StepDetector()
    {

    }

    // Обработка точки
    public int PutPoint(Vector3 accel)
    {
        // The x component is ignored, and the bounds are strict, so exactly 5 or -5 counts as
        // Zero.
        PointType pt = PointType.ZeroZero;
        int res = 0;
        if (accel.y > 5.0f)
        {
            if (accel.z > 5.0f)
            {
                pt = PointType.PlusPlus;
            }
            else if (accel.z < -5.0f)
            {
                pt = PointType.PlusMinus;
            }
            else
            {
                pt = PointType.PlusZero;
            }
        }
        else if (accel.y < -5.0f)
        {
            if (accel.z > 5.0f)
            {
                pt = PointType.MinusPlus;
            }
            else if (accel.z < -5.0f)
            {
                pt = PointType.MinusMinus;
            }
            else
            {
                pt = PointType.MinusZero;
            }
        }
        else
        {
            if (accel.z > 5.0f)
            {
                pt = PointType.ZeroPlus;
            }
            else if (accel.z < -5.0f)
            {
                pt = PointType.ZeroMinus;
            }
            else
            {
                pt = PointType.ZeroZero;
            }
        }
        // ind counts filled columns, from 0 to 4; a diagonal sample, with both axes outside the
        // dead zone, fills two columns at once, in whichever order fits the current column.
        if (ind == 0)
        {
            if (pt != PointType.ZeroZero)
            {
                // Only a sample with y above 5 opens a sequence; every other class, including
                // MinusPlus and MinusMinus, leaves ind at 0.
                if (pt != PointType.ZeroPlus
                && pt != PointType.ZeroMinus
                && pt != PointType.MinusZero)
                {
                    if (pt == PointType.PlusZero)
                    {
                        pattern[0, 0] = 1;
                        pattern[1, 0] = 0;
                        ind = 1;
                    }
                    else if (pt == PointType.PlusPlus)
                    {
                        // PlusPlus counts as a y+ followed by a z+ event, so the sequence jumps to
                        // ind 2.
                        pattern[0, 0] = 1;
                        pattern[1, 0] = 0;
                        pattern[0, 1] = 0;
                        pattern[1, 1] = 1;
                        ind = 2;
                    }
                    else if (pt == PointType.PlusMinus)
                    {
                        pattern[0, 0] = 1;
                        pattern[1, 0] = 0;
                        pattern[0, 1] = 0;
                        pattern[1, 1] = -1;
                        ind = 2;
                    }
                }
            }
        }
        else if (ind == 1)
        {
            // In this and the later states a ZeroZero sample changes nothing, so quiet samples
            // between events do not break a sequence.
            if (pt != PointType.ZeroZero)
            {
                if (pt == PointType.ZeroPlus)
                {
                    pattern[0, 1] = 0;
                    pattern[1, 1] = 1;
                    ind = 2;
                }
                else if (pt == PointType.ZeroMinus)
                {
                    pattern[0, 1] = 0;
                    pattern[1, 1] = -1;
                    ind = 2;
                }
                else if (pt == PointType.PlusZero)
                {
                    // A new y+ before any z event discards the partial pattern and restarts the
                    // sequence from this sample.
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    ind = 1;
                }
                else if (pt == PointType.PlusPlus)
                {
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    pattern[0, 1] = 0;
                    pattern[1, 1] = 1;
                    ind = 2;
                }
                else if (pt == PointType.PlusMinus)
                {
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    pattern[0, 1] = 0;
                    pattern[1, 1] = -1;
                    ind = 2;
                }
                else if (pt == PointType.MinusZero)
                {
                    // A y- straight after y+ leaves column 1 empty; the three-column check below
                    // then scores 1 + 0 + 1 = 2 against both templates, which is not enough, so a
                    // z event is still needed.
                    pattern[0, 1] = 0;
                    pattern[1, 1] = 0;
                    pattern[0, 2] = -1;
                    pattern[1, 2] = 0;
                    ind = 3;
                }
                else if (pt == PointType.MinusPlus)
                {
                    // The diagonal is split here into the z event of column 1 followed by the y-
                    // of column 2, reaching ind 3, which is checked below at once.
                    pattern[0, 1] = 0;
                    pattern[1, 1] = 1;
                    pattern[0, 2] = -1;
                    pattern[1, 2] = 0;
                    ind = 3;
                }
                else if (pt == PointType.MinusMinus)
                {
                    pattern[0, 1] = 0;
                    pattern[1, 1] = -1;
                    pattern[0, 2] = -1;
                    pattern[1, 2] = 0;
                    ind = 3;
                }
            }
        }
        else if (ind == 2)
        {
            if (pt != PointType.ZeroZero)
            {
                if (pt == PointType.ZeroPlus)
                {
                    // Column 2 stays empty and the z event goes to column 3, so the pattern is
                    // complete at ind 4.
                    pattern[0, 2] = 0;
                    pattern[1, 2] = 0;
                    pattern[0, 3] = 0;
                    pattern[1, 3] = 1;
                    ind = 4;
                }
                else if (pt == PointType.ZeroMinus)
                {
                    pattern[0, 2] = 0;
                    pattern[1, 2] = 0;
                    pattern[0, 3] = 0;
                    pattern[1, 3] = -1;
                    ind = 4;
                }
                else if (pt == PointType.PlusZero)
                {
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    ind = 1;
                }
                else if (pt == PointType.PlusPlus)
                {
                    // Column 2 takes a z entry, which both templates weight 0, and no y-; after
                    // scoring, the sequence restarts from this sample's y+.
                    pattern[0, 2] = 0;
                    pattern[1, 2] = 1;
                    res = ChekPattern(pattern);
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    ind = 1;
                }
                else if (pt == PointType.PlusMinus)
                {
                    pattern[0, 2] = 0;
                    pattern[1, 2] = -1;
                    res = ChekPattern(pattern);
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    ind = 1;
                }
                else if (pt == PointType.MinusZero)
                {
                    // Reaching ind 3 triggers the check below: for y+, z-, y- it scores 1 + 1 + 1
                    // = 3 and returns 1 on this sample.
                    pattern[0, 2] = -1;
                    pattern[1, 2] = 0;
                    ind = 3;
                }
                else if (pt == PointType.MinusPlus)
                {
                    pattern[0, 2] = -1;
                    pattern[1, 2] = 0;
                    pattern[0, 3] = 0;
                    pattern[1, 3] = 1;
                    ind = 4;
                }
                else if (pt == PointType.MinusMinus)
                {
                    pattern[0, 2] = -1;
                    pattern[1, 2] = 0;
                    pattern[0, 3] = 0;
                    pattern[1, 3] = -1;
                    ind = 4;
                }
            }
        }
        else if (ind == 3)
        {
            if (pt != PointType.ZeroZero)
            {
                if (pt == PointType.ZeroPlus)
                {
                    pattern[0, 3] = 0;
                    pattern[1, 3] = 1;
                    ind = 4;
                }
                else if (pt == PointType.ZeroMinus)
                {
                    pattern[0, 3] = 0;
                    pattern[1, 3] = -1;
                    ind = 4;
                }
                else if (pt == PointType.PlusZero)
                {
                    // A y+ while the last z event is awaited scores the columns held so far and
                    // restarts the sequence from this sample.
                    res = ChekPattern(pattern);
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    ind = 1;
                }
                else if (pt == PointType.PlusPlus)
                {
                    pattern[0, 3] = 0;
                    pattern[1, 3] = 1;
                    res = ChekPattern(pattern);
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    ind = 1;
                }
                else if (pt == PointType.PlusMinus)
                {
                    pattern[0, 3] = 0;
                    pattern[1, 3] = -1;
                    res = ChekPattern(pattern);
                    for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) pattern[i, j] = 0;
                    pattern[0, 0] = 1;
                    pattern[1, 0] = 0;
                    ind = 1;
                }
                else if (pt == PointType.MinusZero)
                {
                    // A second y- keeps the pattern and sets ind to 4, so the sequence closes
                    // below after one more scoring of the same columns.
                    ind = 4;
                }
                else if (pt == PointType.MinusPlus)
                {
                    pattern[0, 3] = 0;
                    pattern[1, 3] = 1;
                    ind = 4;
                }
                else if (pt == PointType.MinusMinus)
                {
                    pattern[0, 3] = 0;
                    pattern[1, 3] = -1;
                    ind = 4;
                }
            }
        }
        // Branches that already scored the pattern are not scored again. Example: y+, then y-,
        // then z+ gives 1 + 0 + 1 + 1 = 3 against the first template and returns 1.
        if (ind >= 3 && res == 0)
        {
            res = ChekPattern(pattern);
        }
        // A match, or a full pattern that matches neither direction, starts a new sequence.
        if (res != 0 || ind == 4)
        {
            ind = 0;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    pattern[i, j] = 0;
                }
            }
            return res;
        }
        return 0;
    }

    // Возвращает направление развития движения для выбранного паттерна
    private int ChekPattern(int[,] pattern)
    {
        // p1 scores a y cycle of +,0,-,0 with z going -, then + (result 1). p2 scores z going +,
        // then - (result -1). Either needs more than 2: an exact p1 match gives 1+1+1+1 = 4.
        int[,] p1 = {
            {  1,  0, -1,  0 },
            {  0, -1,  0,  1 }
        };
        // Both templates share row 0 and their z rows are negatives of each other, so the z part
        // adds to one score what it takes from the other; with the shared part at most 2, at most
        // one template can exceed 2, and the order of the two checks changes no result.
        int[,] p2 = {
            { 1, 0, -1,  0 },
            { 0, 1,  0, -1 }
        };
        var res = 0;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                res += p1[i, j] * pattern[i, j];
            }
        }
        if (res > 2)
        {
            return 1;
        }
        res = 0;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                res += p2[i, j] * pattern[i, j];
            }
        }
        if (res > 2)
        {
            return -1;
        }
        return 0;
    }

}
