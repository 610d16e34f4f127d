/*
 * Slowly turns a particle-emitting object toward a random direction near its forward axis, and
 * picks a new one every one to five seconds while active. Set starts or stops the particle system.
 */
using UnityEngine;

public class WanderRotate : MonoBehaviour {

	protected Vector3 target;
	protected float randomTime;

	protected bool active;

	public void Set(bool b)
	{
		active = b;

		ParticleSystem sys = GetComponent<ParticleSystem>();
		if(active)
			sys.Play();
		else
			sys.Stop();
	}

	void Start () {
		NewSet();
		Set(active);
	}
	
	void Update () {
		if(active)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(target), Time.deltaTime * 0.25f);
			
			randomTime -= Time.deltaTime;
			
			if(randomTime < 0)
				NewSet();
		}
	}
	
	protected void NewSet()
	{
		target = Vector3.forward * 5 + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
		randomTime = Random.Range(1f, 5f);
	}

}
