using UnityEngine;

public class GameMenu : MonoBehaviour {
    public static GameMenu Instance;
    public GameObject win_panel;
    public GameObject lose_panel;

    void Awake() {
        Instance = this;
    }

    void Start() {
        win_panel.SetActive(false);
        lose_panel.SetActive(false);
    }

    /// <summary>
    /// Shows the result of the player's race: the win panel when first, else the lose panel.
    /// </summary>
    public void OnEnd(bool win) {
        win_panel.SetActive(win);
        lose_panel.SetActive(!win);
    }
}
