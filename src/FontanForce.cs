/*
 * Snaps onto the ground within 1 unit below at start, then each physics step gives an upward
 * impulse of 1000 to any rigidbody root within 2 units above.
 */
using UnityEngine;

public class FontanForce : MonoBehaviour {

    void Start() {
        RaycastHit h;
        if (Physics.Raycast(transform.position, Vector3.down, out h, 1)) {
            transform.position = h.point;
        }
    }

    void FixedUpdate() {
        RaycastHit h;
        if (Physics.Raycast(transform.position, Vector3.up, out h, 2) && h.collider.transform.root.GetComponent<Rigidbody>()) {
            h.collider.transform.root.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * 1000, h.point, ForceMode.Impulse);
        }
    }
}
