using UnityEngine;

/// <summary>
/// Public side of the start table. Some getters add ascend and skill bonuses on top of the raw
/// table values; the rest pass the table value through unchanged.
/// </summary>
public class StartParametersManager : StartParametersDataController
{
	/// <summary>
	/// Init this instance.
	/// </summary>
	public static void Init()
	{
		Initialize ();
	}

	/// <summary>
	/// Gets the start soft currency.
	/// </summary>
	/// <returns>The start soft currency.</returns>
	public static BigNumber GetStartSoftCurrency()
	{
		return GetStartSoftCurrencyData ();
	}

	/// <summary>
	/// Gets the start premium currency.
	/// </summary>
	/// <returns>The start premium currency.</returns>
	public static BigNumber GetStartPremiumCurrency()
	{
		return GetStartPremiumCurrencyData();
	}

	/// <summary>
	/// Gets the start ascend currency.
	/// </summary>
	/// <returns>The start ascend currency.</returns>
	public static BigNumber GetStartAscendCurrency()
	{
		return GetStartAscendCurrencyData();
	}

	/// <summary>
	/// Gets the start collect currency.
	/// </summary>
	/// <returns>The start collect currency.</returns>
	public static BigNumber GetStartCollectCurrency()
	{
		return GetStartCollectCurrencyData ();
	}

	/// <summary>
	/// Gets the gear change up per tap.
	/// </summary>
	/// <returns>The gear change up per tap.</returns>
	public static float GetGearChangeUpPerTap()
	{
		float result = GetGearChangeUpPerTapData ();
		// The ascend bonus is scaled by 100 before being added, e.g. a bonus of 0.05 adds 5 to the
		// per-tap gain.
		result += 100f * AscendManager.GetAscendBonusByType(AscendType.FasterGearChange);
		return result;
	}

	/// <summary>
	/// Gets the gear change down per second.
	/// </summary>
	/// <returns>The gear change down per second.</returns>
	public static float GetGearChangeDownPerSecond()
	{
		float result = GetGearChangeDownPerSecondData ();
		// Here the ascend bonus is subtracted unscaled. The result is not clamped, so it goes
		// below zero when the bonus exceeds the base.
		result -= AscendManager.GetAscendBonusByType (AscendType.LongerGearDowngrade);
		return result;
	}

	/// <summary>
	/// Gets the critical nitro chance.
	/// </summary>
	/// <returns>The critical nitro chance.</returns>
	public static float GetCriticalNitroChance()
	{
		float result = CriticalNitroChance ();
		// The ascend bonus is scaled by 100 but the skill bonus is added as is. For example, base
		// 5 with ascend 0.02 and an active skill bonus of 3 gives 5 + 2 + 3 = 10.
		result += 100f * AscendManager.GetAscendBonusByType (AscendType.CritChance);
		if (SkillsManager.GetSkillActive (SkillID.Skill_3))
				{
				result += SkillsManager.GetSkillBonus (SkillID.Skill_3);
				}
		return result;
	}

	/// <summary>
	/// Gets the critical nitro value.
	/// </summary>
	/// <returns>The critical nitro value.</returns>
	public static float GetCriticalNitroValue()
	{
		return GetCriticalNitroValueData ();
	}

	/// <summary>
	/// Gets the critical nitro value loss per second.
	/// </summary>
	/// <returns>The critical nitro value loss per second.</returns>
	public static float GetCriticalNitroValueLossPerSecond()
	{
		float result = GetCriticalNitroValueLossPerSecondData ();
		// Same unscaled subtraction as the gear downgrade, with no lower bound.
		result -= AscendManager.GetAscendBonusByType (AscendType.SlowerCritNitroLoss);
		return result;
	}

	/// <summary>
	/// Gets the critical nitro value max.
	/// </summary>
	/// <returns>The critical nitro value max.</returns>
	public static float GetCriticalNitroValueMax()
	{
		return GetCriticalNitroValueMaxData ();
	}

	/// <summary>
	/// Chances for gold for opponent multiplier.
	/// </summary>
	/// <returns>The for gold for opponent multiplier.</returns>
	public static float ChanceForGoldForOpponentMultiplier()
	{
		return ChanceForGoldForOpponentMultiplierData ();
	}

	/// <summary>
	/// Gets the gear percent require.
	/// </summary>
	/// <returns>The gear percent requaire.</returns>
	/// <param name="gear">Gear.</param>
	public static float GetGearPercentRequire(int gear)
	{
		// Gear thresholds and multipliers come from CarGearsDataController, not from the start table.
		return CarGearsDataController.GetGearPercentRequaire (gear);
	}

	/// <summary>
	/// Gets the gear speed multiplier.
	/// </summary>
	/// <returns>The gear speed multiplier.</returns>
	/// <param name="gear">Gear.</param>
	public static float GetGearSpeedMultiplier(int gear)
	{
		return CarGearsDataController.GetGearSpeedMultiplier (gear);
	}

	/// <summary>
	/// Tournaments the ascend multiplier.
	/// </summary>
	/// <returns>The ascend multiplier.</returns>
	public static float TournamentAscendMultiplier()
	{
		return TournamentAscendMultiplierData ();
	}

	/// <summary>
	/// Grands the prix ascend multiplier.
	/// </summary>
	/// <returns>The prix ascend multiplier.</returns>
	public static float GrandPrixAscendMultiplier()
	{
		return GrandPrixAscendMultiplierData ();
	}
}
