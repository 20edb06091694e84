/*
 * Shows the current league and tournament in the menu. SetLeague sets the localized league name
 * and picks the tier icon, using the same five-per-tier bounds as the league titles.
 * TournamentAnimation plays the text animation and updates the tournament label and counter after
 * a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuCompetitionController : MonoBehaviour
{

    public LocalizedLabel leagueName;
    public LocalizedLabel tournamentName;
    public Text tournamentValue;
    public Animation textAnimation;
    public Image competitionIcon;
    public Sprite bronzeSprite;
    public Sprite silverSprite;
    public Sprite goldSprite;
    public Sprite diamondSprite;

    public void SetLeague(int number)
    {
        string TagId = string.Format("main_league{0}_title", number);
        leagueName.localizationId = TagId;
        leagueName.Refresh();
        SetLeagueIcon(number);
    }

    public void TournamentAnimation(int tournament)
    {
        // Started by name, which also lets it be stopped by name.
        StartCoroutine("TournamentValueAnim", tournament);
    }

    IEnumerator TournamentValueAnim(int tournament)
    {
        // localizationParams must already hold at least one element.
        tournamentName.localizationId = "main_tournament_title";
        tournamentName.localizationParams[0] = string.Format(string.Empty, tournament + 1);
        textAnimation.Play();

        

        // The label and counter change 0.25 s after the animation starts.
        yield return new WaitForSeconds(0.25f);
        tournamentName.Refresh();
        
        // The tournament number is zero-based, so 4 shows "5/10".
        tournamentValue.text = string.Format("{0}/10", tournament + 1);

        
    }

    void SetLeagueIcon(int index)
    {
        if (index < 5)
        {
            competitionIcon.sprite = bronzeSprite;
        } else if (index >= 5 && index < 10)
        {
            competitionIcon.sprite = silverSprite;
        }
        else if (index >= 10 && index < 15)
        {
            competitionIcon.sprite = goldSprite;
        }
        else
        {
            competitionIcon.sprite = diamondSprite;
        }
    }

}
