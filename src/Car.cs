/*
 * Handles a car's visuals. Each frame it spins the wheel transforms from the game's car speed, and
 * it spawns nitro effect prefabs under anchor objects, toggles and colors them, and recolors the
 * body materials. Nitro comes in two types, each taking its color from the player car. Critical
 * nitro requests are ignored while the first skill is active. Turning off skill nitro switches to
 * critical nitro instead while critical charges remain.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public Transform wheelFR;
    public Transform wheelFL;
    public Transform wheelB;
    public Transform body;
    public Transform renderBody;
    public GameObject[] nitroPipe;
    public GameObject nitroGroundFlare;
    public GameObject nitroVerticalFlare;
    public GameObject nitroFXAroundCar;
    public bool rotateWeels = true;

    void Update()
    {
        if (rotateWeels)
            WeelSpin();
    }

    void WeelSpin()
    {
        float wheelRadius = 1f;
        // 360·Deg2Rad equals 2π, so each frame turns the wheels by 4π²·r·(−speed)·fixedDeltaTime
        // degrees. At speed 1 and a fixedDeltaTime of 0.02 that is about −0.79 degrees per frame.
        float angularVelocity = 2f * Mathf.PI * wheelRadius * -GameController.Instance.carsSpeed * Time.fixedDeltaTime * 360 * Mathf.Deg2Rad;

        wheelFL.Rotate(Vector3.right, angularVelocity);
        wheelFR.Rotate(Vector3.right, angularVelocity);
        wheelB.Rotate(Vector3.right, angularVelocity);
    }

    public void InstantiateNitroElements()
    {
        GameObject particle;
        for (int i = 0; i < nitroPipe.Length; i++)
        {
            // One pipe effect is created per anchor, parented to it and moved to zero local
            // position so it sits on the anchor.
            particle = (GameObject)GameObject.Instantiate(CarHolder.instance.nitroPipePrefab, nitroPipe[i].transform);
            particle.transform.localPosition = Vector3.zero;
        }
        particle = (GameObject)GameObject.Instantiate(CarHolder.instance.nitroGroundFlarePrefab, nitroGroundFlare.transform);
        particle.transform.localPosition = Vector3.zero;

        particle = (GameObject)GameObject.Instantiate(CarHolder.instance.nitroVerticalFlarePrefab, nitroVerticalFlare.transform);
        particle.transform.localPosition = Vector3.zero;

        particle = (GameObject)GameObject.Instantiate(CarHolder.instance.nitroFXAroundCarPrefab, nitroFXAroundCar.transform);
        particle.transform.localPosition = Vector3.zero;

        // Effects start hidden, unless the first skill is active, in which case this call returns
        // early.
        SetNitroActive(false, NitroType.criticalNitro);
    }

    public void SetNitroActive(bool value, NitroType type = NitroType.criticalNitro)
    {
        // While the first skill runs, critical requests return early, so skill nitro is neither
        // switched off nor recolored.
        if (GameController.Instance.skills[0].isActive && type == NitroType.criticalNitro)
            return;

        // Turning off skill nitro while critical charges remain keeps nitro on in the critical
        // color.
        if (!value && type == NitroType.skillNitro && NitroPanel.instance.nitroCritAmount > 0)
        {
            value = true;
            type = NitroType.criticalNitro;
        }


        for (int i = 0; i < nitroPipe.Length; i++)
        {
            nitroPipe[i].SetActive(value);
        }
        SetNitroColor(type);
        nitroGroundFlare.SetActive(value);
        nitroVerticalFlare.SetActive(value);
        nitroFXAroundCar.SetActive(value);
    }

    public void SetNitroColor(NitroType type)
    {
        for (int i = 0; i < nitroPipe.Length; i++)
        {
            if (type == NitroType.criticalNitro)
            {
                // Every pipe anchor must have a NitroPipeScript among its children.
                nitroPipe[i].GetComponentInChildren<NitroPipeScript>().SetNitroColor(GameController.Instance.playerCar.criticalNitroColor);
            }
            else
            {
                nitroPipe[i].GetComponentInChildren<NitroPipeScript>().SetNitroColor(GameController.Instance.playerCar.skillNitroColor);
            }
        }
    }

    public void SetRandomColor()
    {
        Color color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        SetColor(color);
    }

    /// <summary>
    /// Sets "_Color" on the first material of every direct child of renderBody, so each child needs
    /// a Renderer. Reading Renderer.materials gives per-renderer material instances.
    /// </summary>
    public void SetColor(Color color)
    {
        for (int i = 0; i < renderBody.childCount; i++)
        {
            Transform child = renderBody.GetChild(i);
            Renderer r = child.GetComponent<Renderer>();
            r.materials[0].SetColor("_Color", color);
        }
    }

    public void SetDecal()
    {
    }
}
