/*
 * Drives one skill button through two timed phases: Work, with the skill active for duration, then
 * Cooldown, plus a separate ad-granted timer. Run computes duration and cooldown through SetSkill
 * and starts Work. Work finishes in EndWork, which starts Cooldown, and the end of Cooldown makes
 * the button usable again. The end time is stored in player prefs under skill_Cooldown_<skillID>
 * as server time plus remaining seconds, with a flag for whether it was saved during Work, so Init
 * and resuming from pause can continue a cooldown. Coroutines are started and stopped by name, so
 * those strings must match the method names.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SkillBase : MonoBehaviour
{
    public bool isActive;
    public bool canRun;
    public float duration;
    public float cooldown;
    public float adDuration;
    public int skillID;

    public Text timeText;
    public Image image;
    public Image icon;

    public Animation animations;

    public AudioFade soundController;
    public AudioSource skillEndSound;

    private Color workColor;
    private Color fadeColor;

    public Color WorkColor
    {
        set { workColor = value; }
    }

    public Color FadeColor
    {
        set { fadeColor = value; }
    }

    /// <summary>
    /// A missing or past end time gives zero or negative time, so Cooldown goes straight to
    /// EndCooldown and the button is usable; the work flag is loaded but not checked here.
    /// </summary>
    public void Init()
    {
        canRun = true;
        isActive = false;
        float time;
        bool work;
        LoadTime(out time, out work);
        cooldown = time;
        StartCoroutine("Cooldown");
    }

    public void AscendReset()
    {
        PlayerPrefsController.DeleteKey("skill_Cooldown_" + skillID);
        MIVEFEN.PlayFabPhotonPlugin.PlayerPrefsManager.Send(null);
    }

    /// <summary>
    /// Hook for subclasses, started by name in InitWork and stopped by name in Run and
    /// CooldownAfterPause; the base version only yields once.
    /// </summary>
    protected virtual IEnumerator ActionCoroutine()
    {
        yield return null;
    }

    private void InitWork()
    {
        StartCoroutine("ActionCoroutine");

        image.color = workColor;
        image.fillClockwise = false;
        icon.color = fadeColor;
        timeText.color = Color.green;

        // Only skill 0 turns skillNitro on, but EndWork turns it off whatever the skill ID.
        if (skillID == 0)
        {
            PlayerCarController.instance.car.SetNitroActive(true, NitroType.skillNitro);
        }
    }

    private void EndWork()
    {
        isActive = false;
        skillEndSound.Play();
        PlayerCarController.instance.car.SetNitroActive(false, NitroType.skillNitro);
        
        // Reports the ended state, with isActive false and canRun still false from Run, before the
        // cooldown starts.
        SkillsManager.ActiveSkill(skillID, isActive, canRun);
        StartCoroutine("Cooldown");
    }

    private void SaveTime(float time, bool work)
    {
        // Stored as "<end time>|<True or False>", for example server time T with time 90 saves T
        // plus 90 s; LoadTime reads it back with DateTime.TryParse.
        string skillProperty = string.Format("{0}|{1}",
            PlayfabManager.Instance.ServerTime.AddSeconds(time).ToString(), work.ToString());

        PlayerPrefsController.SetString("skill_Cooldown_" + skillID, skillProperty);
    }

    private void LoadTime(out float time, out bool work)
    {
        time = 0;
        work = false;
        string skillProperty = PlayerPrefsController.GetString("skill_Cooldown_" + skillID, string.Empty);

        // An empty value splits into one element, so workData is empty and bool.TryParse fails;
        // both parses must succeed, and a failed bool.TryParse resets work to false, leaving time
        // 0.
        string[] skillTimeData = skillProperty.Split('|');
        string timeData = skillTimeData[0];
        string workData = skillTimeData.Length > 1 ? skillTimeData[1] : string.Empty;
        
        System.DateTime t;

        if (System.DateTime.TryParse(timeData, out t) && bool.TryParse(workData, out work))
        {
            // Seconds left until the saved end; this is negative if the end has passed, and
            // Cooldown treats that as finished.
            var timer = t - PlayfabManager.Instance.ServerTime;
            time = (float)timer.TotalSeconds;
        }
    }

    /// <summary>
    /// On resume, restarts Cooldown with the remaining seconds unless the save was made during
    /// Work, in which case the running coroutines are left alone.
    /// </summary>
    private void CooldownAfterPause()
    {
        float time;
        bool work;
        LoadTime(out time, out work);
        if (!work)
        {
            cooldown = time;
            StopCoroutine("Cooldown");
            StopCoroutine("Work");
            StopCoroutine("ActionCoroutine");
            StartCoroutine("Cooldown");
        }
    }

    private IEnumerator Work()
    {
        InitWork();

        float maxDuration = duration;
        // Saves now plus the current cooldown flagged as work, so a resume during Work does not
        // restart Cooldown.
        SaveTime(cooldown, true);
        while (duration > 0)
        {
            // While the game is stopped, the loop waits without counting down, so the work time is
            // paused, not used up.
            if (GameController.Instance.GameStop)
            {
                yield return null;
                continue;
            }
            TimeDisplay(duration);
            image.fillAmount = duration / maxDuration;
            if (!animations.isPlaying)
            {
                animations.Play("Continue_skill_green");
            }
            yield return null;
            // The countdown comes after the yield, so the first frame shows the full duration and
            // a fill of 1.
            duration -= Time.deltaTime;
        }

        EndWork();
    }

    private void InitCooldown()
    {
        if (soundController != null)
        {
            soundController.EndPlay();
        }

        if(!image.gameObject.activeSelf)
            image.gameObject.SetActive(true);

        icon.color = fadeColor;
        image.color = Color.white;
        image.fillClockwise = true;
        timeText.color = Color.white;
        // canRun stays false until EndCooldown.
        canRun = false;
    }

    private void EndCooldown()
    {
        animations.Play("End_buttom");
        canRun = true;
        timeText.text = string.Empty;
        image.fillAmount = 1f;
        image.gameObject.SetActive(false);
        icon.color = Color.white;
    }
        
    /// <summary>
    /// Unlike Work, this loop keeps counting while GameStop is set; a cooldown of zero or less
    /// saves and ends on the first call.
    /// </summary>
    private IEnumerator Cooldown()
    {
        InitCooldown();
        
        float maxCooldown = cooldown;
        SaveTime(cooldown, false);
        while (cooldown > 0)
        {
            TimeDisplay(cooldown);
            image.fillAmount = cooldown / maxCooldown;
            if (!animations.isPlaying)
            {
                animations.Play("Cooldown_skill");
            }
            yield return null;
            cooldown -= Time.deltaTime;
        }

        EndCooldown();
    }

    private void TimeDisplay(float time)
    {
        // Only whole seconds are shown: 125.7 becomes 125, displayed as 2:05, because the cast
        // applies to time before the division.
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;
        timeText.text = string.Format("{0}:{1}", minutes, seconds.ToString("d2"));
    }

    private void SetSkill()
    {
        // Ascend bonus indices alternate per skill: skill 0 uses 1 for cooldown and 2 for
        // duration, skill 1 uses 3 and 4.
        int durationIndex = 2 + 2 * skillID;
        int cooldownIndex = 1 + 2 * skillID;


        duration = SkillsManager.GetSkillDuration(skillID) + AscendManager.GetAscendBonus(durationIndex);
        // The car bonus multiplies the sum, so (10 + 2) × 1.5 gives 18 s.
        duration *= CarManager.Instance.GetBonus(CarBonusType.LongerSkillDuration);

        // Cooldown runs only after Work, so duration is subtracted: with a total of 60 and a
        // duration of 18, Cooldown counts 42 s.
        cooldown = SkillsManager.GetSkillCooldown(skillID) + AscendManager.GetAscendBonus(cooldownIndex) - duration;
    }

    public void ResetDuration()
    {
        duration = 0;
    }

    public void ResetCooldown()
    {
        cooldown = 0;
    }

    public void Run()
    {
        if(!isActive && canRun)
        {
            image.gameObject.SetActive(true);
            animations.Play("Press_buttom");

            PlayerDataController.SkillUsedCount++;

            SetSkill();
            isActive = true;
            canRun = false;
            SkillsManager.ActiveSkill(skillID, isActive, canRun);
            // Stops any earlier timer by name so it cannot keep running alongside the new Work.
            StopCoroutine("Cooldown");
            StopCoroutine("Work");
            StopCoroutine("ActionCoroutine");
            StartCoroutine("Work");
            if (soundController != null)
            {
                soundController.StartPlay();
            }
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if(!pauseStatus)
        {
            CooldownAfterPause();
        }
    }

    public void AdRun()
    {
        
        // The ad timer is stored as "True|<seconds left>" while it runs and "False|<seconds>" when
        // done. A saved True resumes the remaining time; an empty or False entry starts a fresh
        // full duration, computed as in SetSkill.
        string data = PlayerPrefsController.GetString("Skill_adDuration_" + skillID, string.Empty);
        
        if (string.IsNullOrEmpty(data))
        {
            int durationIndex = 2 + 2 * skillID;
            adDuration = SkillsManager.GetSkillDuration(skillID) + AscendManager.GetAscendBonus(durationIndex);
            adDuration *= CarManager.Instance.GetBonus(CarBonusType.LongerSkillDuration);
        }
        else
        {
            var skillData = data.Split('|');
            if (bool.Parse(skillData[0]))
            {
                adDuration = float.Parse(skillData[1]);
            }
            else
            {
                int durationIndex = 2 + 2 * skillID;
                adDuration = SkillsManager.GetSkillDuration(skillID) + AscendManager.GetAscendBonus(durationIndex);
                adDuration *= CarManager.Instance.GetBonus(CarBonusType.LongerSkillDuration);
            }
        }
        StartCoroutine("AdSkillWork");
    }

    IEnumerator AdSkillWork()
    {
        SkillsManager.ActiveAdSkill(skillID, true);
        string adDurationTimeData;
        while (adDuration > 0)
        {
            yield return null;
            adDuration -= Time.deltaTime;
            // Rewritten every frame so that a later AdRun can resume from the last remaining
            // value.
            adDurationTimeData = string.Format("{0}|{1}", true.ToString(), adDuration.ToString());
            PlayerPrefsController.SetString("Skill_adDuration_" + skillID, adDurationTimeData);

        }
        adDurationTimeData = string.Format("{0}|{1}", false.ToString(), adDuration.ToString());
        PlayerPrefsController.SetString("Skill_adDuration_" + skillID, adDurationTimeData);

        SkillsManager.ActiveAdSkill(skillID, false);
    }
}
