using UnityEngine;
using System;

/// <summary>
/// Reads the starting tuning table once and hands out single cells. Each row is one parameter, and
/// its value is always the third tab-separated column. Row 0 is never read by these getters.
/// </summary>
public class StartParametersDataController {

	private const string tag = "StartParametersDataController ";
	private static bool Init = false;
	private static string[] lines;
	
	static float achievementPreformanceBonus = -1f;
	protected static int opponentsInStage = 20;

	protected static void Initialize()
	{
		Initialize ("starting_parameters");
	}

	public static float AchievementPreformancebonus
	{
		get
		{
			// A negative cache means "not parsed yet". A table value that scales to a negative
			// number is therefore parsed again on every access.
			if (achievementPreformanceBonus < 0f)
			{
				string[] stuff = lines [15].Split ('\t');
				float data = 0f;
				// Commas become dots so values written with a decimal comma still parse. TryParse
				// leaves 0 when parsing fails, and the cell is stored as a percent, e.g. 25 gives
				// 0.25.
				float.TryParse (stuff [2].Replace (",", "."), out data);
				achievementPreformanceBonus =  data * 0.01f;
			}
			return achievementPreformanceBonus;
		}
	}

	private static void Initialize(string contentName)
	{	
		// Init is set only after lines is filled, so every later call reuses the first load. All
		// getters except the premium one index lines directly and need this to have run.
		if (!Init)
		{	
			// Remote content wins. The bundled copy is used only when the remote one is null or
			// empty.
			string loadedData = ContentManager.LoadContentRemote (contentName);
			if (loadedData == null || loadedData == string.Empty) {
				loadedData = ContentManager.LoadContent (contentName);
			}
			// CR and LF both split and empty entries are dropped, so CRLF and LF files give the
			// same row indexes. Blank lines are not counted as rows.
			lines = loadedData.Split (new char[]{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);

			Init = true;
		}
	}

	/// <summary>
	/// Gets the start soft currency data.
	/// </summary>
	/// <returns>The start soft currency data.</returns>
	protected static BigNumber GetStartSoftCurrencyData()
	{
		string[] stuff = lines [1].Split ('\t');
		BigNumber data = new BigNumber (stuff [2]);

		return data;
	}

	/// <summary>
	/// Gets the start premium currency data.
	/// </summary>
	/// <returns>The start premium currency data.</returns>
	protected static BigNumber GetStartPremiumCurrencyData()
	{
		BigNumber data = 0;

		// Only this getter checks Init. Before initialization it returns 0 instead of touching
		// lines.
		if (Init) {
			string[] stuff = lines [2].Split ('\t');
			data = new BigNumber (stuff [2]);
		}
		return data;
	}

	/// <summary>
	/// Gets the start ascend currency data.
	/// </summary>
	/// <returns>The start ascend currency data.</returns>
	protected static BigNumber GetStartAscendCurrencyData()
	{
		string[] stuff = lines [3].Split ('\t');
		BigNumber data = new BigNumber (stuff [2]);

		return data;
	}

	/// <summary>
	/// Gets the start collect currency data.
	/// </summary>
	/// <returns>The start collect currency data.</returns>
	protected static BigNumber GetStartCollectCurrencyData()
	{
		string[] stuff = lines [4].Split ('\t');
		BigNumber data = new BigNumber (stuff [2]);

		return data;
	}

	/// <summary>
	/// Gets the gear change up per tap data.
	/// </summary>
	/// <returns>The gear change up per tap data.</returns>
	protected static float GetGearChangeUpPerTapData()
	{
		string[] stuff = lines [5].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Gets the gear change down per second data.
	/// </summary>
	/// <returns>The gear change down per second data.</returns>
	protected static float GetGearChangeDownPerSecondData()
	{
		string[] stuff = lines [6].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Gets the critical nitro chance data.
	/// </summary>
	/// <returns>The critical nitro chance.</returns>
	protected static float CriticalNitroChance()
	{
		string[] stuff = lines [7].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Gets the critical nitro value data.
	/// </summary>
	/// <returns>The critical nitro value data.</returns>
	protected static float GetCriticalNitroValueData()
	{
		string[] stuff = lines [8].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Gets the critical nitro value max data.
	/// </summary>
	/// <returns>The critical nitro value max data.</returns>
	protected static float GetCriticalNitroValueMaxData()
	{
		string[] stuff = lines [9].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Gets the critical nitro value loss per second data.
	/// </summary>
	/// <returns>The critical nitro value loss per second data.</returns>
	protected static float GetCriticalNitroValueLossPerSecondData()
	{
		string[] stuff = lines [10].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Chances for gold for opponent multiplier data.
	/// </summary>
	/// <returns>The for gold for opponent multiplier data.</returns>
	protected static float ChanceForGoldForOpponentMultiplierData()
	{
		string[] stuff = lines [11].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Tournaments the ascend multiplier data.
	/// </summary>
	/// <returns>The ascend multiplier data.</returns>
	protected static float TournamentAscendMultiplierData()
	{
		string[] stuff = lines [12].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Grands the prix ascend multiplier data.
	/// </summary>
	/// <returns>The prix ascend multiplier data.</returns>
	protected static float GrandPrixAscendMultiplierData()
	{
		string[] stuff = lines [13].Split ('\t');
		float data = 0f;
		float.TryParse (stuff [2].Replace (",", "."), out data);

		return data;
	}

	/// <summary>
	/// Changes the car premium cost.
	/// </summary>
	/// <returns>The car premium cost.</returns>
	public static BigNumber ChangeCarPremiumCost()
	{
		string[] stuff = lines [14].Split ('\t');
		BigNumber data = new BigNumber(stuff[2]);

		return data;
	}
}
