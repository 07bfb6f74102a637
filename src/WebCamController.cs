/*
 * Plays the front camera's feed as this object's mesh texture and, every frame, rotates, mirrors,
 * scales and moves the mesh so the feed fills the orthographic view minus webcamOffset, given in
 * units of referenceHeight. pause swaps in a still copy of the frame; reverse, zoom, brighten and
 * darken only change state or screen brightness; exit stops and destroys the camera texture.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MeshRenderer))]
public class WebCamController : MonoBehaviour {

	private const int CAMERA_FPS = 30;
	private const int RESOLUTION_LIMIT = 640;

	public const int MAX_BRIGHTNESS = 20;
	public const int MIN_BRIGHTNESS = 4;
	public const int DIFF_BRIGHTNESS = 2;

	[SerializeField][Range(0.00f, 10.00f)] private float gammaValue;
	[SerializeField][Range(0f, float.MaxValue)] private float pauseCameraDelay;
	[SerializeField] private Button screenButton;
	[SerializeField] private GameObject statusLabel;
	/// <summary>
	/// Offsets are divided by this to become a fraction of the view height.
	/// </summary>
	[SerializeField] private float referenceHeight;
	[SerializeField] public RectOffset webcamOffset;

	private bool isFlipped;
	private bool isPausing;
	private WebCamTexture webcamTexture;
	private float zoomScale = 1f;
	/// <summary>
	/// Level 10 of 20 starts the screen at 0.5 brightness; steps of 2 keep it even, so it stops
	/// exactly at 4 (0.2) and 20 (1.0).
	/// </summary>
	private int brightnessLevel = 10;
	private float initialBrightness;
	private Renderer objectRenderer;

	/// <summary>
	/// Toggles freeze. Each freeze creates a Texture2D that the next unfreeze or exit destroys, so
	/// the two calls must alternate.
	/// </summary>
	public void pause() {
		if (isPausing) {
			UnfreezeTexture(objectRenderer, webcamTexture);
			statusLabel.SetActive(false);
		} else {
			FreezeTexture(objectRenderer, webcamTexture);
			statusLabel.SetActive(true);
		}
		isPausing = !isPausing;
	}

	//テクスチャフリーズ
	private void FreezeTexture(Renderer renderer, WebCamTexture webcam) {
		int width = webcam.width;
		int height = webcam.height;
		Color[] pixels = webcam.GetPixels();
		// The WebCamTexture keeps running underneath and is shown again on unfreeze.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGBAHalf, false);
		tex.SetPixels(pixels);
		tex.Apply();
		renderer.material.mainTexture = tex;
	}

	//フリーズ解除
	private void UnfreezeTexture(Renderer renderer, WebCamTexture webcam) {
		Texture tmp = renderer.material.mainTexture;
		renderer.material.mainTexture = webcam;
		Destroy(tmp);
	}

	public void reverse() {
		isFlipped = !isFlipped;
	}

	public void zoom(float value) {
		zoomScale = value;
	}

	public void exit() {
		// The material reference is cleared before the texture is stopped and destroyed, so the
		// renderer never holds a destroyed texture. A frozen copy is destroyed too.
		if (isPausing) Destroy(objectRenderer.material.mainTexture);
		objectRenderer.material.mainTexture = null;
		webcamTexture.Stop();
		Destroy(webcamTexture);
	}

	public void brighten() {
		if (brightnessLevel < MAX_BRIGHTNESS) { brightnessLevel += DIFF_BRIGHTNESS; }
		Brightness.setBrightness(brightnessLevel / (float)MAX_BRIGHTNESS);
		Debug.Log("brightnessLevel: " + brightnessLevel);
	}

	public void darken() {
		if (brightnessLevel > MIN_BRIGHTNESS) { brightnessLevel -= DIFF_BRIGHTNESS; }
		Brightness.setBrightness(brightnessLevel / (float)MAX_BRIGHTNESS);
		Debug.Log("brightnessLevel: " + brightnessLevel);
	}

	private void Start() {
		objectRenderer = transform.GetComponent<Renderer>();
		objectRenderer.material.SetFloat("_Gamma", gammaValue);
	
		InitializeWebcam();
		initialBrightness = Brightness.getBrightness();
		Brightness.setBrightness(brightnessLevel / (float)MAX_BRIGHTNESS);
		StartCoroutine("InitializeScreenButton");
	}

	private void InitializeWebcam() {
		// Each requested side is capped at 640, so a 1080 by 1920 screen asks for 640 by 640, and
		// the device may still pick another size; First throws if no front-facing camera exists.
		int width = Mathf.Clamp(Screen.width, 0, RESOLUTION_LIMIT);
		int height = Mathf.Clamp(Screen.height, 0, RESOLUTION_LIMIT);

		webcamTexture = new WebCamTexture(
			WebCamTexture.devices.Where( dev => dev.isFrontFacing ).First().name,
			width, height, CAMERA_FPS
		);
		webcamTexture.Play();
		objectRenderer.material.mainTexture = webcamTexture;
	}

	private IEnumerator InitializeScreenButton() {
		yield return new WaitForSeconds(pauseCameraDelay);
		screenButton.interactable = true;
	}

	private void Update() {
		if (webcamTexture != null) {
			RotateWebcam();
			ScaleWebcam();
			MoveWebcam();
		}
	}

	private void RotateWebcam() {
		transform.localRotation = Quaternion.AngleAxis(webcamTexture.videoRotationAngle, Vector3.back);
		// Unless isFlipped is set, a half turn mirrors the image, about Y at 0 or 180 degrees and
		// about X at 90 or 270, because the flip is applied before the rotation and a quarter turn
		// puts the texture's vertical axis across the screen.
		if (!isFlipped) {
			if (webcamTexture.videoRotationAngle % 180 == 0) {
				transform.localRotation *= Quaternion.AngleAxis(180, Vector3.up);
			} else {
				transform.localRotation *= Quaternion.AngleAxis(180, Vector3.left);
			}
		}
	}

	private void ScaleWebcam() {
		// With orthographicSize 5, a vertical offset of 100 and referenceHeight 1136, scale = 10 *
		// (1 - 100 / 1136), about 9.12.
		float length = Camera.main.orthographicSize * 2f;
		float scale = length * (1f - webcamOffset.vertical / referenceHeight);
		Texture texture = objectRenderer.material.mainTexture;
		float width = texture.width;
		float height = texture.height;

		Vector3 scaled = transform.localScale;
		scaled.x = scale * zoomScale;
		scaled.y = scale * zoomScale;

		// スケール調整
		if (webcamTexture.videoRotationAngle % 180 == 0) {
			// The aspect ratio goes on whichever axis ends up horizontal on screen, using the
			// texture in use, which is the frozen copy while paused.
			float rate = width / height;
			scaled.x *= rate;
		} else {
			float rate = height / width;
			scaled.y *= rate;
		}
		transform.localScale = scaled;
	}

	private void MoveWebcam() {
		float mainHeight = Camera.main.orthographicSize * 2f;
		// Integer division: bottom 51 and top 0 give 25, so with referenceHeight 1136 and a 10
		// unit view the mesh moves up about 0.22 units, centering it between the offsets.
		int diff = (webcamOffset.bottom - webcamOffset.top) / 2;
		float moveToY = diff / referenceHeight * mainHeight;

		Vector3 position = transform.localPosition;
		position.y = moveToY;
		transform.localPosition = position;
	}

}
