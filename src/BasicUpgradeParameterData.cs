/*
 * Runtime copies of basic upgrade definitions. UpgradeData converts one BasicUpgradeData entry,
 * turning each level's cost and gear score into BigNumber values. The levels stay in the same
 * order, so level index i matches the source's index i.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UpgradeData
{
	[SerializeField]
	public BasicUpgradeType type;
	[SerializeField]
	public List<UpgradeLevelData> upgrades;

	public UpgradeData(BasicUpgradeData data)
	{
		type = data.type;
		upgrades = new List<UpgradeLevelData>();
		for (int i = 0; i < data.upgrades.Count; i++)
		{
			upgrades.Add(new UpgradeLevelData(data.upgrades[i]));
		}
	}
}

[System.Serializable]
public struct UpgradeLevelData
{
	public BigNumber totalCost;
	public BigNumber gearScore;

	public UpgradeLevelData(BasicUpgradeLevelData basicUpgradeLevelData)
	{
		totalCost = new BigNumber(basicUpgradeLevelData.totalCost);
		gearScore = new BigNumber(basicUpgradeLevelData.gearScore);
	}
}
