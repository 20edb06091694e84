/*
 * Runs a daily-reward streak for the player. A counter of collected days and the time of the last
 * collection are kept in PlayerPrefsController. The day boundary is server time shifted back 12
 * hours, so a new day starts at server noon. GetActiveDaily reloads the saved time and reports the
 * next index; CollectDaily advances and saves both values, then grants the reward DailyContainer
 * lists for that index. SetNotification schedules reminders around noon.
 */
using UnityEngine;
using System;

public class DailyManager {
    private const string lastDailyTimeLabel="LastDailyTime";
    private const string lastDailyLabel="LastDaily";
    private const string notifId = "notifications_daily";
    private const string NotifTitleId = "notifications_title_daily";
    private static DailyManager instance;
    private DateTime lastDailyTime;
    private int lastDaily;
    private bool firstDailyAdded=false;
    public bool canShowDaily=true;
    private DailyManager(){
        lastDaily=0;
        firstDailyAdded=false;
        canShowDaily=true;
    }
    public static DailyManager Instance{
        get{
            if(instance==null)
                instance=new DailyManager();
            return instance;
        }
    }
    private void SaveLastDaily(){
        // The stored counter wraps to 0 once it passes 19, so after the twentieth collection a
        // reload restarts the streak at day 1.
        if(lastDaily>19){
            PlayerPrefsController.SetInt(lastDailyLabel,0);
        }else{
            PlayerPrefsController.SetInt(lastDailyLabel,lastDaily);
        }
    }
    private void LoadLastDaily(){
        lastDaily=PlayerPrefsController.GetInt(lastDailyLabel,lastDaily);
    }
    private void SaveLastDailyTime(){
		// Saved with the same 12-hour shift the checks use: collecting at 09:00 on the 5th stores
		// 21:00 on the 4th, which is that reward day's date.
		DateTime curTime=PlayfabManager.Instance.ServerTime.Add(new TimeSpan(-12,0,0));
        lastDailyTime=curTime;
        PlayerPrefsController.SetString(lastDailyTimeLabel,curTime.ToString());
    }
    private void LoadLastDailyTime(){
        string loadedTime= PlayerPrefsController.GetString (lastDailyTimeLabel, string.Empty);
        if(string.IsNullOrEmpty(loadedTime)){
			// With nothing saved, a week-old time makes the first check find a new day.
			lastDailyTime=PlayfabManager.Instance.ServerTime-new TimeSpan(7,0,0,0);
        }else{
            lastDailyTime=DateTime.Parse(loadedTime);
        }
    }
    public void Init()
    {
        DailyContainer.Instance.Load();
        LoadLastDaily();
    }
	public int GetLastDaily()
	{
		return lastDaily;
	}
    public int GetActiveDaily()
    {
        LoadLastDailyTime();
        DateTime curTime = PlayfabManager.Instance.ServerTime;
        curTime = curTime.Add(new TimeSpan(-12, 0, 0));
        // Example: with a time saved as 01:00 on the 5th, 11:00 on the 6th shifts to the 5th and
        // returns 0, while 12:00 on the 6th shifts to the 6th and returns lastDaily + 1.
        if (curTime.Date > lastDailyTime.Date)
        {
            return lastDaily + 1;
        }
        else
        {
            return 0;
        }
    }

    public bool NewDaily()
    {
        if (GetActiveDaily() == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Reads lastDailyTime as held in memory, which only LoadLastDailyTime or SaveLastDailyTime
    /// set; until one of them runs it is DateTime's default, and the date test passes.
    /// </summary>
    public bool CanCollectDaily()
    {
		DateTime curTime=PlayfabManager.Instance.ServerTime.Add(new TimeSpan(-12,0,0));
        if(curTime.Date>lastDailyTime.Date&&TutorialController.tutorialFinished){
            return true;
        }else{
            return false;
        }
    }
	public void CollectDaily()
	{
		if (CanCollectDaily())
		{
			// The counter is advanced and saved before AddReward, which reads the reward for the
			// new index.
			lastDaily++;
			SaveLastDaily ();
			SaveLastDailyTime ();
			AddReward ();
		}
	}

    private void AddCards(int count,BoxType type){
        for(int i=0;i<count;i++){
            BoxManager.Instance.AddCardsToAlbums(BoxManager.Instance.RandCardsFromBox(type));
        }
    }
    private void AddReward(){
        

        DailyRewardType rewardType=DailyContainer.Instance.GetRewardType(lastDaily);
        float reward=DailyContainer.Instance.GetReward(lastDaily);
        switch(rewardType){
            case DailyRewardType.FirstSoft:
					PlayerAmountController.Instance.forceUpdate = true;
				BigNumber addingMoney;
				// Soft currency is the first listed opponent's reward times the table value,
				// floored before it is added. When the first opponent is a boss, the last defeated
				// opponent is used instead.
				if (OpponentsController.Instance.opponents [0].opponent.type == OpponentType.Boss)
					addingMoney = GameManager.RewardForOpponent (StagesManager.GetLastDefeatedOpponent ());
				else
					addingMoney = GameManager.RewardForOpponent (OpponentsController.Instance.opponents [0].opponent);

				addingMoney *= reward;
				PlayerAmountController.Instance.SoftAmount += addingMoney.FloorRoundedValue();
            break;
            case DailyRewardType.Hard:
					PlayerAmountController.Instance.PremiumAmount+=reward;
            break;
            case DailyRewardType.RandomBlueprint:
                for(int i=0;i<(int)reward;i++){
                    CarBlueprintsController.Instance.RandomBlueprintReward();
                }
            break;
            case DailyRewardType.CardPack1:
				GameController.Instance.RotateCarsds(BoxType.Iron,true);
                break;

		case DailyRewardType.CardPack2:
			GameController.Instance.RotateCarsds(BoxType.Steel,true);
			break;

		case DailyRewardType.CardPack3:
			GameController.Instance.RotateCarsds(BoxType.Golden,true);
			break;
		case DailyRewardType.CardPack4:
			GameController.Instance.RotateCarsds(BoxType.Diamond,true);
			break;
        }
    }
    /// <summary>
    /// At or before noon, a reminder is set 30 minutes ahead if within the last half hour,
    /// otherwise at noon today. After noon, one is set 30 minutes ahead only when collection is
    /// allowed. A reminder at noon on the day after date's calendar date always follows: at 10:00
    /// that gives 12:00 today and 12:00 tomorrow.
    /// </summary>
    public void SetNotification ()
    {
        DateTime date = PlayfabManager.Instance.ServerTime;
        string description = LocalizationManager.GetText(notifId);
        string title = LocalizationManager.GetText(NotifTitleId);
        if (date.TimeOfDay <= new TimeSpan(12, 0, 0))
        {
            if (date.TimeOfDay >= new TimeSpan(11, 30, 0))
            {
                date = PlayfabManager.Instance.ServerTime.AddMinutes(30);
				NotificationManager.Instance.CreateNotification(date, title, description, 2);
            }
            else
            {
                date = date.Date + new TimeSpan(12, 0, 0);
				NotificationManager.Instance.CreateNotification(date, title, description, 2);
            }
        }
        else
        {
            if (CanCollectDaily())
            {
                date = PlayfabManager.Instance.ServerTime.AddMinutes(30);
				NotificationManager.Instance.CreateNotification(date, title, description, 2);
            }
        }
        date = date.Date + new TimeSpan(1, 12, 0, 0);
		NotificationManager.Instance.CreateNotification(date, title, description, 2);
    }
}
