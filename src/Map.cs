/*
 * Runs a minimap singleton on a UI RectTransform that animates between minimized and maximized
 * anchor rectangles. Each frame it maps the world XZ positions of the player, registered targets,
 * the danger circle and its next safe zone to anchors. It divides by size, corrects for screen
 * aspect, and adds 0.5 so the world origin sits at the map centre. Circle icons are sized from
 * radius and screenSize, and their material thickness shrinks as they grow. Targets come through
 * AddTarget and are dropped once destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class Map : MonoBehaviour
{
  static Map instance;
  public static Map Instance()
  {
    return instance;
  }

  RectTransform rt;
  public Vector4 minimizedPos;
  public Vector4 maximizedPos;

  /// <summary>
  /// Anchor rectangle packed as (minX, minY, maxX, maxY); currPos eases toward targetPos while
  /// scale is set.
  /// </summary>
  Vector4 targetPos;
  Vector4 currPos;

  bool scale;
  bool minimizing;

  public Transform player;
  public RectTransform playerIcon;
  public RectTransform targetIconPrefab;

  float screenSize;

  public float size;

  public Transform safetyArea;
  public RectTransform safetyAreaIcon;
  Material safetyAreaMat;

  public DangerArea dangerCircle;
  Material dangerCircleMat;
  public RectTransform dangerCircleIcon;

  float screenAspect;

  List<Transform> targets = new List<Transform>();
  List<RectTransform> targetsIcons = new List<RectTransform>();

  public UnityEvent onShowMap;
  public UnityEvent onHideMap;

  float scaleFactor;

  void Awake()
  {
    instance = this;
  }

  // Use this for initialization
  void Start ()
  {
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    rt = transform as RectTransform;
    Minimize();

    // The shorter screen side, divided by the canvas scale factor below, turns a normalized radius
    // into canvas units.
    screenSize = Mathf.Min(Screen.height, Screen.width);
    screenAspect = Screen.width / (float)Screen.height;

    targetIconPrefab.gameObject.SetActive(false);

    safetyAreaMat = safetyAreaIcon.GetComponent<Image>().material;
    dangerCircleMat = dangerCircleIcon.GetComponent<Image>().material;

    Canvas canvas = rt.GetComponentInParent<Canvas>();
    scaleFactor = canvas.scaleFactor;

    screenSize /= scaleFactor;
  }
  
  // Update is called once per frame
  void Update ()
  {
    if(scale)
    {
      // Within 0.1 the rectangle snaps to its target. Opening reveals the circle icons only at
      // that point, and closing raises onHideMap.
      if(Vector4.Distance(currPos, targetPos) < 0.1f)
      {
        scale = false;
        currPos = targetPos;

        if(!minimizing)
        {
          safetyAreaIcon.gameObject.SetActive(true);
          dangerCircleIcon.gameObject.SetActive(true);
        }
        else
        {
          if(onHideMap != null) onHideMap.Invoke();
        }
      }
      else
      {
        // Exponential ease: each frame covers about 10·deltaTime of the remaining distance.
        currPos = Vector4.Lerp(currPos, targetPos, 10 * Time.deltaTime);
      }

      rt.anchorMin = new Vector2(currPos.x, currPos.y);
      rt.anchorMax = new Vector2(currPos.z, currPos.w);
      rt.anchoredPosition = Vector3.zero;
    }
    else
    {
      rt.anchorMin = new Vector2(currPos.x, currPos.y);
      rt.anchorMax = new Vector2(currPos.z, currPos.w);

      rt.anchoredPosition = Vector3.up;
    }




    float x = player.position.x;
    float y = player.position.z;

    // For example, with size 1000 and x 250 on a 16:9 screen: 0.25 divided by 1.78 is about 0.14,
    // plus 0.5 gives anchor 0.64.
    x /= size;
    y /= size;
    if(screenAspect < 1)
    {
      y *= screenAspect;
    }
    else
    {
      x /= screenAspect;
    }

    x += 0.5f;
    y += 0.5f;

    playerIcon.anchorMin = new Vector2(x, y);
    playerIcon.anchorMax = new Vector2(x, y);
    playerIcon.anchoredPosition = Vector3.zero;

    // Negated because positive world yaw turns clockwise seen from above, while positive UI z
    // rotation turns counter-clockwise.
    playerIcon.localRotation = Quaternion.Euler(0,0,-player.rotation.eulerAngles.y);

    for(int i=0; i<targets.Count; i++)
    {
      // targets and targetsIcons stay index-aligned, so a destroyed target loses the icon at the
      // same index; the i-- keeps the next pair from being skipped.
      if(targets[i] == null)
      {
        targets.RemoveAt(i);
        Destroy(targetsIcons[i].gameObject);
        targetsIcons.RemoveAt(i);
        i--;
      }
      else
      {
        // Target icons are hidden while minimized and during the opening animation.
        if(minimizing || (!minimizing && scale))
        {
          targetsIcons[i].gameObject.SetActive(false);
        }
        else
        {
          targetsIcons[i].gameObject.SetActive(true);
          
          x = targets[i].position.x;
          y = targets[i].position.z;
          
          x /= size;
          y /= size;
          if(screenAspect < 1)
          {
            y *= screenAspect;
          }
          else
          {
            x /= screenAspect;
          }
          
          x += 0.5f;
          y += 0.5f;
          
          targetsIcons[i].anchorMin = new Vector2(x, y);
          targetsIcons[i].anchorMax = new Vector2(x, y);
          targetsIcons[i].anchoredPosition = Vector3.zero;
        }
      }
    }




    float r = dangerCircle.radius;
    r /= size;
    x = dangerCircle.transform.position.x;
    y = dangerCircle.transform.position.z;
    
    x /= size;
    y /= size;
    if(screenAspect < 1)
    {
      y *= screenAspect;
    }
    else
    {
      x /= screenAspect;
    }
    
    x += 0.5f;
    y += 0.5f;
    
    dangerCircleIcon.anchorMin = new Vector2(x, y);
    dangerCircleIcon.anchorMax = new Vector2(x, y);
    dangerCircleIcon.anchoredPosition = Vector3.zero;

    // Diameter in canvas units: 2 · (radius / size) · screenSize.
    dangerCircleIcon.sizeDelta = new Vector2(2 * r * screenSize, 2 * r * screenSize);
    dangerCircleIcon.Rotate(0, 0, -10 * Time.deltaTime);
    // Outline thickness is 50 divided by the icon radius raised to 0.7, clamped to at least 1,
    // e.g. radius 100 gives about 50/25 = 2.
    float tIco = Mathf.Pow(r * screenSize, 0.7f);
    tIco = Mathf.Clamp(tIco, 1, tIco);
    dangerCircleMat.SetFloat("_Thickness", 50 / tIco);

    float rs = dangerCircle.endRadius;
    rs /= size;
    
    x = dangerCircle.endPoint.position.x;
    y = dangerCircle.endPoint.position.z;
    
    x /= size;
    y /= size;
    if(screenAspect < 1)
    {
      y *= screenAspect;
    }
    else
    {
      x /= screenAspect;
    }
    
    x += 0.5f;
    y += 0.5f;
    
    safetyAreaIcon.anchorMin = new Vector2(x, y);
    safetyAreaIcon.anchorMax = new Vector2(x, y);
    safetyAreaIcon.anchoredPosition = Vector3.zero;
    
    safetyAreaIcon.sizeDelta = new Vector2(2 * rs * screenSize, 2 * rs * screenSize);

    float tSA = Mathf.Pow(rs * screenSize, 0.7f);
    tSA = Mathf.Clamp(tSA, 1, tSA);
    safetyAreaMat.SetFloat("_Thickness", 50 / tSA);
  }

  /// <summary>
  /// Starts from the current anchors, so Minimize and Maximize can interrupt each other
  /// mid-animation.
  /// </summary>
  public void Minimize()
  {
    targetPos = minimizedPos;
    currPos = new Vector4(rt.anchorMin.x, rt.anchorMin.y, rt.anchorMax.x, rt.anchorMax.y);
    minimizing = true;

    safetyAreaIcon.gameObject.SetActive(false);
    dangerCircleIcon.gameObject.SetActive(false);

    scale = true;
  }

  public void Maximize()
  {
    if(onShowMap != null) onShowMap.Invoke();
      
    targetPos = maximizedPos;
    currPos = new Vector4(rt.anchorMin.x, rt.anchorMin.y, rt.anchorMax.x, rt.anchorMax.y);
    minimizing = false;
    scale = true;
  }

  public void Click()
  {
    // Flips the flag to choose a direction; the called method then sets it again to match.
    minimizing = !minimizing;
    if(minimizing)
    {
      Minimize();
    }
    else
    {
      Maximize();
    }
  }

  public void AddTarget(Transform t, Color c)
  {
    // Duplicates are ignored. Each new target gets an icon cloned from the hidden prefab under the
    // same parent.
    if(targets.Contains(t))
      return;

    targets.Add(t);
    RectTransform target = Instantiate(targetIconPrefab);
    target.SetParent(targetIconPrefab.parent);
    target.gameObject.SetActive(true);
    target.GetComponent<Image>().color = c;
    targetsIcons.Add(target);

    // Keeps the player icon drawn above every target icon.
    playerIcon.SetAsLastSibling();
  }
}
