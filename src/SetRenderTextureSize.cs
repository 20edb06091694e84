/*
 * On Awake, creates a square RGB565 render texture with a 16-bit depth buffer, sized to this
 * rect's width in screen pixels (rect width times canvas scale factor), and routes the garage
 * camera into this Image's material.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRenderTextureSize : MonoBehaviour {

	public RenderTexture garageRenderTexture;
	RenderTexture newGarageRenderTexture;
	RectTransform thisRectTransform;
	Image thisImage;
	public Canvas garageCanvas;
	float screenWidth;
	public Camera garageCamera;

	void Awake () {
			thisRectTransform = GetComponent<RectTransform>();
			screenWidth = thisRectTransform.rect.width * garageCanvas.scaleFactor;  
			thisImage = GetComponent<Image>();
			newGarageRenderTexture = new RenderTexture((int)screenWidth, (int)screenWidth, 16,RenderTextureFormat.RGB565);
			garageCamera.targetTexture = newGarageRenderTexture;
			thisImage.material.SetTexture("_MainTex", newGarageRenderTexture);
	}
}
