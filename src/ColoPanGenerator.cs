/*
 * Turns pointer strokes into pieces that ColoGame builds. Update polls the left mouse button and
 * routes it to TouchBegan, TouchMoved and TouchReleased. AddTouch stores each step, clipped
 * against obstacles through DrawableChecker and Interpolate, and sums the stroke length. A press
 * starts PETIT mode, which TouchMoved turns into NOBI once nobiPanChecker latches, or into MARU
 * after a long enough hold. TouchReleased passes a single point or a thinned stroke to
 * game.CreateColoPan and resets the per-stroke state.
 */
#define RELEASE

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ColoPanGenerator : BaseColoPanGenerator {
  /// <summary>
  /// Caps the stroke length outside MARU mode and sets the gauge scale: a totalLength of 10 gives a
  /// fill of (25 - 10) / 25 = 0.6.
  /// </summary>
  private const float MAX_LENGTH = 25.0f;

  public bool isEnabled = true;

  public DrawableChecker DrawableChecker;

  public GameObject UndrawableMarker;
  /// <summary>
  /// Seconds until Update hides the marker; TouchMoved refills it on each held frame, so it only
  /// runs out after release.
  /// </summary>
  private float undrawableMarkerLeftTime;

  public NobiPanChecker nobiPanChecker;

  private bool startNobiCreate;

  public GameObject TrailArea;

  public GameObject maruPanEffect;

  public ColoGame game;

  public enum DrawingMode {
    WAIT,
    PETIT,
    MARU,
    NOBI
  }
  /// <summary>
  /// WAIT between strokes and PETIT from each press; once MARU is set it stays until release,
  /// because the NOBI test in TouchMoved excludes MARU.
  /// </summary>
  private DrawingMode drawingMode;

  public Transform maruPanCursorArea;
  private GameObject maruPanCursor;
  private GameObject maruPanCursorClone;

  public GameObject NobiPanGageParent;
  public Image      NobiPanGage;
  private int nobiPanCount;

  List<Vector3> touches = new List<Vector3>();
  Vector3 lastTouch;
  float touchTime;
  float marupanExpandTime;
  const float MARUPAN_TAP_DISTANCE_Y = 0.8f;

  bool isTouching;

  float totalLength;

  /// <summary>
  /// Largest heading change, in degrees, at which MergeAlignedTouches drops a middle point; the
  /// next field is the minimum point gap that RemoveCloseTouches keeps.
  /// </summary>
  public double mergeAngleThresholdDegree = 8.0;
  public double mergePointThresholdDistance = 0.6;
  readonly float UNDRAWABLE_MARKER_LEFT_TIME_DEFAULT = 0.6f;

  bool isPetitPanMode { get { return drawingMode == DrawingMode.PETIT; } }
  bool isMaruPanMode { get { return drawingMode == DrawingMode.MARU; } }
  bool isNobiPanMode { get { return drawingMode == DrawingMode.NOBI; } }

  void Start() {
    if(maruPanCursor != null) {
      maruPanCursor.SetActive(false);
    };
  }

  void Update() {
    if(!isEnabled) return;

    var position = GetPoint();

    if(Input.GetMouseButtonDown(0)) {
      TouchBegan(position);
    }else if(Input.GetMouseButton(0)) {
      TouchMoved(position);
    }else if(Input.GetMouseButtonUp(0)) {
      TouchReleased(position);
    }
    NobiPanGage.fillAmount = (MAX_LENGTH - totalLength) / MAX_LENGTH;

    // Where creating is blocked the marker follows the pointer, but this branch only switches it
    // on in MARU mode.
    if(DrawableChecker.IsCreatable()) {
      HideBanMarker();
    }else{
      if(isMaruPanMode) { UndrawableMarker.SetActive(true); };
      UndrawableMarker.transform.position = position;
    }

    undrawableMarkerLeftTime -= Time.deltaTime;
    if(undrawableMarkerLeftTime < 0) {
      UndrawableMarker.SetActive(false);
    }
  }

  public void SetDrawReady(bool ready) {
  }

  Vector3 GetPoint() {
    Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    if(isMaruPanMode) { position = new Vector2(position.x, position.y + MARUPAN_TAP_DISTANCE_Y);}
    DrawableChecker.transform.position = position;
    return position;
  }

  /// <summary>
  /// Stores nothing and returns false when a stroke's first point is not drawable or, outside MARU
  /// mode, once totalLength exceeds MAX_LENGTH. Because TouchMoved keeps calling it, a stroke
  /// pressed on a blocked spot begins at the first drawable frame.
  /// </summary>
  bool AddTouch(Vector3 mousePosition) {
    if(touches.Count == 0 && !(DrawableChecker.IsDrawable())) {
      return false;
    }
    if(!isMaruPanMode && totalLength > MAX_LENGTH) {
      return false;
    }
    if(isPetitPanMode || isMaruPanMode) {
      touches.Add(GetNearPosition(mousePosition));
      totalLength += GetDistance();
    }else{
        touches.Add(GetNearPosition(mousePosition));
        totalLength += GetDistance();
    }
    if(!isMaruPanMode) {
      if(nobiPanChecker.IsNobiPan()) {
        GenerateNobiPan();
      }
    }
    return true;
  }

  /// <summary>
  /// A zero lastTouch means unset, so a blocked first position is taken as is instead of being
  /// clipped from the origin.
  /// </summary>
  Vector3 UpdateLastTouch(Vector3 mousePosition) {
    if(DrawableChecker.IsDrawable((Vector2)mousePosition)) {
      lastTouch = mousePosition;
    }else if(touches.Count > 0 && lastTouch != Vector3.zero) {
      lastTouch = Interpolate(lastTouch, mousePosition);
    }else{
      lastTouch = mousePosition;
    }
    return lastTouch;
  }

  Vector3 GetNearPosition(Vector3 mousePosition) {
    if(touches.Count > 0) {
      return Interpolate(touches[touches.Count - 1], mousePosition);
    } else {
      return mousePosition;
    }
  }

  /// <summary>
  /// Sweeps a circle of drawableRadius from `from` to `to` on the UI layer. The first listed hit
  /// that is solid or tagged UnDrawableZone gives a point 0.1 behind the contact, away from the
  /// obstacle, or gives `from` if that spot is not creatable; with no such hit, `to` is returned.
  /// Example: from (0,0) to (5,0) with radius 0.5 and a wall at x = 3 gives centroid (2.5,0), hit
  /// point (3,0) and result (2.4,0).
  /// </summary>
  Vector3 Interpolate(Vector3 from, Vector3 to) {
    float distance = Vector3.Distance(from, to);
    Vector3 direction = (to - from).normalized;

    var colDist = DrawableChecker.drawableRadius;
    var hits = Physics2D.CircleCastAll(from, colDist, direction, distance, DrawableChecker.layerMask);

    Vector3 near = to;
    bool hittedToDifferenceObject = false;
    foreach(var hit in hits) {
      if(hittedToDifferenceObject) { break; }
      if(hit.collider != null) {
        if(!hit.collider.isTrigger || hit.collider.tag == "UnDrawableZone") {
          var centroid = hit.centroid;
          var dir = (centroid - hit.point).normalized;
          var p = new Vector2(centroid.x + dir.x * 0.1f,
                              centroid.y + dir.y * 0.1f);

          near = DrawableChecker.IsCreatable(p) ? p : (Vector2)from;
          hittedToDifferenceObject = true;
        }
      }
    }
    return near;
  }

  /// <summary>
  /// Skips unless the thinned stroke has at least two points and more than at the last build;
  /// startNobiCreate makes the tail once per stroke. The angle comes from the newest segment, and
  /// flip is chosen when the stroke starts rightward or straight up or down. Example: a last
  /// segment of (1,0) gives -90 - 90 = -180 degrees, or -90 + 90 = 0 when flipped.
  /// </summary>
  void GenerateNobiPan() {
    var nobiTouches = RemoveCloseTouches(touches);
    if(nobiTouches.Count < 2 || nobiTouches.Count <= nobiPanCount) {
      return;
    }else{
      nobiPanCount = nobiTouches.Count;
    }

    bool isSwaptHorizonalFlip = nobiTouches[0].x <= nobiTouches[1].x;

    var topVector = nobiTouches[nobiTouches.Count - 2] - nobiTouches[0];
    var cursorVector = nobiTouches[nobiTouches.Count - 1] - nobiTouches[0];

    var dirVector = cursorVector - topVector;
    var angle = -Mathf.Atan2(dirVector.x, dirVector.y) *Mathf.Rad2Deg - 90;

    if(isSwaptHorizonalFlip) {
      angle = -Mathf.Atan2(dirVector.x, dirVector.y) *Mathf.Rad2Deg + 90;
    }

    if(!startNobiCreate) {
      startNobiCreate = true;
      game.CreateNobiPanTail(nobiTouches[0], topVector, angle, isSwaptHorizonalFlip);
      game.CreateNobiPanBody(topVector, cursorVector, angle, isSwaptHorizonalFlip);
    }else{
      game.CreateNobiPanBody(topVector, cursorVector, angle, isSwaptHorizonalFlip);
    }
  }

  float GetDistance() {
    if(touches.Count <= 1) {
      return 0;
    }
    return Vector3.Distance(touches[touches.Count - 1], touches[touches.Count - 2]);
  }

  /// <summary>
  /// Runs fully on StartCoroutine before its single yield: it restarts the marker at the point,
  /// arms the 0.6 second timeout and plays the error sound.
  /// </summary>
  IEnumerator ShowUndrawableMarker(Vector3 mousePosition) {
    UndrawableMarker.SetActive(false);
    UndrawableMarker.transform.position = mousePosition;
    undrawableMarkerLeftTime = UNDRAWABLE_MARKER_LEFT_TIME_DEFAULT;
    UndrawableMarker.SetActive(true);
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("UIErrorDoubleNoteDownMuffledShort");
    yield return null;
  }

  void ShowBanMarker(Vector3 mousePosition) {
    UndrawableMarker.transform.position  = mousePosition;
    UndrawableMarker.SetActive(true);
  }

  void HideBanMarker() {
    UndrawableMarker.SetActive(false);
  }

  /// <summary>
  /// Even after a failed first point the stroke counts as touching in PETIT mode, so each later
  /// move retries AddTouch.
  /// </summary>
  void TouchBegan(Vector3 mousePosition) {
    isTouching = false;
    touches = new List<Vector3>();
    bool result = AddTouch(mousePosition);
    if(!result) {
      StartCoroutine(ShowUndrawableMarker(mousePosition));
    }

    touchTime = 0;
    marupanExpandTime = 0;
    isTouching = true;

    maruPanEffect.SetActive(false);

    drawingMode = DrawingMode.PETIT;

    // The NOBI checker restarts at the press point with its flag cleared.
    nobiPanChecker.transform.position = mousePosition;
    nobiPanChecker.ResetState();
  }

  void TouchMoved(Vector3 mousePosition) {
    if(!isTouching) {
      TouchBegan(mousePosition);
      return;
    }

    AddTouch(mousePosition);

    touchTime += Time.deltaTime;
    undrawableMarkerLeftTime = UNDRAWABLE_MARKER_LEFT_TIME_DEFAULT;

    // Entering NOBI undoes the DrawableChecker enlargement made by the MARU effect.
    if(drawingMode != DrawingMode.MARU && nobiPanChecker.IsNobiPan()) {
      if(maruPanCursor != null) {
        maruPanCursor.SetActive(false);
      }
      NobiPanGageParent.SetActive(true);
      DrawableChecker.transform.localScale = Vector3.one;
      drawingMode = DrawingMode.NOBI;
    } else {
      if(touchTime >= game.MIN_MARUPAN_TIME) {
        drawingMode = DrawingMode.MARU;
      }

      if(maruPanCursor != null) {
        UpdateMaruPanPosition(mousePosition);
        UpdateMaruPanEffect();
      }
    }
  }

  void TouchCanceled() {
    Vector3 p = Vector3.zero;
    if(touches.Count > 0) {
      p = touches[touches.Count - 1];
    }
    TouchReleased(p);
  }

  void TouchReleased(Vector3 mousePosition) {
    if(!isTouching) return;
    isTouching = false;

    if(touches.Count > 0) {
      List<Vector3> reducedTouches = touches;
      Debug.Log("touch count pre-reduct: " + touches.Count);
      Debug.Log("total length:" + totalLength);

      // Without NOBI the stroke is dropped, so the single-point branch below runs.
      if(!nobiPanChecker.IsNobiPan()) {
        Debug.Log("Is Not NobiPan");
        reducedTouches = new List<Vector3>();
      }

      reducedTouches = RemoveCloseTouches(reducedTouches);

      // MARU size is MIN_MARUPAN_TIME plus the growth time. The other modes pass
      // marupanExpandTime, which is still 0 here: it only grows after touchTime passes
      // MIN_MARUPAN_TIME, and by then the mode is already MARU.
      if(reducedTouches.Count <= 1 || isPetitPanMode || isMaruPanMode) {
        UpdateLastTouch(mousePosition);

        if(DrawableChecker.IsCreatable(lastTouch)) {
          if(isMaruPanMode) {
            game.CreateColoPan(lastTouch,new List<Vector3>(), game.MIN_MARUPAN_TIME + marupanExpandTime);
          }else{
            game.CreateColoPan(lastTouch, new List<Vector3>(), marupanExpandTime);
          }
        }
      }else{
        game.CreateColoPan(mousePosition, reducedTouches, game.MIN_MARUPAN_TIME + marupanExpandTime);
      }

      nobiPanCount = 0;
      startNobiCreate = false;
    }

    touches = new List<Vector3>();

    lastTouch = Vector3.zero;

    touchTime = 0f;
    marupanExpandTime = 0f;

    totalLength = 0f;

    drawingMode = DrawingMode.WAIT;

    if(maruPanCursor != null) {
      maruPanCursor.transform.localScale = Vector3.zero;
      maruPanCursor.SetActive(false);
      maruPanCursorClone.SetActive(false);
    }

    DrawableChecker.transform.localScale = Vector3.one;
    NobiPanGageParent.SetActive(false);

    // Destroy takes effect at the end of the frame, so the children stay enumerable during this
    // loop.
    foreach (Transform child in TrailArea.transform) {
      GameObject.Destroy(child.gameObject);
    }
  }

  /// <summary>
  /// When clipping moves the cursor away from the pointer, the clone marks the pointer at 0.6 alpha
  /// and the cursor dims to 0.86.
  /// </summary>
  void UpdateMaruPanPosition(Vector3 mousePosition) {
    maruPanCursor.transform.position = UpdateLastTouch(mousePosition);

    if(mousePosition != maruPanCursor.transform.position) {
      maruPanCursorClone.SetActive(true);
      maruPanCursorClone.transform.localScale = maruPanCursor.transform.localScale;
      maruPanCursorClone.transform.position = mousePosition;
      maruPanCursor.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.86f);
      maruPanCursorClone.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.6f);
    }else{
      maruPanCursorClone.SetActive(false);
      maruPanCursor.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
      maruPanCursorClone.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }
  }

  /// <summary>
  /// The cursor stays hidden at zero scale until touchTime passes MIN_MARUPAN_TIME. After that,
  /// scale = min((MIN_MARUPAN_TIME + marupanExpandTime) / MAX_MARUPAN_TIME, 1). The scale is read
  /// before this frame's growth, and growth is only added while DrawableChecker's spot is drawable.
  /// </summary>
  void UpdateMaruPanEffect() {
    if(touchTime <= game.MIN_MARUPAN_TIME) {
      maruPanCursor.transform.localScale = Vector3.zero;
      return;
    }

    if(!maruPanCursor.activeInHierarchy) {
      maruPanCursor.SetActive(true);
      maruPanEffect.SetActive(true);
    }

    float scaleValue = Mathf.Min((game.MIN_MARUPAN_TIME + marupanExpandTime) / game.MAX_MARUPAN_TIME, 1.0f);
    if(DrawableChecker.IsDrawable()) {
      marupanExpandTime += Time.deltaTime;
    }

    maruPanCursor.transform.localScale = new Vector3(scaleValue, scaleValue, 1);

    // Sizes DrawableChecker's collider to 1.3 times MaruPan.COLLIDER_RADIUS times the cursor
    // scale; its radius marker children scale along with it, which enlarges both check radii.
    float tempScale = MaruPan.COLLIDER_RADIUS / DrawableChecker.GetComponent<CircleCollider2D>().radius * 1.3f;
    DrawableChecker.transform.localScale = new Vector3(scaleValue * tempScale, scaleValue * tempScale, 1);
  }

  /// <summary>
  /// Keeps the first point, then each point at least mergePointThresholdDistance from the last kept
  /// one. Example with 0.6: x = 0, 0.3, 0.7, 1.0, 1.4 keeps 0, 0.7 and 1.4.
  /// </summary>
  List<Vector3> RemoveCloseTouches(List<Vector3> touches) {
    if (touches.Count <= 1) {
      return touches;
    }

    var reducedTouches = new List<Vector3>();
    reducedTouches.Add (touches [0]);
    var refTouch = touches[0];
    var sampleTouch = Vector3.zero;

    for (int i = 0; i < touches.Count - 1; i++) {
      sampleTouch = touches [i + 1];

      if((sampleTouch - refTouch).magnitude >= mergePointThresholdDistance) {
        reducedTouches.Add (sampleTouch);
        refTouch = touches [i+1];
      }
    }
    return reducedTouches;
  }

  /// <summary>
  /// Keeps the first and last points and drops a middle point whose turn is within
  /// mergeAngleThresholdDegree. Example: (0,0), (1,0), (2,0.05), (3,1) turns about 2.9 and then 42
  /// degrees, leaving (0,0), (2,0.05), (3,1).
  /// </summary>
  List<Vector3> MergeAlignedTouches(List<Vector3> touches) {
    if (touches.Count <= 2) {
      return touches;
    }

    var reducedTouches = new List<Vector3>();
    reducedTouches.Add (touches [0]);
    var refTouch = touches [0];
    var pCursor  = touches [1];
    var sample = Vector3.zero;

    for (int i = 0; i < touches.Count - 2; i++) {
      sample = touches [i + 2];

      var vBefore = pCursor - refTouch;
      var vAfter = sample - pCursor;

      var angle = Mathf.Atan2 (vBefore.x, vBefore.y) -
        Mathf.Atan2 (vAfter.x, vAfter.y);

      if (Mathf.Abs (angle) <= Mathf.Deg2Rad * mergeAngleThresholdDegree) {
        pCursor = sample;
      }else{
        reducedTouches.Add (pCursor);
        refTouch = pCursor;
        pCursor = sample;
      }
    }
    reducedTouches.Add (sample);
    return reducedTouches;
  }

  /// <summary>
  /// Makes a cursor and a clone from the prefab and strips their physics components. It then
  /// parents both under maruPanCursorArea, keeping their local values, and hides them.
  /// </summary>
  public void ChangeMaruPanCursor(GameObject _maruPanCursor) {
    this.maruPanCursor = Instantiate(_maruPanCursor);
    this.maruPanCursorClone = Instantiate(_maruPanCursor);
    GameObject.Destroy(maruPanCursor.GetComponent<Rigidbody2D>());
    GameObject.Destroy(maruPanCursor.GetComponent<CircleCollider2D>());
    GameObject.Destroy(maruPanCursorClone.GetComponent<Rigidbody2D>());
    GameObject.Destroy(maruPanCursorClone.GetComponent<CircleCollider2D>());

    maruPanCursor.transform.SetParent(this.maruPanCursorArea, false);
    maruPanCursorClone.transform.SetParent(this.maruPanCursorArea, false);
    maruPanCursor.SetActive(false);
    maruPanCursorClone.SetActive(false);
  }
}
