/*
 * Places the gear divider and gear number markers on the nitro dial by rotating them to angles
 * interpolated between startPoint and endPoint. NitroPanel calls SetDeviers once from Init with
 * its gear list. It then plays and hides the markers through GearNumberAnimData and
 * DividerAnimData, whose Show and Hide pass on to every HideAnim they hold.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NitroDevidersSeter : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    public Transform nitroPoint;

    Transform nitroNumber;
    public RectTransform postSetupHolder;
    public RectTransform[] basicElements;

    public GearNumberAnimData[] gearNumbers;
    public DividerAnimData[] gearDividers;

    public GearNumberAnimData GetNitroNumber()
    {
        // The last gear number entry is used as the nitro marker, which NitroPanel animates for
        // gear 6.
        return gearNumbers[gearNumbers.Length - 1];
    }

    public void SetDeviers(List<CarGear> gears)
    {
        // The loop skips the first and last gear, so with seven gears only indices 1 to 5 are
        // placed. LerpAngle takes the shorter way round: a start of 120, an end of 240 and a
        // percentRequire of 50 give 180.
        for (int i = 1; i < gears.Count - 1; i++)
        {
            var pointer = Mathf.LerpAngle(startPoint.rotation.eulerAngles.z, endPoint.rotation.eulerAngles.z, gears[i].percentRequire / 100);
            gearDividers[i].tr.rotation = Quaternion.Euler(new Vector3(0, 0, pointer));
            SetNumber(i, gears[i - 1].percentRequire, gears[i].percentRequire, pointer);
        }
        nitroNumber = gearNumbers[gearNumbers.Length - 1].tr;
        SetNitroNumber();
    }

    void SetNumber(int index, float downValue, float upValue, float pointer)
    {
        // The gap in percentRequire is used directly as degrees. A pointer of 150, a down value of
        // 20 and an up value of 40 give def 20 and 150 + 15 = 165, which is three quarters of the
        // gap past the divider.
        var def = upValue - downValue;
        var rot = pointer + def - (def * 0.25f);
        gearNumbers[index].tr.rotation = Quaternion.Euler(new Vector3(0, 0, rot));
    }

    void SetNitroNumber()
    {
    }

    void SetZeroRotationInChildren(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            child.rotation = Quaternion.Euler(Vector3.zero);
        }
    }
}

[Serializable]
public struct GearNumberAnimData
{
    public Transform tr;
    public Animation animation;
    public HideAnim[] hideAim;

    public void Show()
    {
        for (int i = 0, max = hideAim.Length; i < max; i++)
        {
            hideAim[i].Show();
        }
    }

    public void Hide()
    {
        for (int i = 0, max = hideAim.Length; i < max; i++)
        {
            hideAim[i].Hide();
        }
    }
}
[Serializable]
public struct DividerAnimData
{
    public Transform tr;
    public Animation animation;
    public HideAnim[] hideAim;

    public void Show()
    {
        for (int i = 0, max = hideAim.Length; i < max; i++)
        {
            hideAim[i].Show();
        }
    }

    public void Hide()
    {
        for (int i = 0, max = hideAim.Length; i < max; i++)
        {
            hideAim[i].Hide();
        }
    }
}
