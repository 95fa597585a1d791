/*
 * Pulls the camera in toward its target when walls block the view, and lets it ease back out when
 * the way is clear. Each LateUpdate rebuilds five check points: the four near-plane corners and
 * the centre, placed at the unobstructed camera position given by realCameraPosition. Rays are
 * cast from the target toward each point against wallColliders. On a hit, the camera's local z
 * becomes the nearest hit distance, negated. With no hit, it goes back to realCameraPosition's
 * local z. Start must run first because it allocates the point array and caches the Camera.
 */
using UnityEngine;

public class CameraRaycast : MonoBehaviour
{

    public GameObject targetToFollow;
    public GameObject realCameraPosition;
    public LayerMask wallColliders;
    private Camera camera;
    /// <summary>
    /// Local position the camera eases toward; after Start only its z changes, so x and y keep the
    /// starting local values.
    /// </summary>
    private Vector3 offset;
    private Vector3 staticOffset;
    private Transform transform;
    private Vector3[] ClippingPlanesPoints;
    private RaycastHit hit;
    private Ray ray;
    private float newDistance;
    private float distance;
    private float z;
    private float x;
    private float y;
    private float zDistance;
    private bool isCollidingWall;

    /// <summary>
    /// Passed to SmoothDamp as the smooth time in seconds (roughly how long the move takes), not as
    /// a speed.
    /// </summary>
    private float smoothVelocity = 0.05f;
    private Vector3 velocity = Vector3.zero;


    void Start()
    {
        transform = GetComponent<Transform>();
        camera = GetComponent<Camera>();
        isCollidingWall = false;
        offset = transform.localPosition;
        zDistance = Mathf.Abs(targetToFollow.transform.localPosition.z - this.transform.localPosition.z);
        ClippingPlanesPoints = new Vector3[5];
    }
    void LateUpdate()
    {
        UpdateClippingPlanes();
        isCollidingWall = DetectCollision();
        if (isCollidingWall)
        {
            // For example, rays hitting at 2.5 and 1.8 give offset.z = -1.8, so the camera settles
            // just in front of the nearest wall.
            offset.z = AdjustDistanceToMove();
        }
        else
        {
            offset.z = realCameraPosition.transform.localPosition.z;
        }
        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, offset, ref velocity, smoothVelocity);
    }
    private float AdjustDistanceToMove()
    {
        // -1 marks "no hit yet"; the first hit replaces it, and later hits replace it only if they
        // are nearer.
        distance = -1;
        for (int i = 0; i < ClippingPlanesPoints.Length; i++)
        {
            ray.origin = targetToFollow.transform.localPosition;
            ray.direction = ClippingPlanesPoints[i] - targetToFollow.transform.localPosition;
            // The ray length is capped at the distance to the check point, so walls beyond where
            // the camera would sit are ignored.
            newDistance = Vector3.Distance(targetToFollow.transform.localPosition, ClippingPlanesPoints[i]);
            if (Physics.Raycast(ray, out hit, newDistance, wallColliders))
            {
                if (distance == -1)
                {
                    distance = hit.distance;
                }
                else if (hit.distance < distance)
                {
                    distance = hit.distance;
                }
            }
        }
        // Negated so the camera ends up behind the target on local negative z.
        return -distance;
    }
    private bool DetectCollision()
    {
        for (int i = 0; i < ClippingPlanesPoints.Length; i++)
        {

            ray.origin = targetToFollow.transform.localPosition;
            ray.direction = ClippingPlanesPoints[i] - targetToFollow.transform.localPosition;
            distance = Vector3.Distance(targetToFollow.transform.localPosition, ClippingPlanesPoints[i]);
            // Stops at the first blocked ray; for a yes/no answer the order of the points does not
            // matter.
            if (Physics.Raycast(ray, distance, wallColliders))
            {
                return true;
            }
        }
        return false;
    }
    private void UpdateClippingPlanes()
    {
        z = camera.nearClipPlane;
        // fieldOfView is the vertical angle in degrees: the tangent of its half, in radians, gives
        // the half-height and times the aspect the half-width, e.g. 60 at 16:9 gives 0.58 * 1.78.
        x = Mathf.Tan(camera.fieldOfView * Mathf.PI / 360f) * z * camera.aspect;
        // y is the half-height at the near plane. For example, fov 60, near 0.3 and aspect 1.78
        // give x ≈ 0.31 and y ≈ 0.17.
        y = x / camera.aspect;
        // Corner offsets are rotated by this camera's rotation and then anchored at
        // realCameraPosition's world position, so the box follows where the camera would be if
        // nothing blocked it.
        ClippingPlanesPoints[0] = (transform.rotation * new Vector3(x, y, z)) + realCameraPosition.transform.position;
        ClippingPlanesPoints[1] = (transform.rotation * new Vector3(-x, y, z)) + realCameraPosition.transform.position;
        ClippingPlanesPoints[2] = (transform.rotation * new Vector3(x, -y, z)) + realCameraPosition.transform.position;
        ClippingPlanesPoints[3] = (transform.rotation * new Vector3(-x, -y, z)) + realCameraPosition.transform.position;
        // The fifth point is the unobstructed camera position itself.
        ClippingPlanesPoints[4] = realCameraPosition.transform.position;
    }
}
