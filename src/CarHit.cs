/*
 * Spawns a sparks copy at every contact point of each new collision and removes each copy one
 * second later.
 */
using UnityEngine;

public class CarHit : MonoBehaviour {
    public Transform sparks;
	void Start () {
	}

    void OnCollisionEnter(Collision c) {
        foreach (ContactPoint point in c.contacts) {
            Transform t = (Transform)Instantiate(sparks, point.point, new Quaternion());
            Destroy(t.gameObject, 1);
        }
    }
}
