/*
 * Once its FixedJoint is gone, spawns the fontan prefab here and removes this component, so the
 * spawn happens once.
 */
using UnityEngine;

public class Gidrant : MonoBehaviour {
    public Transform fontan;
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        if (GetComponent<FixedJoint>() == null) {
            Instantiate(fontan, transform.position, fontan.rotation);
            Destroy(this);
        }
    }
}
