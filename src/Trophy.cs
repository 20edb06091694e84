/*
 * A single trophy object that reappears after random delays once the card tutorial is finished. It
 * is placed ahead of the player in a random lane. `Awake` publishes it through `instance` and
 * keeps it across scene loads. `ShowTrophy` loops for the object's lifetime, and `OnDestroy` stops
 * it. The tutorials use `GetDistance` and `PokeLine` to tell when the car reaches the trophy or
 * shares its lane. `Hide` grants the reward once per appearance, and `Show` clears that state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trophy : MoveObjectController
{
    private bool hide;
    public static Trophy instance;
    public float pathOffset;
    public Transform avatar;
    public float speed;
    public float length;
    public float minmumOffsetFromPlayer;
    public float minimumOffset;
    public float spawnDistance;
    public bool canShow;
    public bool activated;
    public TrophyAnims trophyFX;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        this.activated = false;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    void Start()
    {
        SetMasks();
        // Read again before every spawn, so the trophy starts appearing as soon as the preference
        // becomes true.
        canShow = PlayerPrefsController.GetBool("CardTutorialFinish", false);
        StartCoroutine("ShowTrophy");
    }

    public bool PokeLine(float offset)
    {
        // Same lane means the offsets differ by less than 1.
        float dist = Mathf.Abs(offset - pathOffset);
        if (dist < 1)
            return true;
        return false;
    }

    public bool PokeEndPoint(Vector3 pos)
    {
        float dist = (trophyFX.box.transform.position - pos).magnitude;
        // A hit counts only within 10 units of the box and while the trophy is not hidden. It also
        // starts the burst effect.
        if (dist <= 10 && !hide)
        {
            trophyFX.particleBoom.SetActive(true);
            return true;
        }
        return false;
    }

    IEnumerator ShowTrophy()
    {


        while (true)
        {
            Vector2 randomTime = TrophyController.Instance.GetMinMaxTime();
            // Waits a random time between the controller's min and max values before each spawn
            // check.
            float time = UnityEngine.Random.Range(randomTime.x, randomTime.y);
            yield return new WaitForSeconds(time);

            canShow = PlayerPrefsController.GetBool("CardTutorialFinish", false);

            if (canShow)
                Show();
        }
    }


    public void Hide()
    {
        if (!hide)
        {
            Vector3 pos = transform.position;
            transform.position = pos;

            GUIController.instance.HideUpSwipeInfo();

            // While a tutorial runs, `hide` stays false, so the avatar stays visible, no reward is
            // given and the trophy count is unchanged.
            if (TutorialController.currentTutorial != TutorialType.None)
            {
                return;
            }

            // The ad popup is offered only if a rewarded video is cached and the device is online.
            // Otherwise the normal reward is given at once.
            if (AdManager.Instance.IsRewardedVideoCached() && ConnectivityManager.Instance.IsInternetConnected())
            {
                GUIController.instance.ShowAdPopup();
            }
            else
            {
                AdRewardController.Instance.NormalReward();
            }

            avatar.gameObject.SetActive(false);
            trophyFX.StopAnimation();

            // Setting `hide` makes later calls do nothing until `Show` resets it, so one
            // appearance is counted only once.
            hide = true;
            PlayerDataController.TrophyCount++;
        }
    }


    /// <summary>
    /// Treats the trophy as a segment running `length` along z from its position. Inside a sphere
    /// of radius length/2 around the midpoint it returns 0, otherwise the nearer endpoint's
    /// distance. For example, with length 10 and the car 20 units straight ahead, the midpoint is
    /// 15 away, the start 20 and the end 10, so it returns 10.
    /// </summary>
    public float GetDistance(Vector3 pos)
    {
        Vector3 pos1 = transform.position;
        Vector3 pos2 = pos1;
        pos2.z = pos2.z + length * 0.5f;
        Vector3 pos3 = pos1;
        pos3.z = pos3.z + length;

        float dist = Vector3.Distance(pos2, pos);

        if (dist <= length * 0.5f)
        {
            return 0;
        }
        else
        {
            float dist1 = Vector3.Distance(pos1, pos);
            float dist3 = Vector3.Distance(pos3, pos);
            if (dist3 > dist1)
                return dist1;
            else
                return dist3;
        }
    }

    public void Show()
    {
        CarSpawner.instance.ResetPos();
        CarSpawner.instance.MoveSpawner(spawnDistance);
        hide = false;
        this.transform.position = CarSpawner.instance.transform.position;
        this.transform.rotation = CarSpawner.instance.transform.rotation;

        // The random lane stays at least `minimumOffset` inside both track edges.
        pathOffset = UnityEngine.Random.Range(minimumOffset, TrackController.instance.GetMaxOffset() - minimumOffset);
        float dist = pathOffset - PlayerCarController.instance.pathOffset;

        if (Mathf.Abs(dist) < minmumOffsetFromPlayer)
        {
            dist = dist / dist;
            dist = dist * minmumOffsetFromPlayer;
        }

        // Moves the visible avatar sideways to the chosen lane, while the root takes the spawner's
        // position and rotation.
        avatar.localPosition = new Vector3(pathOffset, avatar.localPosition.y, avatar.localPosition.z);
        avatar.gameObject.SetActive(true);
        trophyFX.StartArrowAnim();
    }

}
