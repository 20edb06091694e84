using UnityEngine;
using UnityEngine.UI;

public class LeagueTitleController : MonoBehaviour
{

    enum LeagueType
    {
        Bronze,
        Silver,
        Gold,
        Diamond
    }

    public Image leagueIcon;
    public Image leagueName;

    public Sprite bronzeLeagueText;
    public Sprite silverLeagueText;
    public Sprite goldLeagueText;
    public Sprite diamondLeagueText;

    public Sprite bronzeLeagueIcon;
    public Sprite silverLeagueIcon;
    public Sprite goldLeagueIcon;
    public Sprite diamondLeagueIcon;

    public Sprite bronzeI;
    public Sprite silverI;
    public Sprite goldI;
    public Sprite diamondI;

    public Sprite bronzeV;
    public Sprite silverV;
    public Sprite goldV;
    public Sprite diamondV;

    public Image[] numberI;
    public Image numberV;


    public void Init(int index)
    {
        SetTitle(GetLeagueType(index));
        SetNumber(index);
    }

    void SetTitle(LeagueType type)
    {
        switch (type)
        {
            case LeagueType.Bronze:
                leagueIcon.sprite = bronzeLeagueIcon;
                leagueName.sprite = bronzeLeagueText;
                // The numeral images take the tier's sprites, so each tier's numerals match its
                // art.
                SetNumbersSprites(bronzeI, bronzeV);
                break;
            case LeagueType.Silver:
                leagueIcon.sprite = silverLeagueIcon;
                leagueName.sprite = silverLeagueText;
                SetNumbersSprites(silverI, silverV);
                break;
            case LeagueType.Gold:
                leagueIcon.sprite = goldLeagueIcon;
                leagueName.sprite = goldLeagueText;
                SetNumbersSprites(goldI, goldV);
                break;
            case LeagueType.Diamond:
                leagueIcon.sprite = diamondLeagueIcon;
                leagueName.sprite = diamondLeagueText;
                SetNumbersSprites(diamondI, diamondV);
                break;
        }
    }

    void SetNumbersSprites(Sprite spriteI, Sprite spriteV)
    {
        for (int i = 0; i < numberI.Length; i++)
            numberI[i].sprite = spriteI;
        numberV.sprite = spriteV;
    }

    void SetNumber(int index)
    {
        // Hides every numeral part first, so only the chosen parts end up visible.
        for (int i = 0; i < numberI.Length; i++)
            numberI[i].gameObject.SetActive(false);
        numberV.gameObject.SetActive(false);


        // index % 5 + 1 gives a value from 1 to 5 within the tier. For example, index 7 gives 3,
        // which shows III. A value of 1 shows V, 2 shows IV, 4 shows II and 5 shows I. numberI
        // needs at least three entries.
        int number = index % 5 + 1;

        if(number==5)
        {
            numberI[0].gameObject.SetActive(true);
        }else if(number == 4)
        {
            numberI[0].gameObject.SetActive(true);
            numberI[1].gameObject.SetActive(true);
        }
        else if (number == 3)
        {
            numberI[0].gameObject.SetActive(true);
            numberI[1].gameObject.SetActive(true);
            numberI[2].gameObject.SetActive(true);
        }
        else if(number == 2)
        {
            numberI[0].gameObject.SetActive(true);
            numberV.gameObject.SetActive(true);
        }
        else if(number == 1)
        {
            numberV.gameObject.SetActive(true);
        }


    }

    LeagueType GetLeagueType(int index)
    {
        // Negative indexes also fall into bronze.
        if (index < 5)
            return LeagueType.Bronze;
        else if (index >= 5 && index < 10)
            return LeagueType.Silver;
        else if (index >= 10 && index < 15)
            return LeagueType.Gold;
        else
            return LeagueType.Diamond;
    }
}
