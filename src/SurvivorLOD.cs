using UnityEngine;

public class SurvivorLOD : ControllerLOD
{
	public Extended.CharLOD lod;

	protected override void Start()
	{
		base.Start();

		lod.SetLods();
		lod.parent.SetActive(true);
		lod.Manage(0);
	}

	protected override void LateUpdate()
	{
		if(lod.isVisible()) {
			var cameraTransform = cam.transform;
			var camFOV = cam.fieldOfView;

			// Distance is measured to a point size units up the body rather than to the feet.
			var distToTarget = Vector3.Distance(cameraTransform.position, transform.position+transform.up*size);
			// Distance at which a body of this size fills the vertical view; distances are
			// multipliers of it, e.g. size 2 and 60 degree FOV gives about 1.73.
			var fullVisibilityAt = size * 0.5f / Mathf.Tan(camFOV * 0.5f * Mathf.Deg2Rad);

			for(int i=0; i<distances.Length; i++) {
				// The first threshold the camera is inside wins, so distances must be ascending;
				// beyond the last one the current level is kept.
				if(distToTarget < fullVisibilityAt * distances[i]) {
					lod.Manage(i);
					break;
				}
			}
		}
	}

	public override bool isVisible()
	{
		return lod.isVisible();
	}
}
