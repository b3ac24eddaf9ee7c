/*
 * Does the same vertical scroll as MaterialMove, but on this renderer's own material instance, so
 * only this object's texture moves. The offset wraps to zero past 1.
 */
using UnityEngine;

public class MoveYhisMaterial : MonoBehaviour {
    Material arrow;

    void Start() {
        arrow = GetComponent<Renderer>().material;
        arrow.mainTextureOffset = new Vector2(0, 0);
    }

    void FixedUpdate() {
        if (arrow.mainTextureOffset.y > 1) {
            arrow.mainTextureOffset = new Vector2(0, 0);
        } else {
            arrow.mainTextureOffset = new Vector2(0, arrow.mainTextureOffset.y + Time.fixedDeltaTime);
        }
    }
}
