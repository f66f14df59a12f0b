using System.Collections;
using UnityEngine;

// The battle camera: pans by States.cameraHorizontalMove/VerticalMove (WASD), zooms by the mouse wheel or the HUD's
// buttons, moves to States.nextToFocus, and keeps the view's size in States (currentZoom, currentViewportW/H) for the
// arrows, the pictograms and the interference wave, which it tells of a zoom change.
public class CameraController : MonoBehaviour
{
	public float minZoom = 5f;
	public float maxZoom = 40f;
	public float zoomSpeed = 20f;
	public float moveSpeed = 1.5f;

	private Camera cam;
	private float startZoom;
	private float scrollSens = 0.5f, zoomSens = 0.5f;
	private Vector3 pos;

	// PostprocessEnabler.Start turns the effects off; a frame later the saved settings turn them on again
	IEnumerator Start()
	{
		cam = GetComponent<Camera>();
		startZoom = cam.orthographicSize;
		States.currentZoom = cam.orthographicSize;
		States.currentViewportH = cam.orthographicSize;
		States.currentViewportW = cam.orthographicSize * cam.aspect;
		yield return null;
		if (PostprocessEnabler.Instance != null)
		{
			PostprocessEnabler.Instance.switchPostprocess(SettingsController.GetBool("postprocessEnabled"));
			PostprocessEnabler.Instance.switchGlitch(SettingsController.GetBool("glitchEnabled"));
		}
	}

	void Update()
	{
		// read every frame: a sensitivity changed in the battle's settings panel applies at once
		scrollSens = SettingsController.GetFloat("scrollSensitivity");
		zoomSens = SettingsController.GetFloat("zoomSensitivity");
		float wheel = Input.GetAxis("Mouse ScrollWheel");
		if (wheel != 0 && !States.inPauseMenu)
			SetZoom(cam.orthographicSize - wheel * zoomSpeed * (zoomSens + 0.5f));

		pos = transform.position;
		if (States.nextToFocus != null)
		{
			pos.x = States.nextToFocus.SelfTransform.position.x;
			pos.y = States.nextToFocus.SelfTransform.position.y;
			States.nextToFocus = null;
		}
		pos.x += States.cameraHorizontalMove * moveSpeed * (scrollSens + 0.5f) * States.currentZoom * Time.deltaTime;
		pos.y += States.cameraVerticalMove * moveSpeed * (scrollSens + 0.5f) * States.currentZoom * Time.deltaTime;
		States.cameraHorizontalMove = 0;
		States.cameraVerticalMove = 0;
		transform.position = pos;
	}

	// the HUD's zoom and previous/next ship buttons
	public void ZoomIn() { SetZoom(cam.orthographicSize / 1.5f); }
	public void ZoomOut() { SetZoom(cam.orthographicSize * 1.5f); }
	public void FocusPrev() { States.nextToFocus = GameStorage.getInstance().getPrevFriendlyToFocus(); }
	public void FocusNext() { States.nextToFocus = GameStorage.getInstance().getNextFriendlyToFocus(); }

	// a new orthographic size: the view's extents, the arrows' scale, and the wave and the ships told
	void SetZoom(float size)
	{
		cam.orthographicSize = Mathf.Clamp(size, minZoom, maxZoom);
		States.currentZoom = cam.orthographicSize;
		States.currentViewportH = cam.orthographicSize;
		States.currentViewportW = cam.orthographicSize * cam.aspect;
		foreach (GameObject arrow in States.arrowsToZoom)
			if (arrow != null)
				arrow.transform.localScale = Vector3.one * (States.currentZoom / startZoom);
		if (States.interWave != null)
			States.interWave.OnZoomChanged();
		foreach (EnemySpaceship e in GameStorage.getInstance().enemyShips)
			e.onZoomChanged();
		foreach (FriendlySpaceship f in GameStorage.getInstance().friendlyShips)
			f.onZoomChanged();
	}
}
