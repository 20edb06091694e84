/*
 * Draws box rewards and hands them to the card album. RandCardsFromBox turns a box's guaranteed
 * counts, per-rarity chances and caps into a list of rarity codes (0 normal, 1 rare, 2 epic, 3
 * legendary). AddCardsToAlbumsCoroutine and AddCardsToAlbums pick a random card of each listed
 * rarity, add it through CardManager and refresh the album. The first of these also records the
 * cards in GameController.addedCards and updates tournament progress and gear score. Init loads
 * the box container that RandCardsFromBox reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class
	BoxManager
{
    static BoxManager instance;

	BoxManager()
	{
	}

	public static BoxManager Instance
	{
		get
		{
			if ( instance == null )
				instance = new BoxManager();
			return instance;
		}	
	}

    public void Init()
    {
        BoxesContainer.Instance.Load();
    }
	

	void AddNormalCards(List<int> cardsList, BoxData box)
	{
		for (var j = 0; j < box.normalGuarenteed; j++)
		{
			cardsList.Add(0);
		}
	}

	void AddRareCards(List<int> cardsList, BoxData box)
	{
		for (var j = 0; j < box.rareGuarenteed; j++)
		{
			cardsList.Add(1);
		}
	}

	void AddEpicCards(List<int> cardsList, BoxData box)
	{
		for (var j = 0; j < box.epicGuarenteed; j++)
		{
			cardsList.Add(2);
		}
	}

	void AddLegendaryCards(List<int> cardsList, BoxData box)
	{
		for (var j = 0; j < box.legendaryGuarenteed; j++)
		{
			cardsList.Add(3);
		}
	}

	public void AddCardsToAlbumsCoroutine(List<int> cardList)
	{
        TournamentManager.SubmitTournamentValue(cardList.Count, TournamentManager.cardKey, true);

        // canOpenBox is cleared for the duration of the work and set again at the end, all within
        // this call.
        GameController.Instance.canOpenBox = false;

		// The existing list is cleared and reused, so afterwards it holds only this call's cards.
		if (GameController.Instance.addedCards != null)
		{
			GameController.Instance.addedCards.Clear();
		}
		else
		{
			GameController.Instance.addedCards = new List<CardInformations>();
		}

		for (var i = 0; i < cardList.Count; i++)
		{
			var card = new CardInformations();

			switch (cardList[i])
			{
				case 0:
					card.type = CardType.Normal;
					// Unity's integer Random.Range excludes the maximum, so any BasicUpgradeType
					// index can be picked.
					card.index = UnityEngine.Random.Range(0, Enum.GetNames(typeof(BasicUpgradeType)).Length);
					CardManager.Instance.AddNormalCard((BasicUpgradeType)card.index);
					break;
				case 1:
					card.type = CardType.Rare;
					card.index = UnityEngine.Random.Range(0, Enum.GetNames(typeof(BasicUpgradeType)).Length);
					CardManager.Instance.AddRareCard((BasicUpgradeType)card.index);
					break;
				case 2:
					card.type = CardType.Epic;
					// Picks from 1 to the AscendType count. A roll of 17 becomes 18, so 17 is
					// never added and 18 has twice the weight.
					card.index = UnityEngine.Random.Range(1, Enum.GetNames(typeof(AscendType)).Length + 1);
                    if (card.index == 17)
                    {
                        card.index++;
                    }
					CardManager.Instance.AddEpicCard((AscendType)card.index);
					break;
				case 3:
					card.type = CardType.Legendary;
					card.index = UnityEngine.Random.Range(0, Enum.GetNames(typeof(SkillID)).Length);
					CardManager.Instance.AddLegendaryCard((SkillID)card.index);
					break;
			}

			GameController.Instance.addedCards.Add(card);
		}

		CardManager.Instance.Refresh(true);

		// Runs after the album refresh.
		BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();


		GameController.Instance.canOpenBox = true;

	}

	public void AddCardsToAlbums(List<int> cardList)
	{
		for (var i = 0; i < cardList.Count; i++)
		{
			switch (cardList[i])
			{
				case 0:
					CardManager.Instance.AddNormalCard((BasicUpgradeType) UnityEngine.Random.Range(0, Enum.GetNames(typeof(BasicUpgradeType)).Length));
					break;
				case 1:
					CardManager.Instance.AddRareCard((BasicUpgradeType)UnityEngine.Random.Range(0, Enum.GetNames(typeof(BasicUpgradeType)).Length));
					break;
				case 2:
					// Uses the same ranges as above, without the 17 adjustment and without
					// recording the cards.
					CardManager.Instance.AddEpicCard((AscendType)UnityEngine.Random.Range(1, Enum.GetNames(typeof(AscendType)).Length + 1));
					break;
				case 3:
					CardManager.Instance.AddLegendaryCard((SkillID)UnityEngine.Random.Range(0, Enum.GetNames(typeof(SkillID)).Length));
					break;
			}
		}

		CardManager.Instance.Refresh(true);
	}

	/// <summary>
	/// Sets i to the guaranteed count minus one. With cardCount 5 and 2 guaranteed, RandCards rolls
	/// for i = 1..3, giving 5 cards.
	/// </summary>
	void AddGuaranteedCards(ref int i, List<int> cards, BoxData box)
	{
		i = box.epicGuarenteed + box.legendaryGuarenteed + box.normalGuarenteed + box.rareGuarenteed;
		AddNormalCards(cards, box);
		AddRareCards(cards, box);
		AddEpicCards(cards, box);
		AddLegendaryCards(cards, box);

		i--;
	}

	void RandCards(List<int> cards, int i, BoxData box,
		float legendaryChanse, float epicChanse, float rareChanse)
	{
		// The counters start at the guaranteed counts, so the caps include the guaranteed cards.
		int normal = box.normalGuarenteed;
		int rare = box.rareGuarenteed;
		int epic = box.epicGuarenteed;
		int legendary = box.legendaryGuarenteed;

		// Starting from the i that AddGuaranteedCards sets, this adds cardCount minus the
		// guaranteed count. With nothing guaranteed, i starts at -1 and all cardCount cards are
		// rolled.
		for (; i < box.cardCount - 1; i++)
		{
			// Unity's float Random.Range can return both 0 and 1.
			float rand = UnityEngine.Random.Range(0f, 1f);
			if (rand >= legendaryChanse)
			{
				if (legendary < box.legendaryMax)
				{
					cards.Add(3);
					legendary++;
				}
				else
				{
					// A roll for a rarity at its cap is not counted, so the slot is rolled again.
					i--;
				}
			}
			else if (rand < legendaryChanse && rand >= epicChanse)
			{
				if (epic < box.epicMax)
				{
					cards.Add(2);
					epic++;
				}
				else
				{
					i--;
				}
			}
			else if (rand < epicChanse && rand >= rareChanse)
			{
				if (rare < box.rareMax)
				{
					cards.Add(1);
					rare++;
				}
				else
				{
					i--;
				}
			}
			else
			{
				if (normal < box.normalMax)
				{
					cards.Add(0);
					normal++;
				}
				else
				{
					i--;
				}
			}
		}

		// Trims any excess, for example when the guarantees alone exceed cardCount and the loop
		// above never runs.
		if (cards.Count > box.cardCount)
		{
			cards.RemoveRange(box.cardCount, cards.Count - box.cardCount);
		}
	}

	public List<int> RandCardsFromBox(BoxType type)
	{
		var box = BoxesContainer.Instance.GetBox(type);

		var cards = new List<int>();

		// Turns the chances into descending thresholds. With legendary 0.05, epic 0.15 and rare
		// 0.3 they are 0.95, 0.80 and 0.50. A roll of 0.95 or more is legendary, 0.80 to 0.95 is
		// epic, 0.50 to 0.80 is rare, and below 0.50 is normal.
		var legendaryChanse = 1f - box.legendaryChanse;
		var epicChanse = legendaryChanse - box.epicChanse;
		var rareChanse = epicChanse - box.rareChanse;

		var i = 0;
		AddGuaranteedCards(ref i, cards, box);

		RandCards(cards, i, box, legendaryChanse, epicChanse, rareChanse);

		return cards;
	}
}
