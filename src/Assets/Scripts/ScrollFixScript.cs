/*
 * Each frame copies the top and bottom offsets of namerect onto this RectTransform, keeping its
 * own horizontal offsets.
 */
using UnityEngine;

public class ScrollFixScript : MonoBehaviour {

	public RectTransform namerect;

	public void Update () {
		RectTransform rect = (RectTransform)GetComponent (typeof(RectTransform));

		Vector2 offset = rect.offsetMax;
		offset.y = namerect.offsetMax.y;
		rect.offsetMax = offset;

		offset = rect.offsetMin;
		offset.y = namerect.offsetMin.y;
		rect.offsetMin = offset;
	}
}
