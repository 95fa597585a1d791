/*
 * Aims a light at its first child, a SearchlightCollider object. After a random delay of 0.5 to
 * 1.5 s, it places that child on the floor below or at a radius offset, depending on eje. It
 * scales the child to a quarter of its distance, moves it under this object's parent, and hands it
 * the motion settings. From then on, Update keeps the light turned toward it.
 */
using UnityEngine;
using System.Collections;

public class Searchlight : MonoBehaviour {
    public Transform searchlightCollider;

    public GlobalValues.Eje eje;
    public GlobalValues.Frecuencia frecuencia;
    public GlobalValues.Swing swing;

    public bool spotSizeCollider;

    public float speed;
    public float amplitude;
    public float radius;
    public float intermitentStopTime;

    GameObject searchlightColliderObj;

    Vector3 targetPosition;
    RaycastHit hit;


    Ray ray;

    const string myCollider = "searchlightCollider";
    SearchlightCollider searchlightColliderScript;

    bool delayingStart = true;

    void Awake() {
        // The child's script stays disabled until Start has placed and configured it.
        searchlightColliderObj = transform.GetChild(0).gameObject;
        searchlightCollider = searchlightColliderObj.transform;
        searchlightColliderScript = searchlightColliderObj.GetComponent<SearchlightCollider>();
        searchlightColliderScript.enabled = false;
    }

    IEnumerator Start() {
        yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
        
        if (eje == GlobalValues.Eje.XFromTop || eje == GlobalValues.Eje.ZFromTop || eje == GlobalValues.Eje.Radial) {
            // The top-down modes cast a ray straight down; if it hits nothing, hit.collider is
            // null and the name check throws.
            ray = new Ray(transform.position, -Vector3.up);
            Physics.Raycast(ray, out hit);

            // If the hit object's name has no "floor" in it, XFromTop and ZFromTop keep
            // targetPosition at the zero vector.
            if (hit.collider.name.ToLower().Contains("floor")) {
                targetPosition = new Vector3(transform.position.x, hit.collider.transform.position.y, transform.position.z);
            }

            if (eje == GlobalValues.Eje.Radial) {
                // The offset follows the sign of speed: radius 2 with speed -3 puts the target 2
                // units toward negative x.
                targetPosition = new Vector3(transform.position.x + radius * Mathf.Sign(speed), hit.collider.transform.position.y, transform.position.z);
            }
        } else {
            // XPos and XNeg offset the target along z, and ZPos and ZNeg along x, by radius; any
            // other eje leaves it at zero.
            switch (eje) {
                case GlobalValues.Eje.XPos:
                    targetPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z + radius);
                    break;
                case GlobalValues.Eje.XNeg:
                    targetPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z - radius);
                    break;
                case GlobalValues.Eje.ZPos:
                    targetPosition = new Vector3(transform.position.x + radius, transform.position.y, transform.position.z);
                    break;
                case GlobalValues.Eje.ZNeg:
                    targetPosition = new Vector3(transform.position.x - radius, transform.position.y, transform.position.z);
                    break;
            }
        }

        searchlightCollider.position = targetPosition;
        searchlightCollider.rotation = Quaternion.identity;

        searchlightColliderObj = transform.GetChild(0).gameObject;
        searchlightCollider = searchlightColliderObj.transform;

        // For example, a target 8 units away gives a uniform scale of 2.
        float colliderSize = Vector3.Distance(transform.position, searchlightCollider.position) / 4;
        searchlightCollider.localScale = new Vector3(colliderSize, colliderSize, colliderSize);
        
        // Moving it under this object's parent keeps it from turning with the light when LookAt
        // rotates this transform.
        searchlightCollider.SetParent(transform.parent);

        searchlightColliderScript.enabled = false;
        // Fields are assigned after enabling, but the script's Update runs only on a later frame,
        // after all the assignments below.
        searchlightColliderScript.enabled = true;

        searchlightColliderScript.eje = eje;
        searchlightColliderScript.pivot = transform.position;
        searchlightColliderScript.speed = speed;
        searchlightColliderScript.amplitude = amplitude;
        searchlightColliderScript.frecuencia = frecuencia;
        searchlightColliderScript.intermitentStopTime = intermitentStopTime;
        searchlightColliderScript.swing = swing;
        searchlightColliderScript.spotSizeCollider = spotSizeCollider;
        searchlightColliderScript.invoker = transform;
        
        delayingStart = false;
    }

    void Update() {
        if (delayingStart)
            return;
        // Skipped until Start has finished placing the collider.
        transform.LookAt(searchlightCollider);
    }
}
