/*
 * Tracks the player's cars: the blueprints collected and the unlock flag for each car, plus the
 * selected car, all persisted through PlayerPrefsController. Public methods take 1-based car ids,
 * while the lists and save keys use id - 1. Init loads the car container, then the saved id and
 * the per-car lists sized by the container's car count, and resolves the current car. The
 * list-based methods need Init to have run first. Blueprints beyond a car's requirement go to
 * GarageManager, and GetBonus scales the current car's bonuses by garage level.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarManager
{

	private const string blueprintsLabel = "CarBlueprints";
	private const string carLockStatusLabel = "CarLockStatus";
	static CarManager instance;
	CarData currentCar;
	int currentCarID;
	List<int> blueprints;
	List<bool> unlockCars;

	private CarManager()
	{
		blueprints = new List<int>();
		unlockCars = new List<bool>();
		LoadCurrentCarID();
	}

	public static CarManager Instance
	{
		get
		{
			if (instance == null)
				instance = new CarManager();
			
			return instance;
		}	
	}

	void SaveCurrentCarID()
	{
		PlayerPrefsController.SetInt("CurrentCarID", currentCarID);
	}

	void LoadCurrentCarID()
	{
		// Car id 1 is selected when nothing is saved.
		currentCarID = PlayerPrefsController.GetInt("CurrentCarID",1);
	}
	void SaveBlueprints(int id)
	{
        PlayerPrefsController.SetInt(blueprintsLabel + id.ToString(), blueprints[id]);
	}

	int LoadBlueprints(int id)
	{
        return PlayerPrefsController.GetInt(blueprintsLabel + id.ToString(), 0);
	}

	void SaveCarLockStatus(int id)
	{
        PlayerPrefsController.SetBool(carLockStatusLabel + id.ToString(), unlockCars[id]);
	}

	bool LoadCarLockStatus(int id)
	{
		// The first car, index 0, counts as unlocked when nothing is saved, and all others start
		// locked.
		if (id == 0)
            return PlayerPrefsController.GetBool(carLockStatusLabel + id.ToString(), true);
		
		return PlayerPrefsController.GetBool(carLockStatusLabel + id.ToString(), false);
	}

	public void LoadCarsBlueprints()
	{
		blueprints.Clear();

		for (int i = 0; i < CarContainer.Instance.GetCarsCount(); i++)
		{
			blueprints.Add(LoadBlueprints(i));
		}
	}

	void LoadCarsLockStatus()
	{
		unlockCars.Clear();

		for (int i = 0; i < CarContainer.Instance.GetCarsCount(); i++)
		{
			unlockCars.Add(LoadCarLockStatus(i));
		}
	}

	public int GetCurrentCarID()
	{
		return currentCarID;
	}

	public void UnlockCar(int id)
	{
		unlockCars[id-1] = true;
		SaveCarLockStatus(id-1);

        // The notification is hidden, then shown again if any car has all its blueprints but is
        // still locked.
        GUIController.instance.garageNotification.SetActive(false);

        for (int i = 1; i <= CarContainer.Instance.GetCarsCount(); i++)
        {
            if (CarManager.Instance.GetBlueprints(i) == CarContainer.Instance.GetBlueprint(i) &&
                !CarManager.Instance.unlockCars[i - 1])
            {
                GUIController.instance.garageNotification.SetActive(true);
            }
        }
	}

    public bool IsCarUnlock(int id)
    {
        return unlockCars[id - 1];
    }

	public void AddBlueprints(int id, int value)
	{
		var maxValue = CarContainer.Instance.GetBlueprint(id);
		// Example: with a requirement of 50 and 45 held, the diff is 5. Adding 10 sets the car to
		// 50 and passes 5 to GarageManager, while adding 3 gives 48.
		var blueprintsDiff = maxValue - blueprints[id-1];

		if (blueprints[id-1] < maxValue)
		{
			if (value <= blueprintsDiff)
			{
				blueprints[id-1] += value;
				SaveBlueprints(id-1);

                // Shows the notification when this add reaches the requirement exactly.
                if (GetMissingBlueprints(id) == 0 && value != 0)
                {
                    GUIController.instance.garageNotification.SetActive(true);
                }
			}
			else
			{
				blueprints[id-1] = maxValue;
				SaveBlueprints(id-1);
                GUIController.instance.garageNotification.SetActive(true);
                GarageManager.Instance.AddBlueprints(value - blueprintsDiff);
			}
		}
		else
		{
            // A car already at its requirement passes the whole amount on.
            GarageManager.Instance.AddBlueprints(value);
		}
	}

	public int GetBlueprints(int id)
	{
		return blueprints[id-1];
	}

	public int GetMissingBlueprints(int id)
	{
		var maxValue = CarContainer.Instance.GetBlueprint(id);
		return maxValue - blueprints[id-1];
	}

	public void Init()
	{
		CarContainer.Instance.Load();  
		LoadCurrentCarID();
		LoadCarsBlueprints();
		LoadCarsLockStatus();  
		currentCar = CarContainer.Instance.GetCar(currentCarID);
	}
        

	public bool CarBuyed(int id)
	{
		var requierdBluprints = CarContainer.Instance.GetBlueprint(id);
		// Only compares blueprints with the requirement; the unlock flag is not checked.
		if (requierdBluprints <= blueprints[id-1])
		{
			return true;
		}

		return false;
	}

	public bool SetCurrentCar(int id)
	{
		if (CarBuyed(id))
		{
			currentCar = CarContainer.Instance.GetCar(id);
			currentCarID = id;

			// The icon takes the 0-based index.
			GUIController.instance.garageButtonView.SetCarIcon(id-1);

			SaveCurrentCarID();

			return true;
		}

		return false;
	}

	public int GetUnlockCarsCount()
	{
		int count = 0;

		for (int i = 0; i < unlockCars.Count; i++)
		{
			if (unlockCars[i])
				count++;
		}

		return count;
	}

	public float GetBonus(CarBonusType type)
	{
		// factor is 0.1 per garage level above 1, and a matching bonus becomes value * (1 +
		// factor). A value of 0.2 at garage level 3 gives 0.2 + 0.04 = 0.24.
		var level = GarageManager.Instance.GetLevel()-1;
		var factor = 0.1f * level;

		// bonus1 is checked first, so if two slots share a type only the earlier one counts.
		if (currentCar.bonus1.type == type)
		{
			factor *= currentCar.bonus1.value;
			return currentCar.bonus1.value + factor;
		}
		else if (currentCar.bonus2.type == type)
		{
			factor *= currentCar.bonus2.value;
			return currentCar.bonus2.value + factor;
		}
		else if (currentCar.bonus3.type == type)
		{
			factor *= currentCar.bonus3.value;
			return currentCar.bonus3.value + factor;
		}
		else
		{
			// With no matching bonus, these two types return 1 and all other types return 0.
			if (type == CarBonusType.LongerSkillDuration || type == CarBonusType.BonusCollectCurrency)
            {
                factor = 1f;
			}
			else
			{
				factor = 0f;
			}
		}

		return factor;
	}

	public string GetCurrentCarName()
	{
		return currentCar.name;
	}
}
