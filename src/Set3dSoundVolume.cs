/*
 * Scales this object's AudioSource volume once by the global MSound.volume.
 */
using UnityEngine;

public class Set3dSoundVolume : MonoBehaviour {
    void Start() {
        if (GetComponent<AudioSource>()) {
            GetComponent<AudioSource>().volume *= MSound.volume;
        }
    }
}
