using UnityEngine;

public class SetPlayersCount : MonoBehaviour {
    int max = 40;
    int min = 2;
    void Start() {
        int lc = PlayerPrefs.GetInt("players_count");
        // A missing key reads as 0, so this defaults to 20 cars.
        if (lc == 0) lc = 20;
        if (lc < min) lc = min;
        if (lc > max) lc = max;
        PlayerPrefs.SetInt("players_count", lc);
        GetComponent<UnityEngine.UI.Text>().text = "" + lc;
        CarsGenerator.count = lc;
    }

    void Update() {

    }

    /// <summary>
    /// Start clamps the stored value to 2..40 and pushes it to CarsGenerator.count.
    /// </summary>
    public void Up() {
        int lc = PlayerPrefs.GetInt("players_count");
        lc += 1;
        PlayerPrefs.SetInt("players_count", lc);
        Start();
    }

    public void Dvn() {
        int lc = PlayerPrefs.GetInt("players_count");
        lc -= 1;
        PlayerPrefs.SetInt("players_count", lc);
        Start();
    }
}
