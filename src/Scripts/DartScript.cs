/*
 * Paralysis dart that flies at a fixed velocity until it enters a non-trigger collider. It then
 * sticks to that object, stops moving and sends it doParalyze. It destroys itself seven seconds
 * after Start whether or not it has attached.
 */
using UnityEngine;
[System.Serializable]
public class DartScript : MonoBehaviour {
	public Vector3 direction;
	public AudioClip instantiatesound;
	public AudioClip attachsound;
	public float bulletspeed = 0.0f;
	private bool attached;

	void OnTriggerEnter (Collider other) {
		// The attached flag lets the hit happen only once, and disabling the collider stops
		// further trigger events.
		if (!attached && !other.isTrigger) {
			attached = true;
			((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = false;
			((TrailRenderer)GetComponent(typeof(TrailRenderer))).enabled = false;
			AudioSource.PlayClipAtPoint(attachsound,transform.position);
			transform.SetParent(other.transform);

			other.transform.SendMessage("doParalyze",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// v is a world point, not a direction. The stored velocity points from the dart toward it,
	/// with magnitude bulletspeed.
	/// </summary>
	public void setDirection (Vector3 v) {
		Quaternion q = Quaternion.LookRotation(v - transform.position);
		transform.rotation = q;
		// The x and then the z components of the look rotation are zeroed in turn.
		transform.rotation = new Quaternion(0,transform.rotation.y,transform.rotation.z,transform.rotation.w);
		transform.rotation = new Quaternion(transform.rotation.x,transform.rotation.y,0,transform.rotation.w);
		Quaternion.Slerp(transform.rotation,q,10*Time.deltaTime);
		v -= transform.position;
		v = Vector3.Normalize(v);
		v *= bulletspeed;
		direction = v;
	}
	
	void Destruction () {
        Destroy(gameObject);
	}
	
	void Start () {
		Invoke("Destruction",7f);
		AudioSource.PlayClipAtPoint(instantiatesound,transform.position);
	}
	
	void Update () {
		if (!attached)
			((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = direction;
		else
			((Rigidbody)GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;
	}
}
