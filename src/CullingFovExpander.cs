/*
 * Widens this camera's field of view only for culling, so objects just outside the view are not
 * culled. Before culling it saves the current FOV and adds cullingFovExpand, and before rendering
 * it restores the saved value. It hooks the global camera callbacks only while enabled and ignores
 * other cameras.
 */
using UnityEngine;

public class CullingFovExpander : MonoBehaviour 
{

	Camera thisCamera;
	float defaultCameraFov = 45f;

	[Tooltip("Expands culling FOV. Adjust value to shadows length. Increase until shadow disappearing isn't visible anymore.")]
	[Range(0f, 45f)]
	[Space(10)]
	[Header("(Fix for shadows disappearing near the edges of the screen)")]
	public float cullingFovExpand = 15f;



	public void Start ()
	{
		thisCamera = GetComponent<Camera>();
	}
	public void OnEnable()
	{
		Camera.onPreCull += this.PreCullAdjustFOV;
		Camera.onPreRender += this.PreRenderAdjustFOV;
	}

	public void OnDisable()
	{
		Camera.onPreCull -= this.PreCullAdjustFOV;
		Camera.onPreRender -= this.PreRenderAdjustFOV;
	}

	public void PreCullAdjustFOV(Camera cam)
	{
		if (cam == thisCamera)
		{
			defaultCameraFov = thisCamera.fieldOfView;
			cam.fieldOfView = defaultCameraFov + cullingFovExpand;
			// Resetting the matrices makes the camera rebuild them from the widened FOV for the
			// cull pass.
			cam.ResetWorldToCameraMatrix();
			cam.ResetProjectionMatrix();
		}
	}

	public void PreRenderAdjustFOV(Camera cam)
	{
		if (cam == thisCamera)
		{
			cam.fieldOfView = defaultCameraFov;
		}
	}
}
