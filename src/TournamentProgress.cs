/*
 * Shows progress through a tournament's stages with icons, a highlighted loop, and a per-stage
 * animation and sound. Hide and Show switch icons and glows and set the flag that stops
 * SetProgress from lighting every icon. SetProgress picks the clip for the stage reached, and Anim
 * plays it, adding the closing animation after the final boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentProgress : MonoBehaviour
{
    private bool animationBlock;
    public Animation animationObject;
    public GameObject[] icons;
    public GameObject[] glows;

    public AudioSource tournamentSource;
    public AudioClip stageFinishClip;
    public AudioClip tournamentFinishClip;

    public Image[] loops;
    public Sprite blueLoop;
    public Sprite greenLoop;

    public void Hide()
    {
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].SetActive(false);
        }

        animationBlock = true;
        foreach (var glow in glows)
        {
            glow.SetActive(false);
        }
    }

    public void Show()
    {
        int stage = StagesDataController.LoadCurrentStageNumber();

        // Icons are only switched on here, so this relies on Hide having run first. Stage 13 gives
        // 13%5 = 3 and lights icons 0 and 1; a multiple of five lights the first four.
        if (stage % 5 == 0)
        {
            icons[0].SetActive(true);
            icons[1].SetActive(true);
            icons[2].SetActive(true);
            icons[3].SetActive(true);
        }
        else
        {
            for (int i = 0; i < icons.Length; i++)
            {
                if ((stage%5) > (i + 1))
                {
                    icons[i].SetActive(true);
                }
            }
        }

        animationBlock = false;
        
        foreach (var glow in glows)
        {
            glow.SetActive(true);
        }
    }

    public void SetProgress(int progress)
    {
        // In Farming mode only the icons and glows are redrawn, with no loop, sound or animation
        // change.
        if (GameManager.gameModeEnum == GameModeEnum.Farming)
        {
            Hide();
            Show();
            return;
        }

        if (!animationBlock)
        {
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].SetActive(true);
            }
        }
        for (int i = 0; i < loops.Length; i++)
        {
            // Only the loop at progress%5 turns green; progress 2 highlights loops[2].
            if (progress%5 == i)
            {
                loops[i].sprite = greenLoop;
            }
            else
            {
                loops[i].sprite = blueLoop;
            }
        }

        string clipName;
        bool changeLvl = false;
        AudioClip tournamentClip = stageFinishClip;
        if (progress != 0)
        {
            clipName = string.Format("Stage_{0}", progress);
            // The first-animation flag is cleared before Anim runs, so Anim can skip only in the
            // final-boss case.
            GameController.Instance.turnamentFirstAnim = false;
        }
        else
        {
            clipName = "Stage_Final_Boss";
            tournamentClip = tournamentFinishClip;
            changeLvl = true;
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].SetActive(false);
            }
        }
        // The named clip must exist on the Animation component, or the lookup returns null.
        animationObject.clip = animationObject[clipName].clip;
        StartCoroutine(Anim(changeLvl, tournamentClip));
    }

    IEnumerator Anim(bool end, AudioClip clip)
    {
        if (!GameController.Instance.turnamentFirstAnim)
        {
            tournamentSource.clip = clip;
            tournamentSource.Play();

            animationObject.Play();
            yield return new WaitForSeconds(animationObject.clip.length);
        }
        else
        {
            GameController.Instance.turnamentFirstAnim = false;
        }
        // The closing animation plays even when the boss animation was skipped.
        if (end)
        {
            animationObject.clip = animationObject["End_all_stages"].clip;
            animationObject.Play();
        }
    }
}
