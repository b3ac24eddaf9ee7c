/*
 * Keeps the player's place in static state and shows it over the number of cars.
 */
using UnityEngine;

public class ShowCurPlace : MonoBehaviour {
    static int place = 1;
    static int last_summary;
    void Start() {
    }

    public static int MyPlace() {
        return place;
    }

    /// <summary>
    /// Recomputed only on the player's own progress: place is 1 plus each AI car with at least as
    /// many passes, so ties count against the player. For example, two AI cars level with the
    /// player give place 3.
    /// </summary>
    public static void SendSum(LastOtmetka car) {
        if (car.Is_ai) return;
        place = 1;
        foreach (LastOtmetka l in LastOtmetka.list_cars) {
            if (l.Is_ai && l.Summari >= car.Summari) {
                place++;
            }
        }
    }

    void Update() {
        if (CameraFollowCar.Inst && CameraFollowCar.Inst.target) {
            int cs = CameraFollowCar.Inst.target.GetComponent<LastOtmetka>().Summari;
            if (cs != last_summary) {
                last_summary = cs;
            }
            GetComponent<UnityEngine.UI.Text>().text = ""+place + "/" + LastOtmetka.list_cars.Count;
        }
    }
}
