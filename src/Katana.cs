/*
 * Drives the attached Animator from the mouse: speed grows with the pointer's distance from the
 * screen's bottom-left corner, and X/Y parameters follow its direction.
 */
using UnityEngine;

public class Katana: MonoBehaviour {
    private Animator animator;
    private Vector3 lastPosition = new Vector3();

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
    }
	
    // Update is called once per frame
    void Update () {
        animator.speed = Input.mousePosition.magnitude * 0.0001f;
        Vector3 mouse = Input.mousePosition.normalized;
        // Normalized components run 0 to 1, so this maps them to -1 to 1; a pointer at the far
        // right edge gives X = 1, Y = -1.
        animator.SetFloat("X", (mouse.x - 0.5f) * 2);
        animator.SetFloat("Y", (mouse.y - 0.5f) * 2);
        lastPosition = mouse;
    }
}
