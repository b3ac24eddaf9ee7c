/*
 * Keeps the saved lap count between 1 and 20, shows it, and sets CarsGenerator.laps. Up and Dvn
 * step the saved value and rerun Start to clamp it.
 */
using UnityEngine;

public class SetLapsCount : MonoBehaviour {
    int max = 20;
    int min = 1;
    void Start() {
        int lc = PlayerPrefs.GetInt("laps_count");
        // An unset key reads 0, which becomes 1.
        if (lc == 0) lc = min;
        if (lc < min) lc = min;
        if (lc > max) lc = max;
        PlayerPrefs.SetInt("laps_count", lc);
        GetComponent<UnityEngine.UI.Text>().text = "" + lc;
        CarsGenerator.laps = lc;
    }

    void Update() {

    }

    public void Up() {
        int lc = PlayerPrefs.GetInt("laps_count");
        lc += 1;
        PlayerPrefs.SetInt("laps_count", lc);
        Start();
    }

    public void Dvn() {
        int lc = PlayerPrefs.GetInt("laps_count");
        lc -= 1;
        PlayerPrefs.SetInt("laps_count", lc);
        Start();
    }
}
