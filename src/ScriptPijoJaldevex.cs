/*
 * Puts the object at height start with x and z at zero when it is enabled, then each frame clamps
 * its y so it never rises above max.
 */
using UnityEngine;

public class ScriptPijoJaldevex : MonoBehaviour {

    public float start = -41.01f;
    public float max = -2.68f;

    private void OnEnable () {
        transform.position = Vector3.up * start;
    }

    // Update is called once per frame
    void Update () {
        Vector3 position = transform.position;
        if (position.y > max) {
            position.y = max;
            transform.position = position;
        }
    }
}
