/*
 * Tracks a car's progress through a graph of Otmetka trigger points, respawns it when stuck, and
 * switches between AI and user driving. Otmetka calls SetLastOtmetka, which counts passes and
 * laps, handles finishing, updates the player's place via ShowCurPlace and retargets the AI.
 * SetControl picks the driver at spawn, and UnlockControll enables it when CarsGenerator's
 * countdown ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class LastOtmetka : MonoBehaviour {
    Transform last_otm;
    Transform next_otm;
    float respawn_intr = 3f;
    float r_t1;
    /// <summary>
    /// This shared registry of cars is reset by CarsGenerator and read by ShowCurPlace.
    /// </summary>
    public static List<LastOtmetka> list_cars;
    Rigidbody rb;
    int summari;
    public int Summari {
        get { return summari; }
    }
    int cur_lap;
    public int Cur_lap {
        get { return cur_lap; }
    }
    bool is_ai;
    public bool Is_ai {
        get { return is_ai; }
    }

    void Start() {
        list_cars.Add(this);
        rb = GetComponent<Rigidbody>();
        GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().SetTarget(GameObject.Find("Start").transform);
    }

    public void SetControl(bool isAi) {
        is_ai = isAi;
        GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = false;
        GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled = false;
    }

    public void LockControll() {
        GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = false;
        GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled = false;
        GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().Move(0, 0, 0, 1f);
    }

    public void UnlockControll() {
        GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().Move(0, 0, 0, 0);
        if (is_ai) {
            GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = true;
        } else {
            GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled = true;
        }
    }

    void FixedUpdate() {
        // After more than 3 continuous seconds below 1 unit/s, the car respawns and the count
        // restarts.
        if (rb.velocity.magnitude < 1) {
            r_t1 += Time.fixedDeltaTime;
        } else r_t1 = 0;
        if (r_t1 > respawn_intr) {
            Respawn();
            r_t1 = 0;
        }
    }

    void Respawn() {
        if (last_otm != null) {
            // Respawns only while a driver is enabled, so cars locked before the start or after
            // finishing stay put. The sideways offset is a whole number from -6 to 5 units.
            if (transform.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled || transform.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled) {
                transform.position = last_otm.position + transform.right * Random.Range(-6, 6);
                transform.forward = last_otm.forward;
                transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
        }
    }

    public void SetLastOtmetka(Transform otmetka) {
        // Only the first checkpoint or one of the last one's next ways counts as progress.
        if (last_otm == null || System.Array.IndexOf(last_otm.GetComponent<Otmetka>().posible_way, otmetka.GetComponent<Otmetka>()) >= 0) {
            summari++;
            ShowCurPlace.SendSum(this);
            // With laps at 5, the finish comes when cur_lap reaches 6, on the sixth accepted Start
            // pass.
            if (otmetka.name == "Start") {
                cur_lap++;


            }
            if (cur_lap > CarsGenerator.laps) {
                LockControll();
                if (!Is_ai) {
                    // The player wins only if in first place at the finishing pass.
                    if (ShowCurPlace.MyPlace() == 1) {
                        GameMenu.Instance.OnEnd(true);
                    } else {
                        GameMenu.Instance.OnEnd(false);
                    }
                }
            }
            // The leader's top speed is capped at 100, and the others' at 140.
            if (!Is_ai) {
                if (ShowCurPlace.MyPlace() == 1) {
                    GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().SetMaxSpeed(100);
                } else {
                    GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().SetMaxSpeed(140);
                }
            }

        } else if (last_otm.GetInstanceID() != otmetka.GetInstanceID()) {
            // The point is neither a next way nor the last point, so the car returns to the last
            // point and nothing is recorded. Re-entering the last point skips both branches and
            // re-picks next_otm below.
            Respawn();
            return;
        }
        last_otm = otmetka;
        // The next point is a random pick among posible_way, so AI cars split across branches.
        next_otm = otmetka.GetComponent<Otmetka>().GetNextOtmetka().transform;
        if (GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>()) {
            GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().SetTarget(next_otm);
        }
    }
}
