/*
 * Builds a car preview with spinning wheels at start. It copies carPrefab under carBody and moves
 * the road flare and the shadow out to carHolder. Each of the three wheels is placed under its own
 * holder transform, which WheelRot then spins about x for as long as the coroutine runs. Objects
 * beneath this one, down to six levels, are set to showLayer (13).
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuAnimPrefabCarScript : MonoBehaviour
{
	private void Start()
	{
		this.CarPreviewModel.SetActive(false);
		// The collider is disabled on carPrefab's own car_body before the copy is made, so the
		// instance is created with it already off.
		this.collid = this.carPrefab.transform.Find("body_group/car_body").gameObject.GetComponentInChildren<Collider>();
		this.collid.enabled = false;
		this.carP = (UnityEngine.Object.Instantiate(this.carPrefab, base.transform.position, base.transform.rotation, this.carBody) as GameObject);
		this.carP.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.roadFlares = this.carP.transform.FindChild("flare/road").gameObject;
		this.roadFlares.transform.SetParent(this.carHolder);
		this.carShadow = this.carP.transform.FindChild("shadow").gameObject;
		this.carShadow.transform.SetParent(this.carHolder);
		this.wRight = this.carP.transform.FindChild("wheels/wheel_right").gameObject;
		// The holder is zeroed, made a child of the wheel keeping its world position, then zeroed
		// again so it sits at the wheel's origin. It then goes back under carHolder keeping that
		// spot, and the wheel becomes its child at zero offset. As a result the holder's rotation
		// turns the wheel about the wheel's own centre.
		this.wheelRightHolder.localPosition = new Vector3(0f, 0f, 0f);
		this.wheelRightHolder.SetParent(this.wRight.transform);
		this.wheelRightHolder.localPosition = new Vector3(0f, 0f, 0f);
		this.wheelRightHolder.SetParent(this.carHolder);
		this.wRight.transform.SetParent(this.wheelRightHolder);
		this.wRight.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.wRight.layer = this.showLayer;
		// The left wheel goes through the same steps as the right.
		this.wLeft = this.carP.transform.FindChild("wheels/wheel_left").gameObject;
		this.wheelLeftHolder.localPosition = new Vector3(0f, 0f, 0f);
		this.wheelLeftHolder.SetParent(this.wLeft.transform);
		this.wheelLeftHolder.localPosition = new Vector3(0f, 0f, 0f);
		this.wheelLeftHolder.SetParent(this.carHolder);
		this.wLeft.transform.SetParent(this.wheelLeftHolder);
		this.wLeft.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.wLeft.layer = this.showLayer;
		// The rear wheel goes through the same steps again.
		this.wRear = this.carP.transform.FindChild("wheels/wheel_back").gameObject;
		this.wheelRearHolder.localPosition = new Vector3(0f, 0f, 0f);
		this.wheelRearHolder.SetParent(this.wRear.transform);
		this.wheelRearHolder.localPosition = new Vector3(0f, 0f, 0f);
		this.wheelRearHolder.SetParent(this.carHolder);
		this.wRear.transform.SetParent(this.wheelRearHolder);
		this.wRear.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.wRear.layer = this.showLayer;
		// This runs after the re-parenting, so whatever now sits under this object gets showLayer.
		this.LayerChanger(this.showLayer);
		base.StartCoroutine("WheelRot");
	}

	private IEnumerator WheelRot()
	{
		for (;;)
		{
			// The wheels turn at 700 degrees per second; at 60 frames per second that is about
			// 11.7 degrees a frame. rotAdd is never wrapped, so it keeps growing.
			this.rotAdd += Time.deltaTime * 700f;
			this.wheelLeftHolder.transform.localEulerAngles = new Vector3(this.rotAdd, 0f, 0f);
			this.wheelRightHolder.transform.localEulerAngles = new Vector3(this.rotAdd, 0f, 0f);
			this.wheelRearHolder.transform.localEulerAngles = new Vector3(this.rotAdd, 0f, 0f);
			yield return null;
		}
	}

	private void LayerChanger(int showLayerInt)
	{
		// GetComponentInChildren<Transform> returns this object's own Transform, and foreach over
		// a Transform yields its direct children. Each nested loop therefore reaches one
		// generation deeper, down to six, and the root keeps its own layer.
		foreach (Transform depth1 in base.gameObject.GetComponentInChildren<Transform>(true))
		{
			depth1.gameObject.layer = showLayerInt;
			foreach (Transform depth2 in depth1.GetComponentInChildren<Transform>(true))
			{
				depth2.gameObject.layer = showLayerInt;
				foreach (Transform depth3 in depth2.GetComponentInChildren<Transform>(true))
				{
					depth3.gameObject.layer = showLayerInt;
					foreach (Transform depth4 in depth3.GetComponentInChildren<Transform>(true))
					{
						depth4.gameObject.layer = showLayerInt;
						foreach (Transform depth5 in depth4.GetComponentInChildren<Transform>(true))
						{
							depth5.gameObject.layer = showLayerInt;
							foreach (Transform depth6 in depth5.GetComponentInChildren<Transform>(true))
							{
								depth6.gameObject.layer = showLayerInt;
							}
						}
					}
				}
			}
		}
	}

	public GameObject carPrefab;

	public GameObject CarPreviewModel;

	private GameObject carP;

	private GameObject wRight;

	private GameObject wLeft;

	private GameObject wRear;

	private GameObject carShadow;

	private GameObject roadFlares;

	private GameObject performanceInfo;

	private float rotAdd;

	public Transform carHolder;

	public Transform carBody;

	public Transform wheelRearHolder;

	public Transform wheelLeftHolder;

	public Transform wheelRightHolder;

	public GameObject textMesh;

	private Collider collid;

	private int showLayer = 13;
}
