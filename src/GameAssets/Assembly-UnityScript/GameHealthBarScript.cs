/*
 * World-space health bar that follows a target given through setTarget, sitting at y 0.1 and 0.5
 * ahead of it on z. Its x scale shows the health ratio, and its color changes in quarter bands.
 * Health is read from EnemyStatsScript for Enemy or PlayerAlly tags and from
 * EnemyTurretStatsScript for EnemyTurret. An optional text label is moved under the UserInterface
 * object in Start and placed on screen above the target every frame.
 */
using System;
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

	/// <summary>
	/// The label is no longer a child after Start, so destroying the bar alone would leave it
	/// behind.
	/// </summary>
	public virtual void callDestroy()
	{
		UnityEngine.Object.Destroy(health.gameObject);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Start()
	{
		// A GameObject named UserInterface must exist when Start runs.
		ui = GameObject.Find("UserInterface").transform;
		if (showhealthtext)
		{
			health.transform.SetParent(ui);
			// SetParent keeps the world transform by default, which changes local scale and
			// rotation, so both are reset after the move.
			health.transform.localScale = Vector3.one;
			health.transform.rotation = Quaternion.identity;
		}
	}

	public virtual void Update()
	{
		// With a null or destroyed target, the bar stops moving and keeps its last scale and
		// color.
		if (target)
		{
			Vector3 position = transform.position;
			position.x = target.transform.position.x;
			transform.position = position;
			position = transform.position;
			position.y = 0.1f;
			transform.position = position;
			position = transform.position;
			position.z = target.transform.position.z + 0.5f;
			transform.position = position;
			// A target with any other tag keeps the ratio at 0, giving a zero-width red bar.
			float healthratio = default(float);
			if (target.tag == "Enemy" || target.tag == "PlayerAlly")
			{
				healthratio = ((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getHealth() / ((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getMaxHealth();
				if (showhealthtext)
				{
					health.text = ((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getHealth().ToString() + " / " + ((EnemyStatsScript)target.GetComponent(typeof(EnemyStatsScript))).getMaxHealth().ToString();
				}
			}
			else if (target.tag == "EnemyTurret")
			{
				healthratio = ((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getHealth() / ((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getMaxHealth();
				if (showhealthtext)
				{
					health.text = ((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getHealth().ToString() + " / " + ((EnemyTurretStatsScript)target.GetComponent(typeof(EnemyTurretStatsScript))).getMaxHealth().ToString();
				}
			}
			Vector3 localScale = transform.localScale;
			localScale.x = healthratio;
			transform.localScale = localScale;
			if (showhealthtext)
			{
				// The point one world unit above the target is converted to screen pixels for the
				// label.
				health.transform.position = Camera.main.WorldToScreenPoint(target.transform.position + new Vector3(0, 1, 0));
			}
			// The bands are: 0.75 and up is green, 0.5 to below 0.75 is yellow, 0.25 to below 0.5
			// is orange, and below 0.25 is red. For example, 0.6 is yellow and exactly 0.25 is
			// orange.
			if (!(healthratio < 0.75f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = Color.green;
			}
			else if (!(healthratio >= 0.75f) && !(healthratio < 0.5f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = Color.yellow;
			}
			else if (!(healthratio >= 0.5f) && !(healthratio < 0.25f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = new Color(1f, 0.43f, 0f, 1f);
			}
			else if (!(healthratio >= 0.25f))
			{
				((MeshRenderer)GetComponent(typeof(MeshRenderer))).material.color = Color.red;
			}
		}
	}

	public virtual void Main()
	{
	}
}
