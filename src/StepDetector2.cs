/*
 * Detects a step from a stream of three signed per-axis values: a y above 5 opens a window, and
 * the next z beyond plus or minus 5, or y below -5, closes it with a direction. A running measure
 * of how many axes were recently above 5 acts as a shake gate, and the previous direction
 * suppresses an immediate reversal.
 */
using UnityEngine;

public class StepDetector2 {
    
    private enum State {
        waitFirstPoint, waitSecondPoint
    }

    private enum StepDirection {
        unknown, forward, backward
    }

    private State state;
    private StepDirection direction;
    private StepDirection prevDirection;
    private bool returnResult;
    private int counter;
    private Maximum max = new Maximum(12);
    private Smoother isShake = new Smoother(12);

    public StepDetector2() {

    }

    public int PutPoint(float px, float py, float pz) {
        counter++;
        // The maximum of this axis count (0 to 3) over the last 12 samples is averaged over 12
        // more; the gate below passes only while that mean is under 0.5.
        max.Put((Mathf.Abs(px) > 5.0f ? 1 : 0) + (Mathf.Abs(py) > 5.0f ? 1 : 0) + (Mathf.Abs(pz) > 5.0f ? 1 : 0));
        isShake.Put(max.GetMaimumValue());
        if (state == State.waitFirstPoint) {
            if (py > 5.0f) {
                counter = 0;
                state = State.waitSecondPoint;
                direction = StepDirection.unknown;
            }
        }
        else if (state == State.waitSecondPoint) {
            if (py > 5.0f) {
                counter = 0;
                state = State.waitSecondPoint;
                direction = StepDirection.unknown;
            }
            else if (pz < -5.0f) {
                direction = StepDirection.forward;
                returnResult = true;
            }
            else if (pz > 5.0f) {
                direction = StepDirection.backward;
                returnResult = true;
            }
            else if (py < -5.0f) {
                returnResult = true;
            }
        }
        // counter also grows while waiting for the first point, so after 80 samples without a
        // completed step the stored previous direction is forgotten.
        if (counter >= 80) {
            state = State.waitFirstPoint;
            prevDirection = StepDirection.unknown;
        }
        if (returnResult) {
            int result = 0;
            if (isShake.GetSmoothedValue() < 0.5f) {
                if (direction == StepDirection.forward) {
                    if (prevDirection != StepDirection.backward) {
                        result = 1;
                    }
                    else {
                        result = 0;
                    }
                }
                else if (direction == StepDirection.backward) {
                    if (prevDirection != StepDirection.forward) {
                        result = -1;
                    }
                    else {
                        result = 0;
                    }
                }
                else {
                    // A y below -5 with no z event yields -1.
                    result = -1;
                }
            }
            else {
                result = 0;
            }
            returnResult = false;
            counter = 0;
            state = State.waitFirstPoint;
            // Updated even when the shake gate or the reversal rule gave 0.
            prevDirection = direction;
            direction = StepDirection.unknown;
            return result;
        }
        return 0;
    }

    public int PutPoint(Vector3 accel) {
        return PutPoint(accel.x, accel.y, accel.z);
    }

}
