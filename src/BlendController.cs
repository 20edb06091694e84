/*
 * Drives a full-screen overlay image used for fades. StageBlend fades in white, holds for one
 * second, then fades out. ChangeCameraFrameCoroutine fades to black, switches the camera frame and
 * the light rotation while the screen is covered, then fades back. Both coroutines step alpha by
 * TimeSmoother's smoothed delta times 8, so each fade takes roughly an eighth of a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MIVEFEN;

public class BlendController : MonoBehaviour
{
    public Image blend;
    public CameraManager cameraManager;
    public LightController lightController;
    public Animation bossAnim;
    IEnumerator HideAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        HideBlend();
    }

    /// <summary>
    /// Changes only alpha and keeps the image's current RGB.
    /// </summary>
    void ChangeBlendAlfa(float value)
    {
        Color tempColor = blend.color;
        tempColor.a = value;
        blend.color = tempColor;
    }

    public void ShowBlend()
    {
        // Starting the coroutine by its name lets it be stopped later with
        // StopCoroutine("StageBlend").
        StartCoroutine("StageBlend");
    }

    public void HideBlend()
    {
        blend.gameObject.SetActive(false);
        ChangeBlendAlfa(0f);
    }

    public void ChangeCameraFrame(string frameName)
    {
        StartCoroutine(ChangeCameraFrameCoroutine(frameName));
    }

    public void PlayBossAnim()
    {
        bossAnim.Play();
    }

    IEnumerator StageBlend()
    {
        float time = 0f;
        float fadeSpeed = 8f;
        blend.color = Color.white;
        blend.gameObject.SetActive(true);
        while (time <= 1f)
        {
            ChangeBlendAlfa(time);
            time += TimeSmoother.instance.SmoothDeltaTime() * fadeSpeed;
            yield return null;
        }
        ChangeBlendAlfa(1f);
        yield return new WaitForSeconds(1f);

        // The fade-in loop leaves time just above 1, so the fade-out counts down from that value.
        while (time >= 0f)
        {
            ChangeBlendAlfa(time);
            time -= TimeSmoother.instance.SmoothDeltaTime() * fadeSpeed;
            yield return null;
        }
        ChangeBlendAlfa(0f);
        blend.gameObject.SetActive(false);
    }

    IEnumerator ChangeCameraFrameCoroutine(string frame)
    {
        float time = 0f;
        float fadeSpeed = 8f;
        blend.color = Color.black;
        blend.gameObject.SetActive(true);
        while (time <= 1f)
        {
            ChangeBlendAlfa(time);
            time += TimeSmoother.instance.SmoothDeltaTime() * fadeSpeed;
            yield return null;
        }
        ChangeBlendAlfa(1f);
        // The frame and light change while the screen is fully black, so the cut is hidden.
        cameraManager.SetActiveFrame(frame);
        lightController.setLightRotation();
        yield return new WaitForSeconds(.3f);
        while (time >= 0f)
        {
            ChangeBlendAlfa(time);
            time -= TimeSmoother.instance.SmoothDeltaTime() * fadeSpeed;
            yield return null;
        }
        blend.color = Color.white;
        blend.gameObject.SetActive(false);
    }
}
