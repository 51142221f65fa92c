/*
 * Samples the gyroscope on every fixed tick, shows the phone's attitude on toRotate and, while
 * measuring, turns user acceleration into a heading-aligned frame, smooths it, subtracts a slow
 * bias and feeds per-axis peak signs to a StepDetector3. Run allocates numPoints-long arrays and
 * fresh filters, FixedUpdate fills one row per tick, and Stop writes the rows to a text file and
 * ends the measurement, either on request or once the arrays are full.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class AccelTester : MonoBehaviour {

    public GameObject toRotate;
    public Text lblLog, lblThresh, lblPoints;

    /// <summary>
    /// One row per tick, indexed by ind; Stop writes the first ind rows of all six arrays side by
    /// side.
    /// </summary>
    private Vector3[] array1;
    private Vector3[] array2;
    private Vector3[] array3;
    private Vector3[] array4;
    private Vector3[] array5;
    private Vector3[] array6;
    /// <summary>
    /// 20-sample running means of the scaled heading-frame acceleration; each ...2 smoother
    /// averages the first stage's output again.
    /// </summary>
    private Smoother smoothedAccelX;
    private Smoother smoothedAccelX2;
    private Smoother smoothedAccelY;
    private Smoother smoothedAccelY2;
    private Smoother smoothedAccelZ;
    private Smoother smoothedAccelZ2;
    private SmootherVector3 smoothedRotSpeed;
    private SmootherVector3 smoothedRotSpeed2;
    /// <summary>
    /// 120-sample running means of the same raw input, subtracted from the smoothed values to
    /// remove slow offsets.
    /// </summary>
    private Smoother biasAccelX;
    private Smoother biasAccelY;
    private Smoother biasAccelZ;
    private PeakDetector detectorX;
    private PeakDetector detectorY;
    private PeakDetector detectorZ;
    /// <summary>
    /// Set only on positive Y peaks and never reset by Run, so it starts at 0 and carries over
    /// between runs.
    /// </summary>
    private float lastPeakY;
    private float signX = -1;
    private float signY = -1;
    private float signZ = -1;
    private int ind;
    private bool measure;
    /// <summary>
    /// Created once with the component and not recreated by Run, so its counters carry across
    /// measurements.
    /// </summary>
    private StepDetector3 stepDetector = new StepDetector3();
    /// <summary>
    /// Being public and serialized, an Inspector value replaces this initializer; a change takes
    /// effect at the next Run.
    /// </summary>
    public int numPoints = 2000;
    public float threshold = 10.0f;

    // Use this for initialization
    void Start() {
        Input.gyro.enabled = true;
        Input.gyro.updateInterval = Time.fixedDeltaTime;
    }

    void FixedUpdate() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
        lblThresh.text = threshold.ToString("F1");
        lblPoints.text = numPoints.ToString();
        Vector3 eulerAngles = Input.gyro.attitude.eulerAngles;
        // The x and y Euler angles are negated and z is kept, then the object turns 90 degrees
        // about its own x axis; this rotation is shown on toRotate and serves as the phone frame
        // for the TransformDirection calls below.
        transform.rotation = Quaternion.Euler(-eulerAngles.x, -eulerAngles.y, eulerAngles.z);
        transform.Rotate(90, 0, 0, Space.Self);
        toRotate.transform.rotation = transform.rotation;
        if (measure) {
            // Stop is reached one tick after the last slot is filled, so every slot of the arrays
            // sized at Run is written, even if numPoints changed since.
            if (ind >= array1.Length) {
                Stop();
            }
            else {
                lblLog.text = ind.ToString();
                var accel = Input.gyro.userAcceleration;
                accel.x = -accel.x;
                accel.y = -accel.y;
                // x and y are negated, as for the rotation rate below, before the rotation set
                // above carries the vector into world space.
                var accelW = transform.TransformDirection(accel);
                var RotationSpeed = Input.gyro.rotationRateUnbiased;
                RotationSpeed.x = -RotationSpeed.x;
                RotationSpeed.y = -RotationSpeed.y;
                var RotationSpeedW = transform.TransformDirection(RotationSpeed);
                // делаем систему координат по ходу движения
                Vector3 forwardv = transform.forward;
                forwardv.y = 0;
                // When the phone's forward points nearly straight up or down, its horizontal part
                // is almost zero, so world forward is used instead of normalizing it.
                if (forwardv.magnitude > 0.001f) {
                    forwardv.Normalize();
                }
                else {
                    forwardv = Vector3.forward;
                }
                // This heading-only rotation replaces the attitude for the rest of the tick;
                // toRotate was updated already, and the next tick rebuilds the attitude from the
                // gyro, so nothing accumulates.
                transform.rotation = Quaternion.LookRotation(forwardv, Vector3.up);
                // перевели ускорение из системы координат телефона в систему координат по ходу движения
                var accelL = transform.InverseTransformDirection(accelW);
                var RotationSpeedL = transform.InverseTransformDirection(RotationSpeedW);
                // шаг 1 - сглаживали сырой ускорение по всем осям
                smoothedAccelX.Put(1000 * accelL.x);
                smoothedAccelY.Put(1000 * accelL.y);
                smoothedAccelZ.Put(1000 * accelL.z);
                // шаг 2 - сглаживали шаг 1 по всем осям
                smoothedAccelX2.Put(smoothedAccelX.GetSmoothedValue());
                smoothedAccelY2.Put(smoothedAccelY.GetSmoothedValue());
                smoothedAccelZ2.Put(smoothedAccelZ.GetSmoothedValue());
                smoothedRotSpeed.Put(RotationSpeedL);
                smoothedRotSpeed2.Put(smoothedRotSpeed.GetSmoothedValue());
                // шаг 3 - сглаживали сырое ускорение по всем осям с большим окном - это есть величина смещения
                biasAccelX.Put(1000 * accelL.x);
                biasAccelY.Put(1000 * accelL.y);
                biasAccelZ.Put(1000 * accelL.z);
                // шаг 4 - чистое ускорение
                // отдельно пиковые Х детекторы - X полуось шага 
                var peakX = detectorX.Put(smoothedAccelX2.GetSmoothedValue() - biasAccelX.GetSmoothedValue());
                // A tick without a peak returns 0 and leaves the latched sign as it was.
                if (peakX > 0) {
                    signX = 1;
                }
                if (peakX < 0) {
                    signX = -1;
                }
                // отдельно пиковый Y детектор - Y полуось шага 
                var peakY = detectorY.Put(smoothedAccelY2.GetSmoothedValue() - biasAccelY.GetSmoothedValue());
                if (peakY > 0) {
                    signY = 1;
                    lastPeakY = peakY;
                }
                if (peakY < 0) {
                    signY = -1;
                }
                // отдельно пиковый Z детектор - Z полуось шага 
                var peakZ = detectorZ.Put(smoothedAccelZ2.GetSmoothedValue() - biasAccelZ.GetSmoothedValue());
                if (peakZ > 0) {
                    signZ = 1;
                }
                if (peakZ < 0) {
                    signZ = -1;
                }
                // шаг 5 - определяем переднее направление
                var res = stepDetector.PutPoint(signX, signY, signZ);
                // res.x is dropped while the last positive Y peak was 4 or less, which includes
                // every tick before the first positive Y peak, when lastPeakY is 0.
                if (lastPeakY <= 4) res.x = 0;
                // шаг 6 - заполняем массивы для записи в файл

                // сырое ускорение
                array1[ind] = new Vector3(smoothedAccelX.GetSmoothedValue(), smoothedAccelY.GetSmoothedValue(), smoothedAccelZ.GetSmoothedValue()) - new Vector3(biasAccelX.GetSmoothedValue(), biasAccelY.GetSmoothedValue(), biasAccelZ.GetSmoothedValue());
                // сглаженное ускорение
                array2[ind] = new Vector3(smoothedAccelX2.GetSmoothedValue(), smoothedAccelY2.GetSmoothedValue(), smoothedAccelZ2.GetSmoothedValue()) - new Vector3(biasAccelX.GetSmoothedValue(), biasAccelY.GetSmoothedValue(), biasAccelZ.GetSmoothedValue());
                // длины полуосей (Х не тестил)
                array3[ind] = new Vector3(res.x, 0, 0);
                // пики по X Y Z
                array4[ind] = new Vector3(peakX, peakY, peakZ);
                array5[ind] = new Vector3(signX, signY, signZ);
                array6[ind] = new Vector3(res.y, res.z, res.w);
                ind++;
            }
        }
    }

    // запустили измерения
    public void Run() {
        array1 = new Vector3[numPoints];
        array2 = new Vector3[numPoints];
        array3 = new Vector3[numPoints];
        array4 = new Vector3[numPoints];
        array5 = new Vector3[numPoints];
        array6 = new Vector3[numPoints];
        // Filters start from zeros, so outputs ramp up: a constant input v reads v/20 from a short
        // smoother after one tick and v/120 from a bias smoother, which settles only after 120
        // ticks.
        smoothedAccelX = new Smoother(20);
        smoothedAccelY = new Smoother(20);
        smoothedAccelZ = new Smoother(20);
        smoothedAccelX2 = new Smoother(20);
        smoothedAccelY2 = new Smoother(20);
        smoothedAccelZ2 = new Smoother(20);
        smoothedRotSpeed = new SmootherVector3(20);
        smoothedRotSpeed2 = new SmootherVector3(20);
        biasAccelX = new Smoother(120);
        biasAccelY = new Smoother(120);
        biasAccelZ = new Smoother(120);
        detectorX = new PeakDetector(5.0f);
        detectorY = new PeakDetector(5.0f);
        detectorZ = new PeakDetector(5.0f);
        signX = -1;
        signY = -1;
        signZ = -1;
        ind = 0;
        measure = true;
    }

    // завершаем измерения и пишем в файл
    public void Stop() {
        var filePath = @"/storage/emulated/0/download/file.txt";
        var lines = new string[ind];
        for (int i = 0; i < ind; i++) {
            // Each line is the row index and 18 values, three per array from array1 to array6,
            // separated by spaces; floats use default formatting under the current culture.
            lines[i] = "" + i + 
                " " + array1[i].x + " " + array1[i].y + " " + array1[i].z +
                " " + array2[i].x + " " + array2[i].y + " " + array2[i].z +
                " " + array3[i].x + " " + array3[i].y + " " + array3[i].z +
                " " + array4[i].x + " " + array4[i].y + " " + array4[i].z +
                " " + array5[i].x + " " + array5[i].y + " " + array5[i].z +
                " " + array6[i].x + " " + array6[i].y + " " + array6[i].z;
        }
        if (File.Exists(filePath)) {
            File.Delete(filePath);
        }
        // If writing throws, measure stays true, so when the arrays are full the next tick calls
        // Stop again.
        File.WriteAllLines(filePath, lines);
        lblLog.text = "Written to " + filePath + " " + ind + " lines";
        measure = false;
    }

    /// <summary>
    /// numPoints moves in steps of 500 and is kept between 500 and 100000 by these two methods.
    /// </summary>
    public void DecNumPoints() {
        numPoints -= 500;
        if (numPoints < 500) {
            numPoints = 500;
        }
    }

    public void IncNumPoints() {
        numPoints += 500;
        if (numPoints > 100000) {
            numPoints = 100000;
        }
    }

    /// <summary>
    /// Steps of 1 with a floor of 0; IncThreshold has no upper bound.
    /// </summary>
    public void DecThreshold() {
        threshold -= 1;
        if (threshold < 0) {
            threshold = 0;
        }
    }

    public void IncThreshold() {
        threshold += 1;
    }

}
