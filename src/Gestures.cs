/*
 * Pans and zooms the transform it sits on. On desktop, dragging with the left mouse button moves
 * it by the cursor's pixel offset since the press. On mobile, the first finger pans by its
 * per-frame delta, and a second finger pinches to scale.
 */
using UnityEngine;

public class Gestures : MonoBehaviour
{
	private Vector3 posOffset;
	private Vector3 lastCursorPos;
	private float lastTouchDistance;

	public void Update()
	{
		if (Application.isMobilePlatform)
		{
			HandleTouch();
		}
		else
		{
			HandleMouse();
		}
	}

	private void HandleMouse()
	{
		if (Input.GetMouseButtonDown(0))
		{
			posOffset = transform.localPosition;
			lastCursorPos = Input.mousePosition;
		}

		if (Input.GetMouseButton(0))
		{
			// Position is recomputed from the press point each frame rather than accumulated, so
			// it cannot drift.
			transform.localPosition = posOffset + (Input.mousePosition - lastCursorPos);
		}
	}

	private void HandleTouch()
	{
		if (Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);
			transform.localPosition += (Vector3)t.deltaPosition;

			if (Input.touchCount > 1)
			{
				Touch t1 = Input.GetTouch(1);
				float dist = Vector3.Distance(t1.position, t.position);

				// When the second finger first lands, only the distance is recorded, so no jump
				// from a stale distance is applied; the pan above has already run.
				if (t1.phase == TouchPhase.Began)
				{
					lastTouchDistance = dist;
					return;
				}

				float m = dist - lastTouchDistance;
				lastTouchDistance = dist;

				float scale = transform.localScale.x;
				// Spreading the fingers 100 pixels further apart adds 0.2 to the scale. The result
				// is clamped to 0.5–4 and applied uniformly, using x as the current value.
				scale += m / 500.0f;
				scale = Mathf.Clamp(scale, 0.5f, 4.0f);
				transform.localScale = new Vector3(scale, scale, scale);
			}
		}
	}
}
