/*
 * Colors a league's tournament icons by progress. Tournaments before the given index show as
 * passed, the one at the index shows as active with an animation, and later ones show as inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueListController : MonoBehaviour
{

    public Sprite deactiveTurnamentIcon;
    public Sprite activeTurnamentIcon;
    public Sprite passTurnamentIcon;

    /// <summary>
    /// Filled in the inspector, with one entry per tournament in order.
    /// </summary>
    public TurnamentProgressData[] tournamentsList;

    // Metoda odpowiada za wypelnienie listy danymi
    public void RefreshList(int tournamentNumber)
    {
        for (int i = 0; i < tournamentsList.Length; i++)
        {
            // An index of 11 marks every entry as passed, and -1 marks none, matching the values
            // LeagueController produces.
            if (i < tournamentNumber)
            {

                tournamentsList[i].image.sprite = passTurnamentIcon;
                tournamentsList[i].animHolder.SetActive(false);
            }
            else if (i == tournamentNumber)
            {
                tournamentsList[i].image.sprite = activeTurnamentIcon;
                // The animation starts only if it is not already playing, so repeated refreshes
                // don't restart it.
                if (!tournamentsList[i].animation.isPlaying)
                {
                    tournamentsList[i].animHolder.SetActive(true);
                    tournamentsList[i].animation.Play("TournamentIcon_anim");
                }
                    
            }
            else
            {

                // Inactive entries keep whatever animHolder state they already had.
                tournamentsList[i].image.sprite = deactiveTurnamentIcon;
            }

            

        }

    }

    /// <summary>
    /// Marks one tournament as passed without touching its animation.
    /// </summary>
    public void setGreen(int i)
    {
        tournamentsList[i].image.sprite = passTurnamentIcon;
    }

    [System.Serializable]
    public struct TurnamentProgressData
    {
        public Image image;
        public Animation animation;
        public GameObject animHolder;
    }



}
