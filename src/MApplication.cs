/*
 * Keeps the most recently awakened instance in a static field and records the pause state that the
 * platform last reported.
 */
using UnityEngine;

public class MApplication : MonoBehaviour {
    public static MApplication instance;
    public bool pause;

    void Awake() {
        instance = this;
    }

    void OnApplicationPause(bool pauseStatus) {
        pause = pauseStatus;
    }
}
