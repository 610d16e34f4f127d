/*
 * Enumerates two int-backed action kinds: ANIM_SEQUENCE is 0 and BREAK is 1.
 */
using UnityEngine;

public enum ACTION_TYPE : int {
    ANIM_SEQUENCE,
    BREAK
}
