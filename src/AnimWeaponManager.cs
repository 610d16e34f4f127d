/*
 * Forwards weapon animation events for shot, reload and bolt start and end to the GunController on
 * the grandparent object, so animation clips set the gun's timing. Idle takes the event and does
 * nothing.
 */
using UnityEngine;

public class AnimWeaponManager : MonoBehaviour {
	
	private GunController controller;
	
	void Awake()
	{
		controller = transform.parent.parent.GetComponent<GunController>();
	}

	public void StartShot(int index)
	{
		controller.StartShot(index);
	}

	public void EndShot()
	{
		controller.EndShot();
	}

	public void StartReload()
	{
		controller.StartReload();
	}

	public void EndReload()
	{
		controller.EndReload();
	}

	public void StartBolt()
	{
		controller.StartBolt();
	}

	public void EndBolt()
	{
		controller.EndBolt();
	}

	public void Idle()
	{
	}
}
