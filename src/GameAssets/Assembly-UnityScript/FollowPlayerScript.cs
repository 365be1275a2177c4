/*
 * Camera rig that tracks the player on x and z in LateUpdate, so it moves after the player has
 * moved that frame. Normally it snaps straight to the player. While lerpcamera is true, it eases
 * toward the player instead, and it also eases its height toward 8.5 when the player moves faster
 * than 2.5 or back to 7 otherwise. lerpcamera can be set directly or for a limited time through
 * activateLerpCameraForSeconds. If no player is assigned, it searches by name every frame until
 * one is found.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class FollowPlayerScript : MonoBehaviour
{
	public Transform player;

	public bool lerpcamera;

	private Vector3 getMousePosition()
	{
		var plane = new Plane(Vector3.up, player.transform.position);
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float num = 0;
		// Raycast fails when the mouse ray is parallel to or points away from the horizontal plane
		// through the player, and (-1, -1, -1) is returned then.
		if (!plane.Raycast(ray, out num))
		{
			return new Vector3(-1, -1, -1);
		}
		return ray.GetPoint(num);
	}

	public virtual void activateLerpCameraForSeconds(float t)
	{
		lerpcamera = true;
		// Each call schedules its own reset, so the earliest pending one ends easing, even after a
		// later setLerpCamera(true).
		Invoke("setLerpCameraFalse", t);
	}

	private void setLerpCameraFalse()
	{
		lerpcamera = false;
	}

	public virtual void setLerpCamera(bool b)
	{
		lerpcamera = b;
	}

	public virtual void Start()
	{
		var num = 7;
		Vector3 position = transform.position;
		float num2;
		Vector3 vector;
		// The camera starts at height 7, the same height the slow-movement branch eases back to.
		position.y = (num2 = num);
		Vector3 vector2;
		transform.position = (vector2 = position);
		lerpcamera = false;
	}

	public virtual void LateUpdate()
	{
		// Unity's null check is also true for a destroyed player, triggering a fresh lookup by
		// name.
		if (!player)
		{
			if ((bool)GameObject.Find("Player"))
			{
				player = GameObject.Find("Player").transform;
			}
		}
		else if (lerpcamera)
		{
			// The factor is frame-rate dependent: at 60 fps, x closes 25% of the gap per frame and
			// z (factor 9) 15%.
			var num = Mathf.Lerp(transform.position.x, player.transform.position.x, Time.deltaTime * 15);
			Vector3 position = transform.position;
			float num2;
			Vector3 vector;
			position.x = (num2 = num);
			Vector3 vector2;
			transform.position = (vector2 = position);
			var num3 = Mathf.Lerp(transform.position.z, player.transform.position.z, Time.deltaTime * 9);
			vector = transform.position;
			float num4;
			vector.z = (num4 = num3);
			Vector3 vector3;
			transform.position = (vector3 = vector);
			// The player must carry a PlayerControllerScript, or this cast dereferences null.
			if (!(((PlayerControllerScript)player.GetComponent(typeof(PlayerControllerScript))).getVelocityMagnitude() <= 2.5f))
			{
				// At 60 fps the rise to 8.5 moves about 0.2% of the gap per frame, while the
				// return to 7 moves about 1.7%.
				var num5 = Mathf.Lerp(transform.position.y, 8.5f, Time.deltaTime / 8);
				Vector3 position2 = transform.position;
				float num6;
				Vector3 vector4;
				position2.y = (num6 = num5);
				Vector3 vector5;
				transform.position = (vector5 = position2);
			}
			else
			{
				var num7 = Mathf.Lerp(transform.position.y, 7, Time.deltaTime);
				Vector3 position3 = transform.position;
				float num8;
				Vector3 vector6;
				position3.y = (num8 = num7);
				Vector3 vector7;
				transform.position = (vector7 = position3);
			}
		}
		else
		{
			// Snapping leaves y as it is, so any height reached while easing is kept.
			var num9 = player.transform.position.x;
			Vector3 position4 = transform.position;
			float num10;
			Vector3 vector8;
			position4.x = (num10 = num9);
			Vector3 vector9;
			transform.position = (vector9 = position4);
			var num11 = player.transform.position.z;
			vector8 = transform.position;
			float num12;
			vector8.z = (num12 = num11);
			Vector3 vector10;
			transform.position = (vector10 = vector8);
		}
	}

	public virtual void Main()
	{
	}
}
