/*
 * Shows the followed car's speed in km/h by multiplying the velocity magnitude by 3.6 and
 * truncating.
 */
using UnityEngine;

public class ShowCurSpeed : MonoBehaviour {
    void Start() {

    }

    void Update() {
        if (CameraFollowCar.Inst && CameraFollowCar.Inst.target) {
            GetComponent<UnityEngine.UI.Text>().text = "" + (int)(CameraFollowCar.Inst.target.velocity.magnitude * 3.6f) + " km/h";
        }
    }
}
