/*
 * Selects a camera capture size, Thumbnail (0) or FullSizePhoto (1), stored as an int.
 */
using UnityEngine;

public enum AN_CameraCaptureType : int {
    Thumbnail,
    FullSizePhoto
}
