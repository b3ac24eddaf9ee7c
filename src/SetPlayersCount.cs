/*
 * Works like SetLapsCount but for the car count, clamped to 2 through 40 and fed to
 * CarsGenerator.count.
 */
using UnityEngine;

public class SetPlayersCount : MonoBehaviour {
    int max = 40;
    int min = 2;
    void Start() {
        int pc = PlayerPrefs.GetInt("players_count");
        // An unset key reads 0 and defaults to 20 cars. At 40, Up saves 41 and Start clamps it
        // back to 40.
        if (pc == 0) pc = 20;
        if (pc < min) pc = min;
        if (pc > max) pc = max;
        PlayerPrefs.SetInt("players_count", pc);
        GetComponent<UnityEngine.UI.Text>().text = "" + pc;
        CarsGenerator.count = pc;
    }

    void Update() {

    }

    public void Up() {
        int pc = PlayerPrefs.GetInt("players_count");
        pc += 1;
        PlayerPrefs.SetInt("players_count", pc);
        Start();
    }

    public void Dvn() {
        int pc = PlayerPrefs.GetInt("players_count");
        pc -= 1;
        PlayerPrefs.SetInt("players_count", pc);
        Start();
    }
}
