/*
 * Spawns count cars in a grid at this object's transform. Car 0 is the player's car, which the
 * camera follows, and the rest are AI. After start_time seconds, it unlocks every LastOtmetka in
 * the scene. It resets the shared LastOtmetka.list_cars before spawning, so the list holds only
 * the cars spawned here.
 */
using UnityEngine;

public class CarsGenerator : MonoBehaviour {

    public Transform[] cars_prefs;
    public int players_car_index;
    public static int count = 40;
    public static int laps = 5;


    float t1;
    bool is_started = false;
    float start_time = 3;
    // Use this for initialization
    void Start() {
        LastOtmetka.list_cars = new System.Collections.Generic.List<LastOtmetka>();
        // An out-of-range player index is clamped to the last prefab.
        if (players_car_index >= cars_prefs.Length) players_car_index = cars_prefs.Length - 1;
        for (int i = 0; i < count; i++) {


            Transform car = cars_prefs[Random.Range(0, cars_prefs.Length)];
            if (i == 0) car = cars_prefs[players_car_index];
            Transform p;
            float cars_dist = 10;
            float cars_bets_dist = 7;
            int num_in_bets = 3;

            if (count > 30) {
                cars_dist = 5;
                cars_bets_dist = 3.5f;
                num_in_bets = 4;
            }
            // Each car goes to row i / num_in_bets and column i % num_in_bets. For example, with
            // more than 30 cars, car 9 sits 2 × 5 units forward and 1 × 3.5 units right.
            p = (Transform)Instantiate(car, transform.position + transform.forward * cars_dist * (i / num_in_bets) + transform.right * cars_bets_dist * (i % num_in_bets), transform.rotation);
            p.GetComponentInChildren<Renderer>().material.SetColor("_CarColor", new Color(Random.value, Random.value, Random.value));
            if (i == 0) {
                p.GetComponent<LastOtmetka>().SetControl(false);
                FindObjectOfType<CameraFollowCar>().target = p.GetComponent<Rigidbody>();
            } else p.GetComponent<LastOtmetka>().SetControl(true);
        }
    }

    // Update is called once per frame
    void Update() {
        t1 += Time.deltaTime;
        if (t1 > start_time && !is_started) {
            is_started = true;
            foreach (LastOtmetka l in FindObjectsOfType<LastOtmetka>()) l.UnlockControll();

        }

    }
}
