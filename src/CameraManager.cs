using UnityEngine;

/// <summary>
/// The game camera, kept as plain state: the ground point it looks at, its zoom and its culling
/// mask. Animated moves and zooms advance in Update. Lives in the grid scene next to the camera.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance { get; private set; }

    /// <summary>
    /// Where the camera sits relative to the ground point it looks at.
    /// </summary>
    public static readonly Vector3 CameraOffset = new Vector3(-15f, 19f, -15f);
    public const float MoveDuration = 0.5f;
    public const float DefaultZoomDuration = 1f;

    public Camera Camera;

    public Vector3 CurrentTarget { get; private set; }
    public Vector3 DestinationTarget { get; private set; }
    public float TargetZoom { get; private set; }
    public bool IsMoving { get { return moveTimeLeft > 0f; } }
    public bool IsZooming { get { return zoomTimeLeft > 0f; } }

    private int defaultCullingMask = -1;
    private float moveTimeLeft;
    private float zoomTimeLeft;

    private void Awake()
    {
        Instance = this;
        if (Camera == null)
        {
            Camera = GetComponent<Camera>();
        }
        if (Camera == null)
        {
            Camera = gameObject.AddComponent<Camera>();
        }
        Camera.orthographic = true;
        defaultCullingMask = Camera.cullingMask;
        TargetZoom = Camera.orthographicSize;
        CurrentTarget = DestinationTarget = transform.position - CameraOffset;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void Update()
    {
        float deltaTime = Time.unscaledDeltaTime;
        if (moveTimeLeft > 0f)
        {
            float t = Mathf.Min(1f, deltaTime / moveTimeLeft);
            moveTimeLeft = Mathf.Max(0f, moveTimeLeft - deltaTime);
            SetTarget(Vector3.Lerp(CurrentTarget, DestinationTarget, moveTimeLeft > 0f ? t : 1f));
        }
        if (zoomTimeLeft > 0f)
        {
            float t = Mathf.Min(1f, deltaTime / zoomTimeLeft);
            zoomTimeLeft = Mathf.Max(0f, zoomTimeLeft - deltaTime);
            Camera.orthographicSize = zoomTimeLeft > 0f ? Mathf.Lerp(Camera.orthographicSize, TargetZoom, t) : TargetZoom;
        }
    }

    private void SetTarget(Vector3 target)
    {
        CurrentTarget = target;
        transform.position = target + CameraOffset;
    }

    /// <summary>
    /// Centers the camera over a world point: over MoveDuration seconds when animate is set, at once
    /// otherwise.
    /// </summary>
    public void AnimateCameraOverTarget(Vector3 target, bool animate = true)
    {
        target.y = 0f;
        DestinationTarget = target;
        if (animate)
        {
            moveTimeLeft = MoveDuration;
        }
        else
        {
            moveTimeLeft = 0f;
            SetTarget(target);
        }
    }

    public void AnimateCameraZoom(float zoom, float duration = DefaultZoomDuration)
    {
        TargetZoom = Mathf.Clamp(zoom, GalvoviaSettings.MinZoomLevel, GalvoviaSettings.MaxZoomLevel);
        zoomTimeLeft = duration;
        if (duration <= 0f)
        {
            Camera.orthographicSize = TargetZoom;
        }
    }

    /// <summary>
    /// The ground point in the middle of the screen.
    /// </summary>
    public Vector3 GetScreenCenter()
    {
        return CurrentTarget;
    }

    public void CullEverything()
    {
        Camera.cullingMask = 0;
    }

    public void CullUIObjects()
    {
        Camera.cullingMask = (1 << LayerManager.GetUIObjectsLayer().value) | (1 << LayerMask.NameToLayer(LayerManager.WorldUIName));
    }

    public void ResetCameraCullMask()
    {
        Camera.cullingMask = defaultCullingMask;
    }

    /// <summary>
    /// Frames the lobby block zoomed out, so floor and wall paint previews are in view.
    /// </summary>
    public void SetPreviewPaintShop()
    {
        GridBlock lobby = BlockManager.Instance.GetBlockById(GalvoviaSettings.LobbyBlockId);
        if (lobby != null)
        {
            AnimateCameraOverTarget(lobby.GetCenterPosition(), false);
        }
        AnimateCameraZoom(GalvoviaSettings.MaxZoomLevel, 0f);
    }
}
