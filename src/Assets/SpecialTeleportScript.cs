/*
 * Plays two particle effects at the stored start and end points and, FX_TIME seconds later,
 * destroys its own object; both points must be set before doFX is run as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpecialTeleportScript : MonoBehaviour {
	public ParticleSystem initPS;
	public ParticleSystem finalPS;
	public float FX_TIME = 1f;
	private Vector3 initposition;
	private Vector3 finalposition;

	public virtual void setInitPosition(Vector3 v){
		initposition = v;
	}

	public virtual void setFinalPosition(Vector3 v){
		finalposition = v;
	}

	public virtual IEnumerator doFX(){
		initPS.transform.position = initposition;
		finalPS.transform.position = finalposition;
		initPS.Play();
		finalPS.Play();
		yield return new WaitForSeconds(FX_TIME);
		Destroy(gameObject);
	}
}
