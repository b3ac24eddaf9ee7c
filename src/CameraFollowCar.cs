/*
 * Each physics step, moves this camera behind the target rigidbody and aims it along the car's
 * motion, using a smoothed position and velocity that ease toward the car's. CarsGenerator assigns
 * the target at spawn, and the HUD scripts read it through the static Inst.
 */
using UnityEngine;

public class CameraFollowCar : MonoBehaviour {
    public Rigidbody target;
    Vector3 look_pos = Vector3.zero;
    Vector3 look_vel = Vector3.zero;
    Vector3 v_norm;
    float camera_speed_kof = 2f;
    float dist = 8f;
    Vector3 def_p;

    public static CameraFollowCar Inst;

    void screenShoote() {
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            Application.CaptureScreenshot(Application.persistentDataPath + "/screen" + Random.Range(0, 11111).ToString() + ".png");
            Invoke("screenShoote", 5);
        }
    }
    void Awake() {
        Inst = this;

    }
    void Start() {
        v_norm = Vector3.forward;
        if (target) {
            v_norm = target.transform.forward;
            look_pos = target.transform.position;
        }
    }
    void FixedUpdate() {
        if (!target) return;
        // This is exponential smoothing: with camera_speed_kof at 2 and a 0.02 s step, each step
        // closes 4% of the gap to the target's velocity and position.
        look_vel += (target.velocity - look_vel) * camera_speed_kof * Time.deltaTime;
        look_pos += (target.transform.position - look_pos) * camera_speed_kof * Time.deltaTime;
        if (look_vel.magnitude > .1f && (look_vel.x != 0 || look_vel.z != 0)) {
            v_norm = new Vector3(look_vel.normalized.x, 0, look_vel.normalized.z).normalized;
        } else {
            v_norm = Quaternion.Euler(0, 5 * Time.deltaTime, 0) * v_norm;
        }


        transform.position = look_pos + look_vel / camera_speed_kof - v_norm * dist + Vector3.up * 3;
        transform.LookAt(look_pos + look_vel);
    }
}
