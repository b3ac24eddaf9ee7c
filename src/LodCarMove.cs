/*
 * Drives a rigidbody straight toward cur_target at speed. Within 2 units of it, the car switches
 * to a random next Otmetka with a new whole speed from 18 to 21.
 */
using UnityEngine;

public class LodCarMove : MonoBehaviour {
    public Otmetka cur_target;
    public float speed=20;
    float car_min_dist;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (cur_target != null) {
            if (Vector3.Distance(transform.position, cur_target.transform.position) < 2) {
                cur_target = cur_target.GetNextOtmetka();
                speed = Random.Range(18, 22);
            } else {
                transform.forward = (cur_target.transform.position - transform.position).normalized;
                transform.GetComponent<Rigidbody>().velocity = transform.forward * speed;
            }
        }
	}

    /// <summary>
    /// Prints a random number when touching another LodCarMove.
    /// </summary>
    void OnTriggerEnter(Collider c) {
        if (c.GetComponent<LodCarMove>()) {
            print("" + Random.value);
        }
    }
}
