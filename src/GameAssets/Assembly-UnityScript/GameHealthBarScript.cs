using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class GameHealthBarScript : MonoBehaviour
{
	private Transform target;

	public bool showhealthtext;

	public Text health;

	public Transform ui;

	public virtual void setTarget(Transform t)
	{
		target = t;
	}

	public virtual void callDestroy()
	{
		UnityEngine.Object.Destroy(health.gameObject);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Start()
	{
		ui = GameObject.Find("UserInterface").transform;
		if (showhealthtext)
		{
			health.transform.SetParent(ui);
			health.transform.localScale = new Vector3(1, 1, 1);
			health.transform.rotation = Quaternion.identity;
		}
	}

	public virtual void Update()
	{
		if ((bool)target)
		{
			var num = target.transform.position.x;
			Vector3 position = transform.position;
			float num2;
			Vector3 vector;
			position.x = (num2 = num);
			Vector3 vector2;
			transform.position = (vector2 = position);
			var num3 = 0.1f;
			vector = transform.position;
			float num4;
			vector.y = (num4 = num3);
			Vector3 vector3;
			transform.position = (vector3 = vector);
			var num5 = target.transform.position.z + 0.5f;
			Vector3 position2 = transform.position;
			float num6;
			Vector3 vector4;
			position2.z = (num6 = num5);
			Vector3 vector5;
			transform.position = (vector5 = position2);
			float num7 = default(float);
			if (target.tag == "Enemy" || target.tag == "PlayerAlly")
			{
				num7 = ((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getHealth() / ((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getMaxHealth();
				if (showhealthtext)
				{
					health.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getHealth().ToString(), " / "), ((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getMaxHealth().ToString());
				}
			}
			else if (target.tag == "EnemyTurret")
			{
				num7 = ((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getHealth() / ((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getMaxHealth();
				if (showhealthtext)
				{
					health.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getHealth().ToString(), " / "), ((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getMaxHealth().ToString());
				}
			}
			var num8 = num7;
			Vector3 localScale = transform.localScale;
			float num9;
			Vector3 vector6;
			localScale.x = (num9 = num8);
			Vector3 vector7;
			transform.localScale = (vector7 = localScale);
			if (showhealthtext)
			{
				health.transform.position = Camera.main.WorldToScreenPoint(target.transform.position + new Vector3(0, 1, 0));
			}
			if (!(num7 < 0.75f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = Color.green;
			}
			else if (!(num7 >= 0.75f) && !(num7 < 0.5f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = Color.yellow;
			}
			else if (!(num7 >= 0.5f) && !(num7 < 0.25f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = new Color(1f, 0.43f, 0f, 1f);
			}
			else if (!(num7 >= 0.25f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = Color.red;
			}
		}
	}

	public virtual void Main()
	{
	}
}
