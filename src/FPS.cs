/*
 * Shows frames per second on a GUIText, averaged over half-second windows, and keeps one
 * persistent instance across scene loads.
 */
using UnityEngine;

public class Fps : MonoBehaviour {
    float t1;
    int frames_count;
    float interval = 0.5f;

    // Use this for initialization
    void Start() {
        if (FindObjectsOfType<Fps>().Length > 1) Destroy(gameObject);
        else DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update() {
        frames_count++;
        t1 += Time.deltaTime;
        if (t1 > interval) {
            // For example, 31 frames in 0.52 s shows FPS=59.
            GetComponent<GUIText>().text = "FPS=" + (int)(frames_count / t1);
            t1 = 0;
            frames_count = 0;
        }
    }
}
