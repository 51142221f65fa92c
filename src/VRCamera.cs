using UnityEngine;

public class VRCamera : MonoBehaviour
{
    public GameObject toRotate;

    public int steps = 0;

    float coolDown = 0f;

    int indF = 0;
    int indL = 0;
    float rotX = 0;
    float[] buffer = new float[20];

    public float averageVelocity;

    string sign = "+";

    void Start()
    {
        Input.gyro.enabled = true;
        Input.gyro.updateInterval = Time.fixedDeltaTime;

        indF = 0;
        indL = (indF + 1) % (this.buffer.Length);
    }

    void Update()
    {
        Vector3 gv = Input.gyro.attitude.eulerAngles;

        toRotate.transform.rotation = Quaternion.Euler(-gv.x, -gv.y, gv.z);
        this.toRotate.transform.Rotate(90f, 0, 0, Space.World);
        averageVelocity = Mathf.Lerp(averageVelocity, 0f, 10f * Time.deltaTime);

        Vector3 forward = toRotate.transform.forward;
        forward.y = 0;
        forward.Normalize();

        // averageVelocity is the step a frame at 60 frames a second; scaled by the frame time, the
        // distance walked is the same at any frame rate.
        toRotate.transform.Translate(averageVelocity * 60f * Time.deltaTime * forward, Space.World);
    }

    void FixedUpdate()
    {
        // rotX is the mean pitch rate of the last 20 samples: the oldest leaves before the new
        // one enters.
        rotX -= buffer[indF] / buffer.Length;
        buffer[indF] = Mathf.Abs(Input.gyro.rotationRate.x);
        rotX += buffer[indF] / buffer.Length;

        indF = (indF + 1) % buffer.Length;
        indL = (indF + 1) % buffer.Length;

        // The buffer updates even during the 0.5 s pause after a step, so rotX stays current.
        if (coolDown > 0f)
        {
            coolDown -= Time.fixedDeltaTime;
            return;
        }

        Vector3 acc = Input.gyro.userAcceleration;

        float AY = Mathf.Abs(10 * acc.y);
        float AZ = Mathf.Abs(10 * acc.z);

        // Scaled y and z acceleration must both lie between 0.5 and 2.5, and the pitch rate must
        // stay low, so tilting isn't counted.
        if ((AY > 0.5f) && (AY < 2.5f) && (AZ > 0.5f) && (AZ < 2.5f) && (rotX < 0.15f))
        {
            if (acc.z * acc.y < 0)
                Step(-1);
            else
                Step(1);
        }

    }

    void Step(int s)
    {
        if (s < 0)
            sign = "-";
        else
            sign = "+";

        steps++;
        coolDown = 0.5f;

        // Speed moves halfway toward 0.9: 0.45 after the first step, then 0.675. Update decays it
        // back toward 0.
        averageVelocity = (averageVelocity + 0.9f) / 2f;
    }
}
