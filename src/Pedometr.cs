/*
 * Counts steps from the gyroscope and moves toRotate forward in proportion to recent steps. Update
 * sets toRotate from the device attitude, can freeze its yaw while hold is true or flatten it to
 * yaw only, then decays the velocity and moves along the flattened heading. FixedUpdate copies
 * that rotation to rotator and expresses user acceleration relative to the heading. It then
 * filters each axis, turns detector peaks into signs and feeds them to the step detector; Step
 * raises the count and the velocity.
 */
using UnityEngine;

public class Pedometr : MonoBehaviour 
{
	public GameObject toRotate;
	public GameObject rotator;
	public UnityEngine.UI.Text lbl;
	public int steps;
	public bool hold {get; set;}

	/// <summary>
	/// FixedUpdate subtracts each axis's bias smoother output from the output of its two chained
	/// smoothers.
	/// </summary>
	private Smoother smoothedAccelX;
	private Smoother smoothedAccelX2;
	private Smoother smoothedAccelY;
	private Smoother smoothedAccelY2;
	private Smoother smoothedAccelZ;
	private Smoother smoothedAccelZ2;

	private Smoother biasAccelX;
	private Smoother biasAccelY;
	private Smoother biasAccelZ;

	private PeakDetector detectorX;
	private PeakDetector detectorY;
	private PeakDetector detectorZ;
	private float lastPeakY;
	
	private float signX = -1;
	private float signY = -1;
	private float signZ = -1;

	private StepDetector3 stepDetector;

	public bool onlyY;

	private float averageVelocity;
	private float yRotShift;

	void Start () 
	{
		Input.gyro.enabled = true;
		Input.gyro.updateInterval = Time.fixedDeltaTime;

		smoothedAccelX = new Smoother (20, 0);
		smoothedAccelY = new Smoother (20, 0);
		smoothedAccelZ = new Smoother (20, 0);
		
		smoothedAccelX2 = new Smoother (20, 0);
		smoothedAccelY2 = new Smoother (20, 0);
		smoothedAccelZ2 = new Smoother (20, 0);

		biasAccelX = new Smoother (120, 0);
		biasAccelY = new Smoother (120, 0);
		biasAccelZ = new Smoother (120, 0);

		detectorX = new PeakDetector (5.0f);
		detectorY = new PeakDetector (5.0f);
		detectorZ = new PeakDetector (5.0f);

		stepDetector = new StepDetector3 ();
	}
	
	// Update is called once per frame
	void Update () 
	{
        // The previous frame's final yaw is read before the rotation is overwritten, so hold can
        // measure the change.
        float oldYRot = toRotate.transform.rotation.eulerAngles.y;
        Vector3 attitude = Input.gyro.attitude.eulerAngles;
        toRotate.transform.rotation = Quaternion.Euler(-attitude.x, -attitude.y, attitude.z);
        toRotate.transform.Rotate(90, 0, 0, Space.World);

        Vector3 euler = toRotate.transform.rotation.eulerAngles;
        // While hold is true, yRotShift equals the old yaw minus the new raw yaw, so the result
        // keeps the old yaw and the gyro's turn is cancelled. After release the last shift stays
        // applied.
        if (hold) {
            yRotShift = oldYRot - euler.y;            
        }
        euler.y += yRotShift;
        toRotate.transform.rotation = Quaternion.Euler(euler);

        if (onlyY) {
			euler = toRotate.transform.rotation.eulerAngles;
			euler.x = 0;
            euler.z = 0;
			toRotate.transform.rotation = Quaternion.Euler(euler);
		}
		
		// Decays toward zero by a factor of 1 - 2·dt each frame, e.g. about 0.967 at 60 fps, so
		// motion fades once steps stop; at velocity 1 the object moves 20 units per second.
		averageVelocity = Mathf.Lerp(averageVelocity, 0, 2 * Time.deltaTime);
		
		Vector3 forward = toRotate.transform.forward;
		forward.y = 0;
		forward.Normalize();
		toRotate.transform.Translate(forward * 20 * averageVelocity * Time.deltaTime, Space.World);
		
		if (lbl != null) {
			lbl.text = steps.ToString();
		}
	}
	
	void FixedUpdate()
	{
		rotator.transform.rotation = toRotate.transform.rotation;
		
		Vector3 acceleration = Input.gyro.userAcceleration;
		acceleration.x = -acceleration.x;
		acceleration.y = -acceleration.y;
		
        // Rotating by the full attitude gives world acceleration. The inverse of the yaw-only
        // rotation then leaves it relative to the heading, with y vertical.
        Vector3 land = rotator.transform.TransformDirection(acceleration);

        Vector3 planeForward = rotator.transform.forward;
        planeForward.y = 0;
        // Pointing the device straight up or down leaves no usable heading, so world forward is
        // used instead.
        if (planeForward.magnitude > 0.001f) {
            planeForward.Normalize();
        } else {
            planeForward = Vector3.forward;
        }
        rotator.transform.rotation = Quaternion.LookRotation(planeForward, Vector3.up);

        Vector3 relative = rotator.transform.InverseTransformDirection(land);

        smoothedAccelX.Put(1000 * relative.x);
		smoothedAccelY.Put(1000 * relative.y);
		smoothedAccelZ.Put(1000 * relative.z);
		
		smoothedAccelX2.Put(smoothedAccelX.GetSmoothedValue());
		smoothedAccelY2.Put(smoothedAccelY.GetSmoothedValue());
		smoothedAccelZ2.Put(smoothedAccelZ.GetSmoothedValue());
		
		biasAccelX.Put(1000 * relative.x);
		biasAccelY.Put(1000 * relative.y);
		biasAccelZ.Put(1000 * relative.z);
		
		float resultX = detectorX.Put(smoothedAccelX2.GetSmoothedValue() - biasAccelX.GetSmoothedValue());
		// A zero result leaves the sign unchanged, so each sign holds the direction of its last
		// detected peak.
		if (resultX > 0) {
            signX = 1;
        }
		
		if (resultX < 0) {
            signX = -1;
        }
		
		float resultY = detectorY.Put(smoothedAccelY2.GetSmoothedValue() - biasAccelY.GetSmoothedValue());
		if (resultY > 0) {
            signY = 1;
            // lastPeakY keeps the latest positive vertical peak; steps count only while it exceeds
            // 3.
            lastPeakY = resultY;
        }
		
		if (resultY < 0) {
            signY = -1;
        }
		
		float resultZ = detectorZ.Put(smoothedAccelZ2.GetSmoothedValue() - biasAccelZ.GetSmoothedValue());
		if (resultZ > 0) {
            signZ = 1;
        }
		
		if (resultZ < 0) {
            signZ = -1;
        }

        Vector4 peak = stepDetector.PutPoint(signX, signY, signZ);
		
		float step = lastPeakY > 3f ? peak.x : 0.0f;
		if (step > 0.0f) {
            Step (1);
        }
		
		if (step < 0.0f) {
            Step (1);
        }
	}
	
	private void Step(int s)
	{
		steps += s;
		// Velocity moves halfway toward 1 each step, e.g. 0, then 0.5, then 0.75, so steady
		// walking approaches 1.
		averageVelocity = (averageVelocity + s * 1.0f) / 2;
	}
}
