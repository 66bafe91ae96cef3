/*
 * Keeps the main camera framing this object's box, with the box's position and localScale as the
 * limits. The camera starts in spectator mode, where Update pins it to _forcePosition, which the
 * tweens move. BecomeControllable stores the current pose as the spectator pose and tweens over
 * one second to a fully zoomed-out, clamped pose. It leaves spectator mode only on the last tween
 * step. After that, Update applies scroll-wheel zoom and re-clamps height, tilt and x/z every
 * frame through CalcualtePosition. BecomeSpectator tweens back to the pose stored by the last
 * BecomeControllable and blocks hotkeys.
 */
using UnityEngine;

[AddComponentMenu("RV3D/Visual/CameraLimiter")]
public class CameraLimiter : MonoBehaviour
{
    const float MIN_HEIGHT = 8f;
    const float MIN_ANGLE  = 40f;
    const float MAX_ANGLE  = 75f;
    
    /// <summary>
    /// True until a BecomeControllable tween finishes; while true, Update only pins the position,
    /// and the rotation is left to the tweens.
    /// </summary>
    bool _spectatorMode;
    Vector3 _spectatorPosition;
    Quaternion _spectatorRotation;
    
    Vector3 _forcePosition;
    
    void Start()
    {
        _spectatorMode = true;
        _forcePosition = Camera.main.transform.position;
    }
    
    public void BecomeSpectator()
    {
        Camera cam = Camera.main;
        
        Vector3 position = cam.transform.position;
        Quaternion rotation = cam.transform.rotation;
        
        _spectatorMode = true;
        
        Tweener.Start(1f, (t, info) => {
            Vector3 pos = Vector3.Lerp(position, _spectatorPosition, t);
            cam.transform.position = pos;
            _forcePosition = pos;
            
            cam.transform.rotation = Quaternion.Lerp(rotation, _spectatorRotation, t);
        });
        
        HotKeys.InputBlocked = true;
    }
    
    public void BecomeControllable()
    {
        Camera cam = Camera.main;
        
        _spectatorPosition = cam.transform.position;
        _spectatorRotation = cam.transform.rotation;
        
        Vector3 targetPos;
        Quaternion targetRot;
        
        // Asking for 100 units above the object clamps height to minH, so the target is the widest
        // view and CurrentZoom becomes 1.
        CalcualtePosition(gameObject.transform.position + Vector3.up * 100f, out targetPos, out targetRot);
        
        Tweener.Start(1f, (t, info) => {
            Vector3 pos = Vector3.Lerp(_spectatorPosition, targetPos, t);
            cam.transform.position = pos;
            _forcePosition = pos;
            
            cam.transform.rotation = Quaternion.Lerp(_spectatorRotation, targetRot, t);
            
            if (info.last) _spectatorMode = false;
        });
        
        HotKeys.InputBlocked = false;
    }
    
    void CalcualtePosition(Vector3 desiredPosition, out Vector3 position, out Quaternion rotation)
    {
		float railsSurfaceHeight = The.Game.Config.railsSurfaceHeight;

        Camera cam = Camera.main;
        
        // The box is shifted 2 units forward in z and widened by 2 in x relative to the object's
        // scale.
        Bounds bounds = new Bounds(gameObject.transform.position + new Vector3(0f, 0f, 2f), gameObject.transform.localScale + new Vector3(2f, 0, 0));
        
        float fov = cam.fieldOfView * Mathf.Deg2Rad * 0.5f;
        // Converts half the vertical FOV to half the horizontal FOV with tan(h) = tan(v) * aspect.
        float fovh = Mathf.Atan(Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad * 0.5f) * cam.aspect);
        
        float tfovh = Mathf.Tan(fovh);
        float tfov  = Mathf.Tan(fov);

        // Height at which the widened box just fits: the horizontal term adds 2 more units of
        // margin, and the vertical term uses half the box depth.
        float minH = Mathf.Max((2f + bounds.size.x * 0.5f) / tfovh, (bounds.size.z * 0.5f) / tfov);

        float height = desiredPosition.y - railsSurfaceHeight;
        // Height above the rails stays within [MIN_HEIGHT, minH], assuming MinMax takes (min,
        // value, max) as in the x and z clamps below.
        height = MathUtils.MinMax(MIN_HEIGHT, height, minH);

        // Normalised zoom level; for example, MIN_HEIGHT 8, minH 28 and height 18 give 0.5.
        CurrentZoom = (height - MIN_HEIGHT) / (minH - MIN_HEIGHT);

        float dt = height - The.Game.Config.cellSize;

        float tt = height / minH;
        // Higher cameras tilt more steeply; for example, height 14 with minH 28 gives t 0.5 and an
        // angle of 57.5 degrees.
        float angle = Mathf.Lerp(MIN_ANGLE, MAX_ANGLE, tt);

        rotation = Quaternion.Euler(angle, 0, 0);

        Vector3 p = desiredPosition;

        float z1 = bounds.min.z + dt / Mathf.Tan(-angle * Mathf.Deg2Rad - fov);
        float z2 = bounds.max.z + dt / Mathf.Tan(-angle * Mathf.Deg2Rad + fov);

        // When the allowed z range is inverted, the camera is fixed at the midpoint instead of
        // being clamped against crossed limits.
        if (z1 > z2)
            z1 = z2 = 0.5f * (z1 + z2);

        float x1 = bounds.min.x - dt * Mathf.Tan(-fovh);
        float x2 = bounds.max.x - dt * Mathf.Tan(fovh);

        if (x1 > x2) 
            x1 = x2 = 0.5f * (x1 + x2);

        p.x = MathUtils.MinMax(x1, p.x, x2);
        p.y = height + railsSurfaceHeight;
        p.z = MathUtils.MinMax(z1, p.z, z2);

        float th = The.Game.World.TerrainHeight(desiredPosition);
        // Keeps the camera at least 2 units above the terrain under the desired point, even if
        // that goes above the rail-based height.
        if (th + 2f > p.y) p.y = th + 2f;
        
        position = p;
    }

    void Update()
    {
        Camera cam = Camera.main;

        if (!_spectatorMode)
        {
            Vector3 position;
            Quaternion rotation;

            // Scrolling forward gives a negative increment, which lowers the camera; InvertZoom
            // flips this.
            float increment = -20f * Input.GetAxis("Mouse ScrollWheel");
            if (Settings.InvertZoom) increment *= -1f;

            if (!HotKeys.InputBlocked) Zoom(increment);
        
            // Clamping from the camera's current position right after Zoom undoes any zoom step
            // that goes past the height limits.
            CalcualtePosition(cam.transform.position, out position, out rotation);
        
            cam.transform.rotation = rotation;
            cam.transform.position = position;
        }
        else
        {
            cam.transform.position = _forcePosition;
        }
    }
    
    public float CurrentZoom
    {
        get;
        private set;
    }
    
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.3f, 0.6f, 1f, 0.5f);
        Gizmos.DrawWireCube(transform.position, transform.localScale);
        Gizmos.DrawIcon(transform.position, "Camera");
    }
	
	float GetCameraMinY() 
    {
		// World y of the lowest allowed camera height, which matches the MIN_HEIGHT clamp in
		// CalcualtePosition.
		return The.Game.Config.railsSurfaceHeight + MIN_HEIGHT;
	}
	
    void Zoom(float amount)
    {
        // Only moves the camera vertically; limits are applied by the next CalcualtePosition in
        // Update.
        Camera.main.transform.position += Vector3.up * amount;
    }
}
