// Stand-in for the Standard Assets vehicle controllers (UnityStandardAssets.Vehicles.Car): a car that
// turns about its up axis and speeds up along its forward in the ground plane; no wheels, engine or sound.
using System;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car {
    public class CarController : MonoBehaviour {
        float top_speed = 120;
        float turn_speed = 90;
        float accel_force = 8;
        float brake_force = 16;
        bool held;

        // A handbrake above 0 stops the car and holds it until a Move without one.
        public void Move(float steering, float accel, float footbrake, float handbrake) {
            Rigidbody body = GetComponent<Rigidbody>();
            held = handbrake > 0;
            if (held) {
                body.velocity = Vector3.zero;
                return;
            }
            Vector3 f = Quaternion.Euler(0, Math.Clamp(steering, -1, 1) * turn_speed * Time.fixedDeltaTime, 0) * transform.forward;
            transform.forward = f = new Vector3(f.x, 0, f.z).normalized;
            float speed = Vector3.Dot(body.velocity, f) + (Math.Clamp(accel, 0, 1) * accel_force - Math.Clamp(footbrake, 0, 1) * brake_force) * Time.fixedDeltaTime;
            body.velocity = f * Math.Clamp(speed, 0, top_speed / 3.6f);
        }

        // In km/h.
        public void SetMaxSpeed(float speed) { top_speed = speed; }

        void FixedUpdate() {
            if (held) GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    public class CarAIControl : MonoBehaviour {
        public Transform target { get; private set; }

        public void SetTarget(Transform target) { this.target = target; }

        // Steers toward the target, full at 30 degrees off, and drives on.
        void FixedUpdate() {
            Vector3 d = target.position - transform.position, f = transform.forward;
            double angle = Math.Atan2(f.z * d.x - f.x * d.z, f.x * d.x + f.z * d.z) * 180 / Math.PI;
            GetComponent<CarController>().Move((float)angle / 30, 1, 0, 0);
        }
    }

    // The player's keys: Vertical speeds up forward and brakes backward.
    public class CarUserControl : MonoBehaviour {
        void FixedUpdate() {
            float v = Input.GetAxis("Vertical");
            GetComponent<CarController>().Move(Input.GetAxis("Horizontal"), v, -v, 0);
        }
    }
}
