/*
 * Positions a laser beam by placing the end point at the hit distance along the emitter's forward
 * axis, facing the surface normal. The cylinder is scaled and offset by half that distance.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

    public LayerMask layer;
    public Transform cylinder;
    public Transform point;

    public void SetLaser(bool show, Vector3 hitPoint, Vector3 normal)
    {
        point.gameObject.SetActive(show);
        float dist = Vector3.Distance(transform.position, hitPoint);
        if (show)
        {
            point.position = transform.position + (transform.forward * dist);
            point.rotation = Quaternion.LookRotation(normal);
        }
        // Half the distance is used as both the Y scale and the forward offset, so a 4-unit hit
        // gives a scale of 2 placed 2 units ahead.
        dist *= 0.5f;
        cylinder.localScale = new Vector3(0.01f, dist, 0.01f);
        cylinder.localPosition = Vector3.forward * dist;
    }
}
