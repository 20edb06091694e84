/*
 * Tracks how many cards of each kind the player owns and the level of each. It uses four rarity
 * pairs of dictionaries, keyed by BasicUpgradeType for normal and rare, AscendType for epic and
 * SkillID for legendary. Init loads the card parameter and tier tables and then reads every count
 * and level from PlayerPrefsController, and RefreshAllCards clears the dictionaries and reads them
 * again. Adding, selling and upgrading change one entry and write it straight back under its key.
 * Thresholds, bonuses and sell prices come from CardParameterContainer and CardTiersContainer, and
 * Refresh passes a flag to whatever is subscribed to RefreshAction.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManager
{
    /// <summary>
    /// Save keys are these labels followed by the numeric id, for example NormalCard3 for the count
    /// and NormalCardLevel3 for the level of normal card 3.
    /// </summary>
    const string normalLabel = "NormalCard";
    const string normalLevelLabel = "NormalCardLevel";
    const string rareLabel = "RareCard";
    const string rareLevelLabel = "RareCardLevel";
    const string epicLabel = "EpicCard";
    const string epicLevelLabel = "EpicCardLevel";
    const string legendaryLabel = "LegendaryCard";
    const string legendaryLevelLabel = "LegendaryCardLevel";

    static CardManager instance;
    /// <summary>
    /// Each rarity keeps a count dictionary and a level dictionary, which the Load methods fill
    /// over the same keys in one pass. A key found in one is therefore found in the other.
    /// </summary>
    Dictionary<BasicUpgradeType, int> normalCards;
    Dictionary<BasicUpgradeType, int> normalCardsLevel;

    Dictionary<BasicUpgradeType, int> rareCards;
    Dictionary<BasicUpgradeType, int> rareCardsLevel;

    Dictionary<AscendType, int> epicCards;
    Dictionary<AscendType, int> epicCardsLevel;

    Dictionary<SkillID, int> legendaryCards;
    Dictionary<SkillID, int> legendaryCardsLevel;

    /// <summary>
    /// Subscribers receive the flag passed to Refresh.
    /// </summary>
    public System.Action<bool> RefreshAction;

    CardManager()
    {
        normalCards = new Dictionary<BasicUpgradeType, int>();
        normalCardsLevel = new Dictionary<BasicUpgradeType, int>();

        rareCards = new Dictionary<BasicUpgradeType, int>();
        rareCardsLevel = new Dictionary<BasicUpgradeType, int>();

        epicCards = new Dictionary<AscendType, int>();
        epicCardsLevel = new Dictionary<AscendType, int>();

        legendaryCards = new Dictionary<SkillID, int>();
        legendaryCardsLevel = new Dictionary<SkillID, int>();
    }

    /// <summary>
    /// Total copies across all rarities, summing every stored count.
    /// </summary>
    public int GetAllCardsCount()
    {
        int cnt = 0;

        foreach (var cd in normalCards)
        {
            cnt += cd.Value;
        }

        foreach (var cd in rareCards)
        {
            cnt += cd.Value;
        }

        foreach (var cd in epicCards)
        {
            cnt += cd.Value;
        }

        foreach (var cd in legendaryCards)
        {
            cnt += cd.Value;
        }

        return cnt;
    }

    /// <summary>
    /// Counts entries with at least one copy, so a kind counts once however many copies are held.
    /// </summary>
    public int GetUniqueCardsCount()
    {
        int cnt = 0;

        foreach (var cd in normalCards)
        {
            if(cd.Value > 0)
            {
               cnt +=1;
            }
        }

        foreach (var cd in rareCards)
        {
            if (cd.Value > 0)
            {
                cnt += 1;
            }
        }

        foreach (var cd in epicCards)
        {
            if (cd.Value > 0)
            {
                cnt += 1;
            }
        }

        foreach (var cd in legendaryCards)
        {
            if (cd.Value > 0)
            {
                cnt += 1;
            }
        }

        return cnt;
    }

    /// <summary>
    /// Created on first access and shared afterwards. The constructor only builds empty
    /// dictionaries, so counts and levels exist only after Init or RefreshAllCards.
    /// </summary>
    public static CardManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CardManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Calling Init again does not duplicate cards, because LoadCards skips keys that are already
    /// present.
    /// </summary>
    public void Init()
    {
        CardParameterContainer.Instance.Load();
        CardTiersContainer.Instance.Load();
        LoadCards();
    }

    /// <summary>
    /// Clearing first makes LoadCards re-add every key, so the dictionaries reflect what is
    /// currently stored in PlayerPrefsController.
    /// </summary>
    public void RefreshAllCards()
    {
        normalCards.Clear();
        normalCardsLevel.Clear();

        rareCards.Clear();
        rareCardsLevel.Clear();

        epicCards.Clear();
        epicCardsLevel.Clear();
        
        legendaryCards.Clear();
        legendaryCardsLevel.Clear();

        LoadCards();
    }

    /// <summary>
    /// Number of normal card kinds loaded, meaning dictionary entries rather than copies owned. The
    /// three methods below work the same way.
    /// </summary>
    public int GetNormalCardsCount()
    {
        return normalCards.Count;
    }

    public int GetRareCardsCount()
    {
        return rareCards.Count;
    }

    public int GetEpicCardsCount()
    {
        return epicCards.Count;
    }

    public int GetLegendaryCardsCount()
    {
        return legendaryCards.Count;
    }

    /// <summary>
    /// Forwards the flag to RefreshAction when something is subscribed and does nothing otherwise.
    /// SellCards and UpgradeCard pass false.
    /// </summary>
    public void Refresh(bool refreshNotifications)
    {
        if(RefreshAction != null)
        {
            RefreshAction(refreshNotifications);
        }
    }

    /// <summary>
    /// Subtracts count and saves the new count together with the unchanged level. An id that is not
    /// a loaded key makes the dictionary indexer throw KeyNotFoundException. The other Sell methods
    /// follow the same pattern for their rarity.
    /// </summary>
    public void SellNormal(int id, int count)
    {
        normalCards[(BasicUpgradeType)id] = normalCards[(BasicUpgradeType)id] - count;
        SaveCard(normalLabel + id, normalCards[(BasicUpgradeType)id]);
        SaveCard(normalLevelLabel + id, normalCardsLevel[(BasicUpgradeType)id]);
    }

    public void SellRare(int id, int count)
    {
        rareCards[(BasicUpgradeType)id] = rareCards[(BasicUpgradeType)id] - count;
        SaveCard(rareLabel + id, rareCards[(BasicUpgradeType)id]);
        SaveCard(rareLevelLabel + id, rareCardsLevel[(BasicUpgradeType)id]);
    }

    public void SellEpic(int id, int count)
    {
        epicCards[(AscendType)id] = epicCards[(AscendType)id] - count;
        SaveCard(epicLabel + id, epicCards[(AscendType)id]);
        SaveCard(epicLevelLabel + id, epicCardsLevel[(AscendType)id]);
    }

    public void SellLegendary(int id, int count)
    {
        legendaryCards[(SkillID)id] = legendaryCards[(SkillID)id] - count;
        SaveCard(legendaryLabel + id, legendaryCards[(SkillID)id]);
        SaveCard(legendaryLevelLabel + id, legendaryCardsLevel[(SkillID)id]);
    }

    /// <summary>
    /// The payout is the tier price for the rarity times count, added to CollectAmount before the
    /// cards are removed. With a price of 50 and a count of 3, the player gains 150. Refresh(false)
    /// then notifies listeners.
    /// </summary>
    public void SellCards(CardType type, int id, int count)
    {
        BigNumber sellPrice = CardTiersContainer.Instance.GetPrice(type);
        sellPrice *= count;
        PlayerAmountController.Instance.CollectAmount += sellPrice;

        switch (type)
        {
            case CardType.Normal:
                SellNormal(id, count);
                break;
            case CardType.Rare:
                SellRare(id, count);
                break;
            case CardType.Epic:
                SellEpic(id, count);
                break;
            case CardType.Legendary:
                SellLegendary(id, count);
                break;
        }
        Refresh(false);
    }

    /// <summary>
    /// The int id is cast to the key enum of the chosen rarity, so epic ids are AscendType values
    /// and legendary ids are SkillID values. Other CardType values do nothing.
    /// </summary>
    public void AddCard(CardType type, int id)
    {
        switch (type)
        {
            case CardType.Normal:
                AddNormalCard((BasicUpgradeType)id);
                break;
            case CardType.Rare:
                AddRareCard((BasicUpgradeType)id);
                break;
            case CardType.Epic:
                AddEpicCard((AscendType)id);
                break;
            case CardType.Legendary:
                AddLegendaryCard((SkillID)id);
                break;
        }
    }

    /// <summary>
    /// Ignored for keys that were never loaded, and each accepted call raises MaxCards by one. A
    /// first copy, when the count is 0, also raises the level through AddNormalLevel and adds one
    /// more to the count, so the count goes from 0 to 2 and the level from 0 to 1. Only the count
    /// is saved here, because AddNormalLevel saves the level.
    /// </summary>
    public void AddNormalCard(BasicUpgradeType type)
    {
        if (normalCards.ContainsKey(type))
        {
            PlayerDataController.MaxCards++;
            if(normalCards[type]==0)
            {
                AddNormalLevel(type);
                normalCards[type]++;
            }
            normalCards[type]++;
            SaveCard(normalLabel + (int)type, normalCards[type]);
        }
    }

    /// <summary>
    /// Same steps as AddNormalCard, applied to rare cards.
    /// </summary>
    public void AddRareCard(BasicUpgradeType type)
    {
        if (rareCards.ContainsKey(type))
        {
            PlayerDataController.MaxCards++;
            if (rareCards[type] == 0)
            {
                AddRareLevel(type);
                rareCards[type]++;
            }
            rareCards[type]++;
            SaveCard(rareLabel + (int)type, rareCards[type]);
        }
    }

    public void AddEpicCard(AscendType type)
    {
         if (epicCards.ContainsKey(type))
         {
            PlayerDataController.MaxCards++;
            if (epicCards[type] == 0)
            {
                AddEpicLevel(type);
                epicCards[type]++;
            }
            epicCards[type]++;
            SaveCard(epicLabel + (int)type, epicCards[type]);
        }
    }

    /// <summary>
    /// Same steps as AddNormalCard, then it asks SkillItemsController and the GUI skill buttons to
    /// refresh. Both instances must exist when this runs.
    /// </summary>
    public void AddLegendaryCard(SkillID type)
    {
       if (legendaryCards.ContainsKey(type))
       {
            PlayerDataController.MaxCards++;
            if (legendaryCards[type] == 0)
            {
                AddLegendaryLevel(type);
                legendaryCards[type]++;
            }
            legendaryCards[type]++;
            SaveCard(legendaryLabel + (int)type, legendaryCards[type]);
            SkillItemsController.instance.RefreshSkills();
            GUIController.instance.skillButtons.RefreshButtons();
       }
    }

    /// <summary>
    /// Raises the level by one and saves it immediately, ignoring unknown keys. Level caps are
    /// checked only in CanUpgradeCard.
    /// </summary>
    public void AddNormalLevel(BasicUpgradeType type)
    {
        if (normalCardsLevel.ContainsKey(type))
        {
            normalCardsLevel[type]++;
            SaveCard(normalLevelLabel + (int)type, normalCardsLevel[type]);
        }
    }

    public void AddRareLevel(BasicUpgradeType type)
    {
        if (rareCardsLevel.ContainsKey(type))
        {
            rareCardsLevel[type]++;
            SaveCard(rareLevelLabel + (int)type, rareCardsLevel[type]);
        }
    }

    public void AddEpicLevel(AscendType type)
    {
        if (epicCardsLevel.ContainsKey(type))
        {
            epicCardsLevel[type]++;
            SaveCard(epicLevelLabel + (int)type, epicCardsLevel[type]);
        }
    }

    public void AddLegendaryLevel(SkillID type)
    {
        if (legendaryCardsLevel.ContainsKey(type))
        {
            legendaryCardsLevel[type]++;
            SaveCard(legendaryLevelLabel + (int)type, legendaryCardsLevel[type]);
        }
    }

    /// <summary>
    /// Every save goes through PlayerPrefsController with the label-plus-id key.
    /// </summary>
    void SaveCard(string key, int value)
    {
        PlayerPrefsController.SetInt(key, value);
    }

    void LoadCards()
    {
        LoadNormalCards();
        LoadRareCards();
        LoadEpicCards();
        LoadLegendaryCards();
    }

    /// <summary>
    /// Keys are the integers 0 to member count - 1 cast to the enum, so they match the members only
    /// when these run contiguously from 0. Missing saves default to count 0 and level 0. Keys
    /// already present are skipped, which keeps Dictionary.Add from throwing on a repeated load.
    /// </summary>
    void LoadNormalCards()
    {
        for (int i = 0; i < System.Enum.GetValues(typeof(BasicUpgradeType)).Length; i++)
        {
            if (!normalCards.ContainsKey((BasicUpgradeType)i))
            {
                int cnt = PlayerPrefsController.GetInt(normalLabel + i.ToString(), 0);
                normalCards.Add((BasicUpgradeType)i, cnt);

                int lvl = PlayerPrefsController.GetInt(normalLevelLabel + i.ToString(), 0);
                normalCardsLevel.Add((BasicUpgradeType)i, lvl);
            }
        }
    }

    void LoadRareCards()
    {
        for (int i = 0; i < System.Enum.GetValues(typeof(BasicUpgradeType)).Length; i++)
        {
            if (!rareCards.ContainsKey((BasicUpgradeType)i))
            {
                int cnt = PlayerPrefsController.GetInt(rareLabel + i.ToString(), 0);
                rareCards.Add((BasicUpgradeType)i, cnt);

                int lvl = PlayerPrefsController.GetInt(rareLevelLabel + i.ToString(), 0);
                rareCardsLevel.Add((BasicUpgradeType)i, lvl);
            }
        }
    }

    /// <summary>
    /// Epic keys run from 1 to member count inclusive, matching the 1-based range AddRandomCard
    /// draws for epic ids.
    /// </summary>
    void LoadEpicCards()
    {
        for (int i = 1; i <= System.Enum.GetValues(typeof(AscendType)).Length; i++)
        {
            if (!epicCards.ContainsKey((AscendType)i))
            {
                int cnt = PlayerPrefsController.GetInt(epicLabel + i.ToString(), 0);
                epicCards.Add((AscendType)i, cnt);

                int lvl = PlayerPrefsController.GetInt(epicLevelLabel + i.ToString(), 0);
                epicCardsLevel.Add((AscendType)i, lvl);
            }
        }
    }

    void LoadLegendaryCards()
    {
        for (int i = 0; i < System.Enum.GetValues(typeof(SkillID)).Length; i++)
        {
            if (!legendaryCards.ContainsKey((SkillID)i))
            {
                int cnt = PlayerPrefsController.GetInt(legendaryLabel + i.ToString(), 0);
                legendaryCards.Add((SkillID)i, cnt);

                int lvl = PlayerPrefsController.GetInt(legendaryLevelLabel + i.ToString(), 0);
                legendaryCardsLevel.Add((SkillID)i, lvl);
            }
        }
    }

    /// <summary>
    /// A card can be upgraded when its count reaches the next-level value from
    /// GetCardsCountForNextLevel and its level is below the rarity's cap. The caps are 30 for
    /// normal and rare, 20 for epic and 15 for legendary, so a normal card at level 29 can still
    /// pass but one at 30 cannot.
    /// </summary>
    public bool CanUpgradeCard(CardType type, int id)
    {
        int cnt = GetCardsCountForNextLevel(type, id);
        switch (type)
        {
            case CardType.Normal:
                // The dictionary indexers here throw KeyNotFoundException for ids without an
                // entry, unlike the ContainsKey-guarded getters below.
                if (normalCards[(BasicUpgradeType)id] >= cnt && normalCardsLevel[(BasicUpgradeType)id] < 30)
                    return true;
                break;
            case CardType.Rare:
                if (rareCards[(BasicUpgradeType)id] >= cnt && rareCardsLevel[(BasicUpgradeType)id] < 30)
                    return true;
                break;
            case CardType.Epic:
                if (epicCards[(AscendType)id] >= cnt && epicCardsLevel[(AscendType)id] < 20)
                    return true;
                break;
            case CardType.Legendary:
                if (legendaryCards[(SkillID)id] >= cnt && legendaryCardsLevel[(SkillID)id] < 15)
                    return true;
                break;
        }
        return false;
    }

    /// <summary>
    /// Cards are not removed: the level rises by one when the count reaches the next-level value.
    /// Afterwards gear score is recomputed from upgrades and listeners are refreshed, even if the
    /// level did not change.
    /// </summary>
    public void UpgradeCard(CardType type, int id)
    {
        int cnt = GetCardsCountForNextLevel(type, id);

        switch (type)
        {
            case CardType.Normal:
                if (normalCards[(BasicUpgradeType)id] >= cnt)
                    AddNormalLevel((BasicUpgradeType)id);
                break;
            case CardType.Rare:
                if (rareCards[(BasicUpgradeType)id] >= cnt)
                    AddRareLevel((BasicUpgradeType)id);
                break;
            case CardType.Epic:
                if (epicCards[(AscendType)id] >= cnt)
                    AddEpicLevel((AscendType)id);
                break;
            case CardType.Legendary:
                if (legendaryCards[(SkillID)id] >= cnt)
                    AddLegendaryLevel((SkillID)id);
                break;
        }
        BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
        Refresh(false);
    }

    /// <summary>
    /// Returns 0 for an id that has no loaded entry or for an unhandled card type.
    /// </summary>
    public int GetCardsCount(CardType cardType, int id)
    {
        switch (cardType)
        {
            case CardType.Normal:
                if (normalCards.ContainsKey((BasicUpgradeType)id))
                    return normalCards[(BasicUpgradeType)id];
                break;
            case CardType.Rare:
                if (rareCards.ContainsKey((BasicUpgradeType)id))
                    return rareCards[(BasicUpgradeType)id];
                break;
            case CardType.Epic:
                if (epicCards.ContainsKey((AscendType)id))
                    return epicCards[(AscendType)id];
                break;
            case CardType.Legendary:
                if (legendaryCards.ContainsKey((SkillID)id))
                    return legendaryCards[(SkillID)id];
                break;
        }
        return 0;
    }

    /// <summary>
    /// Returns the copies beyond the value CardParameterContainer gives for the current level. With
    /// 12 copies and a value of 10 at that level, the result is 2. Unknown ids give 0.
    /// </summary>
    public int GetCardsOnLevel(CardType cardType, int id)
    {
        switch (cardType)
        {
            case CardType.Normal:
                if (normalCards.ContainsKey((BasicUpgradeType)id))
                {
                    int lvl = normalCardsLevel[(BasicUpgradeType)id];
                    return normalCards[(BasicUpgradeType)id] - CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl);
                }                   
                break;
            case CardType.Rare:
                if (rareCards.ContainsKey((BasicUpgradeType)id))
                {                          
                    int lvl = rareCardsLevel[(BasicUpgradeType)id];
                    return rareCards[(BasicUpgradeType)id] - CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl);
                }                    
                break;
            case CardType.Epic:
                if (epicCards.ContainsKey((AscendType)id))
                {
                    int lvl = epicCardsLevel[(AscendType)id];
                    return epicCards[(AscendType)id] - CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl);
                }                   
                break;
            case CardType.Legendary:
                if (legendaryCards.ContainsKey((SkillID)id))
                {
                    int lvl = legendaryCardsLevel[(SkillID)id];
                    return legendaryCards[(SkillID)id] - CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl);
                }                   
                break;
        }
        return 0;
    }

    /// <summary>
    /// Asks CardParameterContainer.CardsNeeded for level + 1, whereas GetCardsCountForNextLevel
    /// asks GetCardsOnLevel for the same level. The two can differ, and only the latter gates
    /// upgrading.
    /// </summary>
    public int GetNeededCardsForNextLevel(CardType cardType, int id)
    {
        switch (cardType)
        {
            case CardType.Normal:
                if (normalCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    int lvl = normalCardsLevel[(BasicUpgradeType)id]; 
                    return CardParameterContainer.Instance.CardsNeeded(cardType, lvl + 1);
                }
                break;
            case CardType.Rare:
                if (rareCardsLevel.ContainsKey((BasicUpgradeType)id))
                {                            
                    int lvl = rareCardsLevel[(BasicUpgradeType)id];
                    return CardParameterContainer.Instance.CardsNeeded(cardType, lvl + 1);
                }
                break;
            case CardType.Epic:
                if (epicCardsLevel.ContainsKey((AscendType)id))
                { 
                    int lvl = epicCardsLevel[(AscendType)id];
                    return CardParameterContainer.Instance.CardsNeeded(cardType, lvl + 1);
                }
                break;
            case CardType.Legendary:
                if (legendaryCardsLevel.ContainsKey((SkillID)id))
                {
                    int lvl = legendaryCardsLevel[(SkillID)id];
                    return CardParameterContainer.Instance.CardsNeeded(cardType, lvl + 1);
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// The value that CanUpgradeCard and UpgradeCard compare the raw count against. For a card at
    /// level 4, it is CardParameterContainer's GetCardsOnLevel for level 5.
    /// </summary>
    public int GetCardsCountForNextLevel(CardType cardType, int id)
    {
        switch (cardType)
        {
            case CardType.Normal:
                if (normalCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    int lvl = normalCardsLevel[(BasicUpgradeType)id];
                    return CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl + 1);
                }
                break;
            case CardType.Rare:
                if (rareCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    int lvl = rareCardsLevel[(BasicUpgradeType)id];
                    return CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl + 1);
                }
                break;
            case CardType.Epic:
                if (epicCardsLevel.ContainsKey((AscendType)id))
                {
                    int lvl = epicCardsLevel[(AscendType)id];
                    return CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl + 1);
                }
                break;
            case CardType.Legendary:
                if (legendaryCardsLevel.ContainsKey((SkillID)id))
                {
                    int lvl = legendaryCardsLevel[(SkillID)id];
                    return CardParameterContainer.Instance.GetCardsOnLevel(cardType, lvl + 1);
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// Returns the current level, or 0 when the id has no entry, which is also the level of a
    /// never-owned card.
    /// </summary>
    public int GetLevel(CardType cardType, int id)
    {
        switch (cardType)
        {
            case CardType.Normal:
                if (normalCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    return normalCardsLevel[(BasicUpgradeType)id];
                }
                break;
            case CardType.Rare:
                if (rareCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    return rareCardsLevel[(BasicUpgradeType)id];
                }
                break;
            case CardType.Epic:
                if (epicCardsLevel.ContainsKey((AscendType)id))
                {
                    return epicCardsLevel[(AscendType)id];
                }
                break;
            case CardType.Legendary:
                if (legendaryCardsLevel.ContainsKey((SkillID)id))
                {
                    return legendaryCardsLevel[(SkillID)id];
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// Bonus for the current level from CardParameterContainer, or 0 when the id has no entry.
    /// </summary>
    public float GetBonus(CardType type, int id)
    {
        switch (type)
        {
            case CardType.Normal:
                if (normalCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, normalCardsLevel[(BasicUpgradeType)id]);
                }
                break;
            case CardType.Rare:
                if (rareCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, rareCardsLevel[(BasicUpgradeType)id]);
                }
                break;
            case CardType.Epic:
                if (epicCardsLevel.ContainsKey((AscendType)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, epicCardsLevel[(AscendType)id]);
                }
                break;
            case CardType.Legendary:
                if (legendaryCardsLevel.ContainsKey((SkillID)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, legendaryCardsLevel[(SkillID)id]);
                }
                break;
        }
        return 0f;
    }

    /// <summary>
    /// Same lookup one level higher, so a card at level 4 reports the bonus for level 5. No level
    /// cap is applied.
    /// </summary>
    public float GetBonusOnNextLevel(CardType type, int id)
    {
        switch (type)
        {
            case CardType.Normal:
                if (normalCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, normalCardsLevel[(BasicUpgradeType)id] + 1);
                }
                break;
            case CardType.Rare:
                if (rareCardsLevel.ContainsKey((BasicUpgradeType)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, rareCardsLevel[(BasicUpgradeType)id] + 1);
                }
                break;
            case CardType.Epic:
                if (epicCardsLevel.ContainsKey((AscendType)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, epicCardsLevel[(AscendType)id] + 1);
                }
                break;
            case CardType.Legendary:
                if (legendaryCardsLevel.ContainsKey((SkillID)id))
                {
                    return CardParameterContainer.Instance.GetBonus(type, legendaryCardsLevel[(SkillID)id] + 1);
                }
                break;
        }
        return 0f;
    }

    public void AddRandomCard()
    {
        // Unity's integer Random.Range excludes the upper bound, so each of the four rarities, 0
        // to 3, is picked with equal chance.
        int cardTyp = Random.Range(0, 4);
        int id = 1;
        switch (cardTyp)
        {
            case 0:
                // The id is drawn over the enum's member count from GetNames, the same count the
                // loaders use.
                id = Random.Range(0, System.Enum.GetNames(typeof(BasicUpgradeType)).Length);
                AddNormalCard((BasicUpgradeType)id);
                break;
           case 1:
                id = Random.Range(0, System.Enum.GetNames(typeof(BasicUpgradeType)).Length);
                AddRareCard((BasicUpgradeType)id);
                break;
           case 2:
                // Epic ids are drawn from 1 to member count to match the 1-based epic keys. The
                // other rarities draw from 0 to member count - 1.
                id = Random.Range(1, System.Enum.GetNames(typeof(AscendType)).Length + 1);
                AddEpicCard((AscendType)id);
                break;
           case 3:
                id = Random.Range(0, System.Enum.GetNames(typeof(SkillID)).Length);
                // AddLegendaryCard also refreshes skills, so a random legendary card triggers the
                // same UI refresh as a direct one.
                AddLegendaryCard((SkillID)id);
                break;
        }
    }
}
