/*
 * Reads a per-gear table from the text content "car_gears", loaded once from the remote source or,
 * if that is null or empty, from local content. Each non-empty line is one gear, and its columns
 * are tab-separated with commas read as decimal points. Initialize must run before the getters,
 * which index the lines directly by gear number.
 */
using UnityEngine;
using System.Globalization;


public class
	CarGearsDataController
{
private const string tag = "CarGearsDataController";

    private static string[] lines;
    public CarGearsDataController ()
	{
	}

    private static bool  Init = false;
    public static void Initialize()
    {
		Initialize("car_gears");
    }

    private static void Initialize( string contentName)
    {
        if (!Init)
        {
            string swCars = ContentManager.LoadContentRemote(contentName);

            if (swCars == null || swCars == string.Empty)
                swCars = ContentManager.LoadContent(contentName);

            // Splitting on both \n and \r with empty entries removed handles either line ending
            // without producing blank rows.
            lines = swCars.Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
            Init = true;
        }
    }

    public static float GetGearPercentRequaire(int gear)
    {
        int i = gear;

        string[] parameters = lines[i].Split('\t');
        float speedToRequaire = 0;
        // A value that fails to parse returns 0.
        float.TryParse(parameters[3].Replace(",", "."), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out speedToRequaire);

        return speedToRequaire;
    }

    public static float GetGearSpeedMultiplier(int gear)
    {
        int i = gear;

        string[] parameters = lines[i].Split('\t');
        float speedMultiplier = 0;
        // Column 2 holds the speed multiplier, while column 3 above holds the required percent.
        float.TryParse(parameters[2].Replace(",", "."), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out speedMultiplier);

        return speedMultiplier;
    }
}
