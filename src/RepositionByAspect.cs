/*
 * When the camera's aspect changes into the 0.58 to 0.65 width-to-height range, stretches the
 * listed background images and pins each listed rect to the left or right edge. Start records each
 * rect's starting anchoredPosition, and the side is always chosen from that recorded value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class RepositionByAspect : MonoBehaviour {

	private const float aspectMin = 0.58f;
	private const float aspectMax = 0.65f;

	[SerializeField] private Image[] backgrounds;
	[SerializeField] private RectTransform[] rects;

	private Vector2[] originalPositions;
	private float storedCameraAspect;

	private Camera currentCamera;

	private void Start () {
		currentCamera = GetComponent<Camera>();

		if (rects.Length > 0) {
			originalPositions = new Vector2[rects.Length];
			for (int i = 0; i < rects.Length; i++) {
				originalPositions[i] = rects[i].anchoredPosition;
			}
		}
	}
	
	private void Update () {
		float cameraAspect = currentCamera.aspect;
		// storedCameraAspect starts at 0, so the first frame always checks the range; later frames
		// do work only when the aspect changes.
		if (Mathf.Approximately(storedCameraAspect, cameraAspect)) { return; }

		if (aspectMin <= cameraAspect && cameraAspect <= aspectMax) {
			foreach (Image img in backgrounds) { UnpreserveAspect(img); }
			for (int i = 0; i < rects.Length; i++) { RepositionIcon(rects[i], originalPositions[i]); }
		}

		storedCameraAspect = cameraAspect;
	}

	private void UnpreserveAspect(Image img) {
		img.preserveAspect = false;
	}

	private void RepositionIcon(RectTransform rect, Vector2 originalPosition) {
		Vector2 max = rect.anchorMax;
		Vector2 min = rect.anchorMin;
		Vector2 pos = rect.anchoredPosition;

		// A rect that started at, say, x = -120 is anchored at x = 0 and offset by half its width,
		// which with a centered pivot puts its left edge on the parent's left edge.
		if (originalPosition.x < 0) {
			max.x = 0f;
			min.x = 0f;
			pos.x = rect.sizeDelta.x / 2f;
		} else {
			max.x = 1f;
			min.x = 1f;
			pos.x = - rect.sizeDelta.x / 2f;
		}

		rect.anchoredPosition = pos;
		rect.anchorMax = max;
		rect.anchorMin = min;
	}

}
