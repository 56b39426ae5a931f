/*
 * Drives a top-down perspective camera over a board. Each LateUpdate it does one of four things:
 * plays a scripted glide to a point of interest, moves by edge-drag, stays still, or applies touch
 * pan, pinch zoom and axis input and then clamps the result. Height is kept between fMinHeight()
 * and the not-zoomed area's Y plus m_fMaxDis. The allowed XZ area is blended from the not-zoomed
 * renderer's bounds at the top toward the zoom-in area's bounds at the bottom. Pans rely on anchor
 * state that lasts across frames: the world point under the finger, the camera position when the
 * gesture began, and an offset. normalCam and reachedPOI rebuild that state after the camera is
 * moved by other means. Awake must run before setToPOI or moveCamToPOI, since it caches the
 * bounds, the maximum zoom distance and the lerp callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class MiCamController : MiBehaviour
{
    /// <summary>
    /// LateUpdate dispatches on this mode. moveToPOI copies the lerped position, drag runs dragCam,
    /// userControlls runs the touch and axis path, and stop leaves the transform untouched.
    /// </summary>
    public enum enumMode { moveToPOI, followPOI, userControlls, drag, stop }
    /// <summary>
    /// Selects how fZoomDistanceForBounds merges its height-fit and width-fit distances. Min takes
    /// the larger of the two, so the whole area fits in view. Max takes the smaller, so the area
    /// fills the view.
    /// </summary>
    public enum BoundType
    {
        Min,
        Max
    }
    /// <summary>
    /// Optional callback passed to moveCamToPOI; reachedPOI invokes it once the glide ends, after
    /// the mode and anchors are already settled.
    /// </summary>
    public delegate void delReachedPOI();

    public float m_fZoomSpeed = 1f;
    public float m_fMinHeight = 7.56f;
    /// <summary>
    /// Used negated as the clear factor in clampToBounds and fZoomDistanceForBounds. That enlarges
    /// the view rect, so snap-back targets sit further inside the map and the maximum height
    /// shrinks; 0.25 gives a 1.5x taller rect.
    /// </summary>
    public float m_fBounceInsideBorder = 0.25f;
    /// <summary>
    /// Rate of the soft snap back inside the map once no finger is on screen. It is multiplied by
    /// Time.deltaTime and capped at 1 before being used as a Lerp factor.
    /// </summary>
    public float m_fDragOverBorderSnapSpeed = 0.1f;
    Vector3 m_v3StartPos = Vector3.zero;
    /// <summary>
    /// Finger movement in world XZ since the gesture began. The pan target is m_v3CamStartMovePos
    /// minus this value.
    /// </summary>
    Vector3 m_v3MouseMoveOffset = Vector3.zero;
    /// <summary>
    /// Camera position when the current pan or pinch began. Pan offsets are applied relative to it.
    /// </summary>
    Vector3 m_v3CamStartMovePos = Vector3.zero;
    public LayerMask m_guiLayer;
    public float m_fSpeed = 5f;
    /// <summary>
    /// When true, moveCam approaches its target by a fraction of the remaining distance each frame;
    /// when false it jumps straight there.
    /// </summary>
    public bool m_bUseSpeed = true;
    float m_fPOISpeed = 3.5f;
    public float m_fFollowSpeed = 5f;

    Camera m_cam;
    public Camera cam
    {
        get { return m_cam; }
        set { m_cam = value; }
    }

    public Transform m_transNotZoomedArea;
    Renderer m_renderNotZoomed;
    public Transform m_transZoomInArea;

    public Transform m_transBoardPOILandscape;
    public Transform m_transBoardPOIPortrait;

    /// <summary>
    /// XZ bounds of the not-zoomed area's renderer. clampToBounds uses them when the camera is at
    /// maximum height.
    /// </summary>
    Vector3 m_v3MapMax;
    Vector3 m_v3MapMin;

    /// <summary>
    /// XZ bounds of the zoom-in area's renderer. clampToBounds blends toward these as the camera
    /// nears fMinHeight().
    /// </summary>
    Vector3 m_v3ZoomInMapMax;
    Vector3 m_v3ZoomInMapMin;

    Vector2 m_v2ZoomInBoardSize;

    /// <summary>
    /// Signed depth from camera to board, always zero or negative. It serves as the z for
    /// ScreenToWorldPoint, and the negative sign is what makes clampToBounds keep the view inside
    /// the map rather than outside it.
    /// </summary>
    float m_fDisToBoard;
    public float fMinHeight()
    {
        // Lowest allowed camera Y: the zoom-in area's height plus m_fMinHeight.
        return m_transZoomInArea.position.y + m_fMinHeight;
    }

    Vector3 m_v3ZoomStartA;
    Vector3 m_v3ZoomStartB;
    float m_fZoomDis;
    /// <summary>
    /// Highest allowed camera height above the not-zoomed area. It is set by refreshMaxZoomDistance
    /// and bounds the zoom, setToPOI and moveCamToPOI.
    /// </summary>
    float m_fMaxDis;
    Vector3 m_v3MouseMoveStartPos;
    /// <summary>
    /// Dead zone around the screen centre for edge-drag, in viewport units (0..1) for X and Z.
    /// </summary>
    public Vector2 m_v2MinDragDis = new Vector2(0.2f, 0.1f);
    float m_fZoomStartDis;
    float m_fZoomCurrent;
    bool m_bDoubleTouchBegan = false;
    bool m_bWasDoubleTouch = false;
    float m_fCamYStart;
    Vector3 m_v3POI;
    /// <summary>
    /// Distance from the centre at which an edge-drag began. dragCam only moves along an axis once
    /// the pointer is further out than this, so starting a drag near the edge does not jerk the
    /// camera.
    /// </summary>
    float m_fStartDisX;
    float m_fStartDisZ;
    public float m_fDragSpeed = 10f;
    bool m_bStickCam;
    bool m_bStickCamAfterReachedPOI;    // goes into stickCam-mode, after POI is reached
    bool m_bStopAfterReachedPOI;        // goes into stop-mode, after POI is reached
    public bool bStickCamAfterReachedPOI
    {
        get { return m_bStickCamAfterReachedPOI; }
        set { m_bStickCamAfterReachedPOI = value; }
    }
    public bool bStopAfterReachedPOI
    {
        get { return m_bStopAfterReachedPOI; }
        set { m_bStopAfterReachedPOI = value; }
    }
    /// <summary>
    /// Set when a touch began over GUI. Pans are ignored until every finger is lifted.
    /// </summary>
    bool m_bStartOnGUI;
    /// <summary>
    /// Mode to return to on continueCam; stopCam records it.
    /// </summary>
    enumMode m_eCamModeLast = enumMode.userControlls;
    enumMode m_eCamMode = enumMode.userControlls;
    public enumMode eCamMode
    {
        get { return m_eCamMode; }
    }
    public float m_fAxisSpeed = 0.5f;
    Vector2 m_v2InputAxis;

    bool[] m_XYZPOIReached = new bool[3];
    List<Action> m_listActionAfterReachedPOI = new List<Action>(3);

    CoroLerp m_clMoveToPOI;
    CoroLerp.delegateLerp m_delLerpToPOI;
    CoroLerp.delegateEnd m_delEnd;
    delReachedPOI m_delReachedPOI;
    Vector3 m_v3MoveStart;
    Vector3 m_v3Lerp;
    AnimationCurve m_animCurve;
    float m_fAnimTime;

    /// <summary>
    /// Order matters here. The map bounds and m_fMaxDis must exist before reset, because setToPOI
    /// clamps against both. The CoroLerp and its callbacks are only needed later by moveCamToPOI.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_cam = GetComponent<Camera>();

        // Max
        m_renderNotZoomed = m_transNotZoomedArea.renderer;
        if (m_renderNotZoomed == null)
        {
            Debug.LogError("m_transBoard has no renderer");
        }

        m_v3MapMax = m_renderNotZoomed.bounds.max;
        m_v3MapMin = m_renderNotZoomed.bounds.min;
        // The Y values are flattened onto the map's bottom plane; clampToBounds only reads X and
        // Z.
        m_v3MapMax.y = m_v3MapMin.y;

        refreshMaxZoomDistance();

        // Min
        Renderer renderZoomIn = m_transZoomInArea.renderer;
        if (renderZoomIn == null)
        {
            Debug.LogError("m_transZoomInArea has no renderer");
        }
        m_v3ZoomInMapMax = renderZoomIn.bounds.max;
        m_v3ZoomInMapMin = renderZoomIn.bounds.min;
        // As with the outer map, the Y is flattened, here onto the outer map's minimum Y.
        m_v3ZoomInMapMax.y = m_v3MapMin.y;

        // both
        reset();

        // Negative distance so that ScreenToWorldPoint and clampToBounds get the depth sign they
        // rely on. LateUpdate recomputes it every frame.
        m_fDisToBoard = -Mathf.Abs(m_transNotZoomedArea.position.y - m_transThis.position.y);

        m_v3StartPos = m_transThis.position;
        m_v3CamStartMovePos = m_transThis.position;

        m_clMoveToPOI = new CoroLerp();
        m_delLerpToPOI = new CoroLerp.delegateLerp(lerpToPOI);
        m_delEnd = new CoroLerp.delegateEnd(reachedPOI);
    }
    /// <summary>
    /// Places the camera above the POI at once with no glide, using the default minimum height.
    /// </summary>
    public void setToPOI(Transform _transPOI)
    {
        setToPOI(_transPOI, fMinHeight());
    }
    /// <summary>
    /// Instant placement. With a renderer, the height above the POI lets its bounds fill the view
    /// along the tighter axis (maxDistancePOI); without one, the camera sits at the POI's height
    /// offset by the not-zoomed area's Y. The result is clamped to the height range and map bounds,
    /// then normalCam re-anchors user control at the new spot.
    /// </summary>
    public void setToPOI(Transform _transPOI, float _fMinHeight)
    {
        Vector3 pos = _transPOI.position;
        if (_transPOI.renderer)
        {
            pos.y = m_transNotZoomedArea.position.y + pos.y + maxDistancePOI(_transPOI.renderer.bounds.size, m_cam.aspect);
        }
        else
        {
            pos.y = m_transNotZoomedArea.position.y + pos.y;
        }
        // Keeps Y between the caller's minimum and the top zoom level.
        pos.y = Mathf.Clamp(pos.y, _fMinHeight, m_transNotZoomedArea.position.y + m_fMaxDis);

        pos = clampToBounds(pos, -Mathf.Abs(m_transNotZoomedArea.position.y - pos.y));
        
        m_transThis.position = pos;

        normalCam();
    }
    /// <summary>
    /// Snaps to the board POI matching the current screen orientation.
    /// </summary>
    public void reset()
    {
        if (Screen.orientation == ScreenOrientation.Portrait ||
            Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            setToPOI(m_transBoardPOIPortrait);
        }
        else
        {
            setToPOI(m_transBoardPOILandscape);
        }
    }
    /// <summary>
    /// Coroutine that glides to the board POI for the given orientation, yields each frame until
    /// reachedPOI leaves moveToPOI, then freezes the camera. Stop is assigned directly rather than
    /// through stopCam, so m_eCamModeLast keeps its earlier value and continueCam restores that
    /// mode.
    /// </summary>
    public IEnumerator resetWithOrientation(ScreenOrientation _screenOrientation)
    {
        bool bInvert = false;
        if (_screenOrientation == ScreenOrientation.Portrait ||
            _screenOrientation == ScreenOrientation.PortraitUpsideDown)
        {
            if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                bInvert = true;
            }

            moveCamToPOI(m_transBoardPOIPortrait);
        }
        else
        {
            if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                bInvert = true;
            }
            moveCamToPOI(m_transBoardPOILandscape);
        }

        while (m_eCamMode == enumMode.moveToPOI)
        {
            yield return null;
        }
        m_eCamMode = enumMode.stop;

        yield return null;
    }
    /// <summary>
    /// Calling this twice in a row records stop as the last mode, so continueCam would then leave
    /// the camera stopped.
    /// </summary>
    public void stopCam()
    {
        m_eCamModeLast = m_eCamMode;
        m_eCamMode = enumMode.stop;
    }
    public void continueCam()
    {
        m_eCamMode = m_eCamModeLast;
    }
    public void resetRotation()
    {
        m_transThis.eulerAngles = new Vector3(90f, 0f, 0f);
    }
    /// <summary>
    /// Advances one frame of a Y rotation toward the negative target; callers must pass the
    /// returned angle back in next frame. Example: _fY = -85, deltaTime 0.02 and speed 500 give
    /// -95, which is past the target of 90, so the result is clamped to -90.
    /// </summary>
    public float rotate90(float _fY, float _fSpeedMulti, float _fTargetVal)
    {
        float fY = _fY;

        _fY -= Time.deltaTime * _fSpeedMulti;

        if (_fY * -1f > _fTargetVal)
        {
            _fY = -1f * _fTargetVal;
        }
        m_transThis.eulerAngles = new Vector3(m_transThis.eulerAngles.x, _fY, m_transThis.eulerAngles.z);

        return _fY;
    }
    /// <summary>
    /// Enters edge-drag mode. The pointer's viewport position is mapped to XZ, and its per-axis
    /// distance from the centre is stored as the start distance, or 0 inside the dead zone, so
    /// dragCam waits for the pointer to move further out.
    /// </summary>
    public void playerDragCam()
    {
        m_eCamMode = enumMode.drag;
        Vector3 v3ScreenPoint = m_cam.ScreenToViewportPoint(Input.mousePosition);
        v3ScreenPoint.z = v3ScreenPoint.y;
        v3ScreenPoint.y = 0;
        Vector3 center = new Vector3(0.5f, 0f, 0.5f);

        float f = Mathf.Abs(center.x - v3ScreenPoint.x);
        if (f > m_v2MinDragDis.x)
        {
            m_fStartDisX = f;
        }
        else
        {
            m_fStartDisX = 0f;
        }
        f = Mathf.Abs(center.z - v3ScreenPoint.z);
        if (f > m_v2MinDragDis.y)
        {
            m_fStartDisZ = f;
        }
        else
        {
            m_fStartDisZ = 0f;
        }
    }
    /// <summary>
    /// Hands control back to the user. It re-anchors the pan at the current position with zero
    /// offset so the next gesture does not jump, and clears stick mode.
    /// </summary>
    public void normalCam()
    {
        m_eCamMode = enumMode.userControlls;
        m_v3CamStartMovePos = m_transThis.position;
        m_v3MouseMoveOffset = Vector3.zero;

        m_bStickCam = false;
    }
    void LateUpdate()
    {
        // Nothing moves while the game is paused.
        if (Time.timeScale == 0f)
        {
            return;
        }

        m_fDisToBoard = -Mathf.Abs(m_transNotZoomedArea.position.y - m_transThis.position.y);

        switch (m_eCamMode)
        {
            case enumMode.moveToPOI:
                // The value comes from m_v3Lerp, which the CoroLerp callback lerpToPOI updates.
                m_transThis.position = moveToPOI();

                break;
            case enumMode.followPOI:
                Debug.Log("TODO: enumMode.followPOI");
                break;
            case enumMode.drag:
                m_transThis.position = dragCam(m_transThis.position);
                break;
            case enumMode.stop:
                break;
            case enumMode.userControlls:
                m_transThis.position = moveCamUserControlled();
                break;
        }
    }
    /// <summary>
    /// Returns the position for this frame from touch or axis input and always finishes with
    /// userControlledClamped. Exactly one finger, or a second finger that is ending or has
    /// unexpected ids, counts as a pan. Two or more fingers otherwise count as a pinch that both
    /// pans around their midpoint and zooms.
    /// </summary>
    Vector3 moveCamUserControlled()
    {
        Vector3 pos = m_transThis.position;
        int fingerCount = Input.touchCount;

        // A gesture that began on GUI is swallowed until every touch ends.
        if (m_bStartOnGUI)
        {
            if (Input.touchCount == 0)
            {
                m_bStartOnGUI = false;
            }
            return pos;
        }

        Touch touch1 = new Touch();
        Touch touch2 = new Touch();
        if (fingerCount >= 2)
        {
            touch2 = Input.GetTouch(1);
        }
        if (fingerCount >= 1)
        {
            touch1 = Input.GetTouch(0);
        }

        if (fingerCount == 1 ||
            (fingerCount >= 1 &&
            (touch1.fingerId > 0
            || touch2.fingerId > 1
            || touch2.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Canceled)))
        {
            // The pan is re-anchored on touch start, and also on the first single-finger frame
            // after a pinch, so the pan continues from the current spot instead of snapping back
            // to the pinch's anchor.
            if (touch1.phase == TouchPhase.Began || m_bDoubleTouchBegan)
            {
                if (bGuiTest(Input.mousePosition))
                {
                    m_bStartOnGUI = true;
                    return pos;
                }

                Vector2 touch1Pos = touch1.position;
                m_v3MouseMoveStartPos = m_cam.ScreenToWorldPoint(new Vector3(touch1Pos.x, touch1Pos.y, m_fDisToBoard));
                m_v3CamStartMovePos = m_transThis.position;
                m_v3MouseMoveOffset = Vector3.zero;
            }

            moveCamInput();
            pos = moveCam(m_transThis.position, m_v3CamStartMovePos, m_v3MouseMoveOffset);

            m_bDoubleTouchBegan = false;
        }
        else if (fingerCount >= 2) // zoom
        {
            // First pinch frame: records the finger spread, the start height and the world point
            // under the midpoint as the reference for later frames.
            if (m_bDoubleTouchBegan == false)
            {
                m_fZoomStartDis = Vector2.Distance(touch1.position, touch2.position);
                m_fZoomCurrent = m_fZoomStartDis;

                m_fCamYStart = m_transThis.position.y;

                m_bDoubleTouchBegan = true;

                Vector2 v2CenterPos = (touch1.position + touch2.position) / 2f;
                m_v3MouseMoveStartPos = m_cam.ScreenToWorldPoint(new Vector3(v2CenterPos.x, v2CenterPos.y, m_fDisToBoard));
                m_v3CamStartMovePos = m_transThis.position;
                m_v3MouseMoveOffset = Vector3.zero;
            }
            else
            {
                m_fZoomCurrent = Vector2.Distance(touch1.position, touch2.position);

                Vector2 v2CenterPos = (touch1.position + touch2.position) / 2f;
                Vector3 v3NewCenterPos = m_cam.ScreenToWorldPoint(new Vector3(v2CenterPos.x, v2CenterPos.y, m_fDisToBoard));

                // The camera's own movement since the anchor is added back, because
                // ScreenToWorldPoint is taken from the already-moved camera. That leaves only the
                // midpoint's motion in world space.
                m_v3MouseMoveOffset = m_v3MouseMoveStartPos - v3NewCenterPos + m_transThis.position - m_v3CamStartMovePos;
                pos = moveCam(m_transThis.position, m_v3CamStartMovePos, m_v3MouseMoveOffset);
                pos = zoomUserControlled(pos);
            }
        }
        else
        {
            m_bDoubleTouchBegan = false;
            if (m_bStickCam)
            {
                // do nothing - obviousely
            }
            if (moveCamInput())
            {
                pos = moveCam(m_transThis.position, m_v3CamStartMovePos, m_v3MouseMoveOffset);
            }
        }

        // Every user-controlled result is kept inside the map here, hard or soft depending on
        // whether a finger is down.
        pos = userControlledClamped(pos);

        return pos;
    }

    bool bGuiTest(Vector3 _v3ScreenPoint)
    {
        return false;
    }

    /// <summary>
    /// Updates m_v3MouseMoveOffset and reports whether there was movement this frame. A moving
    /// first touch takes priority. Otherwise axis input above 0.1 magnitude is turned into a
    /// screen-space displacement scaled by m_fAxisSpeed and converted to a world offset.
    /// </summary>
    bool moveCamInput()
    {
        bool bIsMoving = false;
        Vector2 v2MovingFingerPos = Vector2.zero;

        // mouse/touch input
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 touchPos = touch.position;

            if (touch.phase == TouchPhase.Moved)
            {
                v2MovingFingerPos = touchPos;
                bIsMoving = true;
            }
        }

        if (bIsMoving)
        {
            Vector3 v3ScreenPoint = m_cam.ScreenToWorldPoint(new Vector3(v2MovingFingerPos.x, v2MovingFingerPos.y, m_fDisToBoard));

            m_v3MouseMoveOffset = m_v3MouseMoveStartPos - v3ScreenPoint + m_transThis.position - m_v3CamStartMovePos;
        }
        else // joystick/WASD input
        {
            // v2AxisInput is virtual; the base version returns zero, so axis movement only happens
            // in a subclass.
            m_v2InputAxis = v2AxisInput();
            if (m_v2InputAxis.magnitude > 0.1f)
            {
                Vector3 v3Destination = m_cam.ScreenToWorldPoint(new Vector3(
                    -m_v2InputAxis.x * Screen.height * 0.5f * m_fAxisSpeed,
                    (-m_v2InputAxis.y * Screen.width) * 0.5f * m_fAxisSpeed,
                    m_fDisToBoard));
                m_v3MouseMoveOffset = m_cam.ScreenToWorldPoint(new Vector3(0f, 0f, m_fDisToBoard)) - v3Destination + m_v3CamStartMovePos - m_transThis.position;

                bIsMoving = true;
            }
        }
        return bIsMoving;
    }

    /// <summary>
    /// Computes the pan target as camera start minus offset, keeping the current Y. In stick mode
    /// the offset is zeroed, so the target is the anchor itself. With speed, the camera closes
    /// deltaTime times m_fSpeed of the remaining gap per frame (0.02 x 5 is 10%). The per-axis
    /// checks below stop overshoot when that product exceeds 1.
    /// </summary>
    Vector3 moveCam(Vector3 _v3StartPos, Vector3 _v3CamStartMovePos, Vector3 _v3MouseMoveOffset)
    {
        if (m_bStickCam)
        {
            _v3MouseMoveOffset *= 0f;
        }
        Vector3 newPos = _v3CamStartMovePos - _v3MouseMoveOffset;
        newPos.y = _v3StartPos.y;
        Vector3 pos;

        if (m_bUseSpeed)
        {
            pos = _v3StartPos + ((newPos - _v3StartPos) * Time.deltaTime * m_fSpeed);
        }
        else
        {
            pos = newPos;
        }
        pos.y = _v3StartPos.y;

        if (_v3StartPos.x > newPos.x)
        {
            if (pos.x < newPos.x)
            {
                pos.x = newPos.x;
            }
        }
        else
        {
            if (pos.x > newPos.x)
            {
                pos.x = newPos.x;
            }
        }
        if (_v3StartPos.z > newPos.z)
        {
            if (pos.z < newPos.z)
            {
                pos.z = newPos.z;
            }
        }
        else
        {
            if (pos.z > newPos.z)
            {
                pos.z = newPos.z;
            }
        }
        return pos;
    }

    /// <summary>
    /// While a finger is down, the clamp is hard. Without one, the camera eases toward a target
    /// pushed further inside by m_fBounceInsideBorder; 0.1 x 0.02 is a 0.2% step per frame. If the
    /// hard clamp changed an axis during a touch pan, setX or setZ rebuild that axis's start point,
    /// camera start and offset from the current pointer and transform, so the pan continues from
    /// the border.
    /// </summary>
    Vector3 userControlledClamped(Vector3 _v3StartPos)
    {
        Vector3 pos = _v3StartPos;

        bool bFingerOnScreen = false;
        bFingerOnScreen = Input.touchCount > 0;

        float fDepth = -Mathf.Abs(m_transNotZoomedArea.position.y - pos.y);
        if (bFingerOnScreen)
        {
            pos = clampToBounds(_v3StartPos, fDepth);
        }
        else
        {
            Vector3 v3Target = clampToBounds(_v3StartPos, fDepth, -m_fBounceInsideBorder);
            pos = Vector3.Lerp(pos, v3Target, Mathf.Min(m_fDragOverBorderSnapSpeed * Time.deltaTime, 1f));
        }

        if (bFingerOnScreen && m_v2InputAxis.magnitude < 0.1f)
        {
            if (_v3StartPos.x != pos.x)
            {
                m_v3MouseMoveStartPos = m_v3MouseMoveStartPos.setX(m_cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                    Input.mousePosition.y, m_fDisToBoard)).x);

                m_v3CamStartMovePos = m_v3CamStartMovePos.setX(m_transThis.position.x);
                m_v3MouseMoveOffset = m_v3MouseMoveOffset.setX(0f);
            }
            if (_v3StartPos.z != pos.z)
            {
                m_v3MouseMoveStartPos = m_v3MouseMoveStartPos.setZ(m_cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                    Input.mousePosition.y, m_fDisToBoard)).z);

                m_v3CamStartMovePos = m_v3CamStartMovePos.setZ(m_transThis.position.z);
                m_v3MouseMoveOffset = m_v3MouseMoveOffset.setZ(0f);
            }
        }
        return pos;
    }

    /// <summary>
    /// Target height is the start height divided by the spread ratio, approached by deltaTime times
    /// m_fZoomSpeed per frame. Example: start Y 20 and spread 100 to 200 give a target of 10; with
    /// Y 20, dt 0.02 and speed 1 the new Y is 19.8. The result is then clamped to the height range.
    /// </summary>
    Vector3 zoomUserControlled(Vector3 _v3StartPos)
    {
        Vector3 v3ZoomedPos = _v3StartPos;

        float fValue = m_fCamYStart / (m_fZoomCurrent / m_fZoomStartDis);
        fValue = _v3StartPos.y - ((_v3StartPos.y - fValue) * Time.deltaTime * m_fZoomSpeed);

        v3ZoomedPos.y = fValue;

        float f = v3ZoomedPos.y - m_transNotZoomedArea.position.y;

        if (f > m_fMaxDis)
        {
            Vector3 v3NewPos = new Vector3(v3ZoomedPos.x, m_transNotZoomedArea.position.y + m_fMaxDis, v3ZoomedPos.z);
            return v3NewPos;
        }
        else if (v3ZoomedPos.y < fMinHeight())
        {
            return new Vector3(v3ZoomedPos.x, fMinHeight(), v3ZoomedPos.z);
        }
        return v3ZoomedPos;
    }
    /// <summary>
    /// Shifts the position so the view rect stays within the map. The map rect is blended from the
    /// outer bounds at max height (t = 0) to the zoom-in bounds at fMinHeight() (t = 1). Callers
    /// pass a negative depth, which makes the half-size negative. v2Max is then the view's low edge
    /// and v2Min its high edge, so each check pushes the camera until that view edge meets the map
    /// edge.
    /// </summary>
    Vector3 clampToBounds(Vector3 _v3Pos, float _fDepth, float _fCameraClearFactor = 0f)
    {
        Vector2 v2NewCamViewRect = camViewRectAtDistance(_fDepth, _fCameraClearFactor) / 2f;
        Vector2 v2Max = new Vector2(_v3Pos.x + v2NewCamViewRect.x, _v3Pos.z + v2NewCamViewRect.y);
        Vector2 v2Min = new Vector2(_v3Pos.x - v2NewCamViewRect.x, _v3Pos.z - v2NewCamViewRect.y);

        float fInterpolate = Mathf.InverseLerp(m_fMaxDis + m_transNotZoomedArea.position.y, fMinHeight(), _v3Pos.y);
        Vector3 v3Max = Vector3.Lerp(m_v3MapMax, m_v3ZoomInMapMax, fInterpolate);
        Vector3 v3Min = Vector3.Lerp(m_v3MapMin, m_v3ZoomInMapMin, fInterpolate);

        if (v2Max.x < v3Min.x)
        {
            float fMin = v2Max.x - v3Min.x;
            _v3Pos.x -= fMin;
        }
        else if (v2Min.x > v3Max.x)
        {
            float fMin = v2Min.x - v3Max.x;
            _v3Pos.x -= fMin;
        }

        if (v2Max.y < v3Min.z)
        {
            float fMin = v2Max.y - v3Min.z;
            _v3Pos.z -= fMin;
        }
        else if (v2Min.y > v3Max.z)
        {
            float fMin = v2Min.y - v3Max.z;
            _v3Pos.z -= fMin;
        }

        return _v3Pos;
    }
    /// <summary>
    /// Size of the visible area at the given depth from the vertical FOV and aspect. Example: FOV
    /// 60 and depth -10 give height -11.55 and, at aspect 1.5, width -17.32. The factor subtracts 2
    /// x factor x height from both sides; -0.25 yields -17.32 and -23.09.
    /// </summary>
    Vector2 camViewRectAtDistance(float dist, float _fSubtractFactor = 0f)
    {
        // The half-angle of the FOV is Field of View * .5 (0.5). 
        // The opposite side of the camera triangle represents our camView.height.
        // Since dist is the length of the triangle's adjacent side, 
        // the camera's FoV half-angle is the arctangent of the camView.height / dist 
        // (or the tangent of the FOV half-angle = camView.height / dist).

        float vFOVrad = Mathf.Deg2Rad * m_cam.fieldOfView * 0.5f; // half vFOV in Radians  
        float camHeight = Mathf.Tan(vFOVrad) * dist * 2f;
        float camWidth = camHeight * m_cam.aspect;

        float fHSub = camHeight * _fSubtractFactor * 2f;
        camHeight -= fHSub;
        camWidth -= fHSub;

        return new Vector2(camWidth, camHeight);
    }
    /// <summary>
    /// Caches the height at which the not-zoomed area fills the view, shrunk by the bounce border.
    /// It must be recomputed if the camera's FOV, aspect or that renderer changes.
    /// </summary>
    public void refreshMaxZoomDistance()
    {
        m_fMaxDis = fZoomDistanceForBounds(m_renderNotZoomed.bounds.size.x, m_renderNotZoomed.bounds.size.z, BoundType.Max, -m_fBounceInsideBorder);
    }

    /// <summary>
    /// _fPercentPlus +1 == 100%
    /// </summary>
    public float fZoomDistanceForBounds(Vector3 _v3Min, Vector3 _v3Max, BoundType _eBoundary, float _fPercentPlus = 0)
    {
        float fX = Mathf.Abs(_v3Max.x - _v3Min.x);
        float fZ = Mathf.Abs(_v3Max.z - _v3Min.z);

        return fZoomDistanceForBounds(fX, fZ, _eBoundary, _fPercentPlus);
    }
    /// <summary>
    /// Distance at which the area's Z extent fills the vertical FOV, and separately its X extent
    /// fills the horizontal, each scaled by 0.95 x (1 + _fPercentPlus). Example: FOV 60, aspect
    /// 1.5, X 40 and Z 20 give 17.32 and 23.09. With -0.25 they become 12.34 and 16.45; Max returns
    /// 12.34 and Min returns 16.45.
    /// </summary>
    float fZoomDistanceForBounds(float _fX, float _fZ, BoundType _eBoundary, float _fPercentPlus = 0)
    {
        // The half-angle of the FOV is Field of View * .5 (0.5). 
        // The opposite side of the camera triangle represents our camView.height.
        // Since dist is the length of the triangle's adjacent side, 
        // the camera's FoV half-angle is the arctangent of the camView.height / dist 
        // (or the tangent of the FOV half-angle = camView.height / dist).

        float fHalfVFov = m_cam.fieldOfView * 0.5f; // half vFOV in deg  
        float fHalfVFovRads = Mathf.Deg2Rad * fHalfVFov; // half vFOV in Radians  

        float distHeight = _fZ / (Mathf.Tan(fHalfVFovRads) * 2f);
        float distWidth = _fX / (Mathf.Tan(fHalfVFovRads) * 2f * m_cam.aspect);

        float fZoomDistHeight = distHeight * 0.95f * (1f + _fPercentPlus);
        float fZoomDistWidth = distWidth * 0.95f * (1f + _fPercentPlus);

        if (_eBoundary == BoundType.Min)
        {
            return Mathf.Max(fZoomDistHeight, fZoomDistWidth);
        }
        return Mathf.Min(fZoomDistHeight, fZoomDistWidth);
    }
    /// <summary>
    /// Returns the smaller of the height-fit and width-fit distances, so the bounds fill the view
    /// along their tighter axis. _bInvert moves the aspect divisor from the X term to the Z term. A
    /// zero size returns 0.
    /// </summary>
    float maxDistancePOI(Vector3 _v3BoundsSize, float _fAspect, bool _bInvert = false)
    {
        float fHalfVFov = m_cam.fieldOfView * 0.5f; // half vFOV in deg  
        float fHalfVFovRads = Mathf.Deg2Rad * fHalfVFov; // half vFOV in Radians  

        float fZoomDistHeight, fZoomDistWidth;
        if (_bInvert == false)
        {
            fZoomDistHeight = (_v3BoundsSize.z) / (Mathf.Tan(fHalfVFovRads) * 2f);
            fZoomDistWidth = (_v3BoundsSize.x) / (Mathf.Tan(fHalfVFovRads) * 2f * _fAspect);
        }
        else
        {
            fZoomDistHeight = (_v3BoundsSize.z) / (Mathf.Tan(fHalfVFovRads) * 2f * _fAspect);
            fZoomDistWidth = (_v3BoundsSize.x) / (Mathf.Tan(fHalfVFovRads) * 2f);
        }

        if (fZoomDistHeight < fZoomDistWidth)
        {
            return fZoomDistHeight;
        }
        return fZoomDistWidth;
    }
    /// <summary>
    /// Glides so that all POIs fit in view. The first transform seeds the bounds, so an empty array
    /// throws. Renderer bounds are used where present, otherwise positions. The target is the
    /// bounds' midpoint at the Min-fit distance with 20% extra (0.95 x 1.2).
    /// </summary>
    public void moveCamToPOI(Transform[] _arrayTransPOIs, float _fSpeed = 1, AnimationCurve _animCurve = null, delReachedPOI _delReachedPOI = null)
    {
        Vector3 v3Max = _arrayTransPOIs[0].position;
        Vector3 v3Min = v3Max;
        for (int i = 0; i < _arrayTransPOIs.Length; i++)
        {
            Debug.Log(_arrayTransPOIs[i].name);

            Vector3 v3EveryMax;
            Vector3 v3EveryMin;
            if (_arrayTransPOIs[i].renderer)
            {
                v3EveryMin = _arrayTransPOIs[i].renderer.bounds.min;
                v3EveryMax = _arrayTransPOIs[i].renderer.bounds.max;
            }
            else
            {
                v3EveryMin = _arrayTransPOIs[i].position;
                v3EveryMax = _arrayTransPOIs[i].position;
            }

            v3Max = Vector3.Max(v3Max, v3EveryMax);
            v3Min = Vector3.Min(v3Min, v3EveryMin);
        }

        Vector3 v3Mid = (v3Min + v3Max) / 2f;
        Vector3 v3MidNewPosWithDistance = v3Mid;

        // move cam above POI
        v3MidNewPosWithDistance.y = m_transNotZoomedArea.position.y + fZoomDistanceForBounds(v3Min, v3Max, BoundType.Min, 0.2f);

        Transform tr1 = new GameObject("Center").transform;
        tr1.position = v3MidNewPosWithDistance;

        Transform tr2 = new GameObject("Min").transform;
        tr2.position = v3Min;

        Transform tr3 = new GameObject("Max").transform;
        tr3.position = v3Max;

        moveCamToPOI(v3MidNewPosWithDistance, _fSpeed, _animCurve, _delReachedPOI);
    }

    /// <param name="_fMaxDistance">
    /// _fMaxDistance gets added to m_transNotZoomedArea position
    /// </param>
    public void moveCamToPOI(Transform _transPOI, float _fMaxDistance = float.PositiveInfinity, float _fSpeed = 1, AnimationCurve _animCurve = null, delReachedPOI _delReachedPOI = null)
    {
        Vector3 pos = _transPOI.position;
        float fNewMaxDis = m_transNotZoomedArea.position.y + pos.y + _fMaxDistance;
        if (_transPOI.renderer)
        {
            pos.y = m_transNotZoomedArea.position.y + pos.y + maxDistancePOI(_transPOI.renderer.bounds.size, m_cam.aspect);
        }
        else
        {
            pos.y = m_transNotZoomedArea.position.y + pos.y + maxDistancePOI(Vector3.zero, m_cam.aspect);
        }

        pos.y = Mathf.Min(pos.y, fNewMaxDis);

        moveCamToPOI(pos, _fSpeed, _animCurve, _delReachedPOI);
    }

    /// <summary>
    /// Entry point for every glide. The target is clamped to the height range and, with the bounce
    /// inset, to the map. The mode is switched to moveToPOI and the CoroLerp is started from the
    /// current position with lerpToPOI and reachedPOI as callbacks. A null curve becomes linear.
    /// </summary>
    public void moveCamToPOI(Vector3 _v3POI, float _fSpeed = 1, AnimationCurve _animCurve = null, delReachedPOI _delReachedPOI = null)
    {
        m_v3POI = _v3POI;

        // y-Pos of Cam \\
        // clamp cam between Max & Min Height
        m_v3POI.y = Mathf.Clamp(m_v3POI.y, fMinHeight(), m_transNotZoomedArea.position.y + m_fMaxDis);

        // clamp cam above map (on XZ plane)
        m_v3POI = clampToBounds(m_v3POI, -Mathf.Abs(m_transNotZoomedArea.position.y - m_v3POI.y), -m_fBounceInsideBorder);

        m_eCamMode = enumMode.moveToPOI;

        if (_animCurve == null)
        {
            _animCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        }

        m_delReachedPOI = _delReachedPOI;
        m_v3MoveStart = m_transThis.position;
        m_clMoveToPOI.start(this, _animCurve, 0f, 1f, m_delLerpToPOI, m_delEnd, _fSpeed, MiTime.TimeMode.deltaTime);
    }
    Vector3 moveToPOI()
    {
        return m_v3Lerp;
    }
    /// <summary>
    /// Per-step CoroLerp callback; LateUpdate copies the result onto the transform while in
    /// moveToPOI.
    /// </summary>
    void lerpToPOI(float _fValue)
    {
        m_v3Lerp = Vector3.Lerp(m_v3MoveStart, m_v3POI, _fValue);
    }

    /// <summary>
    /// End-of-glide callback. The stick and stop flags are one-shot and cleared here. With stop,
    /// userControlls is set first so stopCam records it and continueCam later resumes user control.
    /// The pan anchor is moved to the final lerped position so the next touch does not jump back.
    /// </summary>
    void reachedPOI()
    {
        if (m_bStickCamAfterReachedPOI)
        {
            m_bStickCam = true;
        }
        if (m_bStopAfterReachedPOI)
        {
            m_eCamMode = enumMode.userControlls;
            stopCam();
        }
        else
        {
            m_eCamMode = enumMode.userControlls;
        }
        m_v3CamStartMovePos = m_v3Lerp;
        m_v3MouseMoveOffset = Vector3.zero;
        m_bStopAfterReachedPOI = false;
        m_bStickCamAfterReachedPOI = false;

        if (m_delReachedPOI != null)
        {
            m_delReachedPOI();
        }
    }

    IEnumerator delayActionsOneFrame()
    {
        yield return null;
        for (int i = 0; i < m_listActionAfterReachedPOI.Count; i++)
        {
            m_listActionAfterReachedPOI[i]();
        }
        m_listActionAfterReachedPOI.Clear();
    }

    bool epsilonCompare(float a, float b)
    {
        float epsilon = 0.0001f;
        if (a <= b + epsilon &&
            a >= b - epsilon)
        {
            return true;
        }
        return false;
    }

    Vector3 moveBack(Vector3 _v3StartPos)
    {
        Vector3 v3End = m_v3POI;

        Vector3 v3SpeedMultiPos_v = v3End - _v3StartPos;
        float tpmag = v3SpeedMultiPos_v.magnitude;

        Vector3 v3SpeedMultiPos;
        if (m_bUseSpeed)
        {
            v3SpeedMultiPos = _v3StartPos + (v3SpeedMultiPos_v.normalized * tpmag * Time.deltaTime * m_fSpeed);
        }
        else
        {
            v3SpeedMultiPos = v3End;
        }

        v3SpeedMultiPos = clampToBounds(v3SpeedMultiPos, -Mathf.Abs(m_transNotZoomedArea.position.y - v3SpeedMultiPos.y));

        if (_v3StartPos.x > v3End.x)
        {
            if (v3SpeedMultiPos.x < v3End.x)
            {
                v3SpeedMultiPos.x = v3End.x;
            }
        }
        else
        {
            if (v3SpeedMultiPos.x > v3End.x)
            {
                v3SpeedMultiPos.x = v3End.x;
            }
        }
        if (_v3StartPos.z > v3End.z)
        {
            if (v3SpeedMultiPos.z < v3End.z)
            {
                v3SpeedMultiPos.z = v3End.z;
            }
        }
        else
        {
            if (v3SpeedMultiPos.z > v3End.z)
            {
                v3SpeedMultiPos.z = v3End.z;
            }
        }
        return v3SpeedMultiPos;
    }
    /// <summary>
    /// 0 at maximum height, 1 at fMinHeight(), clamped to that range.
    /// </summary>
    public float fRelativeZoom()
    {
        return Mathf.InverseLerp(m_transNotZoomedArea.position.y + m_fMaxDis, fMinHeight(), m_transThis.position.y);
    }
    protected virtual Vector2 v2AxisInput()
    {
        Debug.Log("Not Implemented Input-Axis");
        return Vector2.zero;
    }

    /// <summary>
    /// Moves along each axis only when the pointer is beyond both the dead zone and the start
    /// distance. The step grows with the square of the excess: viewport X 0.9 gives x 0.4 and an
    /// excess of 0.2, then ((0.2 x 10)^2) / 10 = 0.4, scaled by direction, deltaTime, m_fDragSpeed
    /// and relative zoom. At maximum height the relative zoom is 0, so there is no drag.
    /// Re-entering the dead zone resets the start distance.
    /// </summary>
    Vector3 dragCam(Vector3 _v3StartPos)
    {
        Vector3 v3ScreenPoint = m_cam.ScreenToViewportPoint(Input.mousePosition);
        v3ScreenPoint.z = v3ScreenPoint.y;
        v3ScreenPoint.y = 0;

        Vector3 pos = _v3StartPos;

        Vector3 center = new Vector3(0.5f, 0f, 0.5f);
        Vector3 d = (v3ScreenPoint - center).normalized;
        float f1 = Mathf.InverseLerp(m_transNotZoomedArea.position.y + m_fMaxDis, fMinHeight(), _v3StartPos.y);

        float x = Mathf.Abs(center.x - v3ScreenPoint.x);
        float xadd = 0f;
        if (x > m_v2MinDragDis.x)
        {
            if (x > m_fStartDisX)
            {
                xadd = x - m_v2MinDragDis.x;
                xadd *= 10f;
                xadd = xadd * xadd;
                xadd /= 10f;
                xadd = d.x * Time.deltaTime * xadd * m_fDragSpeed * f1;
            }
        }
        else
        {
            m_fStartDisX = 0f;
        }

        float z = Mathf.Abs(center.z - v3ScreenPoint.z);
        float zadd = 0f;
        if (z > m_v2MinDragDis.y)
        {
            if (z > m_fStartDisZ)
            {
                zadd = z - m_v2MinDragDis.y;
                zadd *= 10f;
                zadd = zadd * zadd;
                zadd /= 10f;
                zadd = d.z * Time.deltaTime * zadd * m_fDragSpeed * f1;
            }
        }
        else
        {
            m_fStartDisZ = 0f;
        }

        pos += new Vector3(xadd, 0f, zadd);
        pos = clampToBounds(pos, m_fDisToBoard);

        return pos;
    }
}
