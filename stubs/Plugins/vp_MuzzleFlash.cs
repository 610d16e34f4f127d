// Plain stand-in for the shooter kit's muzzle flash: Shoot would flash a sprite for a moment; nothing is
// drawn here.
using UnityEngine;

public class vp_MuzzleFlash : MonoBehaviour
{
	public void Shoot()
	{
	}
}
