/*
 * Shows the followed car's lap as current/total, clamped to 1 through laps, so the grid start
 * shows 1 and the finish never exceeds the total.
 */
using UnityEngine;

public class ShowCurLap : MonoBehaviour {
    void Start() {
    }

    void Update() {
        if (CameraFollowCar.Inst && CameraFollowCar.Inst.target) {
            int c = CameraFollowCar.Inst.target.GetComponent<LastOtmetka>().Cur_lap;
            if (c<1) c=1;
            if (c>CarsGenerator.laps) c= CarsGenerator.laps;
            GetComponent<UnityEngine.UI.Text>().text = "" + c + "/" + CarsGenerator.laps;
        }
    }
}
