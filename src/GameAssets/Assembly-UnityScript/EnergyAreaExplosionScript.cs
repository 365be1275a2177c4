using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class EnergyAreaExplosionScript : MonoBehaviour
{
	private float tparam;

	public virtual void Start()
	{
		tparam = 0;
		UnityEngine.Object.Destroy(gameObject, 2);
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Enemy" && !other.isTrigger)
		{
			((EnemyStatsScript)other.gameObject.GetComponent(typeof(EnemyStatsScript))).doDamage(15);
		}
	}

	public virtual void Update()
	{
		tparam += Time.deltaTime;
		float num = Mathf.Lerp(0, 15, tparam);
		Vector3 localScale = transform.localScale;
		float num2;
		Vector3 vector;
		localScale.x = (num2 = num);
		Vector3 vector2;
		transform.localScale = (vector2 = localScale);
		var num3 = Mathf.Lerp(0, 15, tparam);
		vector = transform.localScale;
		float num4;
		vector.y = (num4 = num3);
		Vector3 vector3;
		transform.localScale = (vector3 = vector);
		var num5 = Mathf.Lerp(0, 15, tparam);
		Vector3 localScale2 = transform.localScale;
		float num6;
		localScale2.z = (num6 = num5);
		Vector3 vector4;
		transform.localScale = (vector4 = localScale2);
		((Light)GetComponent(typeof(Light))).intensity = Mathf.Lerp(0, 8, tparam);
		if (!(transform.localScale.x <= 7))
		{
			((Light)GetComponent(typeof(Light))).intensity = Mathf.Lerp(8, 0, tparam);
		}
		if (!(transform.localScale.x < 15))
		{
			UnityEngine.Object.Destroy((SphereCollider)GetComponent(typeof(SphereCollider)));
			((ParticleSystem)GetComponent(typeof(ParticleSystem))).Stop();
		}
	}

	public virtual void Main()
	{
	}
}
