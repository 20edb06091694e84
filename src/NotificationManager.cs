using System;
using System.Collections.Generic;
using UnityEngine;

// Local reminders: created ones wait until SetNotifications hands them to the device, which here
// is the log.
public class NotificationManager
{
    private struct Notification
    {
        public DateTime date;
        public string title;
        public string text;
        public int channel;
    }

    private static NotificationManager instance;

    public static NotificationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NotificationManager();
            }
            return instance;
        }
    }

    private List<Notification> created = new List<Notification>();

    // Back in the game, the reminders set when leaving are no longer wanted.
    public void Init()
    {
        DeleteAllNotifications();
    }

    public void CreateNotification(DateTime date, string title, string text, int channel = 0)
    {
        created.Add(new Notification { date = date, title = title, text = text, channel = channel });
    }

    public void SetNotifications()
    {
        foreach (Notification notification in created)
        {
            Debug.Log(string.Format("Notification {0} (channel {1}): {2} - {3}", notification.date, notification.channel, notification.title, notification.text));
        }
        created.Clear();
    }

    public void DeleteAllNotifications()
    {
        created.Clear();
    }
}
