/*
 * Describes a generated room: its type, shop flag, exits and footprint. Width and height are
 * swapped when the room is turned a quarter turn.
 */
using UnityEngine;

public class RoomScript : MonoBehaviour {

	public int roomid, roomtypeid;

	public Transform floor;
	public Material[] floormats;

	public float _width, _height;
	public Transform[] exitpositions;

	public bool connected;
	public bool enemygenerator, isshop;

	public int getRoomType ()
	{
		return roomtypeid;
	}

	public bool isShop ()
	{
		return isshop;
	}

	public int getWidth ()
	{
		// Yaw is rounded to whole degrees. A yaw of 90 or 270 gives 90 after % 180, so a 10 × 6
		// room then reports a width of 6.
		return (int)(Mathf.RoundToInt(transform.eulerAngles.y) % 180 == 90 ? _height : _width);
	}

	public int getHeight ()
	{
		return (int)(Mathf.RoundToInt(transform.eulerAngles.y) % 180 == 90 ? _width : _height);
	}

	public Transform[] getExitPositions ()
	{
		return exitpositions;
	}

	public void Start () {
		// Rooms that are not shops get a random floor material, if any are set, and tile its
		// texture once per 2 units, for example 5 × 3 on a 10 × 6 floor.
		if (!isshop) {
			if (floormats.Length > 0)((MeshRenderer)floor.GetComponent (typeof(MeshRenderer))).material = floormats [Random.Range (0, floormats.Length)];
			((MeshRenderer)floor.GetComponent (typeof(MeshRenderer))).material.mainTextureScale = new Vector2 (_width / 2, _height / 2);
		}
	}
}
