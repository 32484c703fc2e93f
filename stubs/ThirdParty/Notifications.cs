// Stand-in for the Area730 Android local notifications plug-in: scheduled notifications are kept in a list and written to the log, nothing is shown.
using System;
using System.Collections.Generic;

namespace Area730.Notifications
{
	public class Notification
	{
		public int id;
		public string title;
		public string body;
		public TimeSpan delay;
	}

	/// <summary>Only id, title, body and delay are kept; the other settings are taken and dropped.</summary>
	public class NotificationBuilder
	{
		readonly Notification notification;

		public NotificationBuilder(int id, string title, string body)
		{
			notification = new Notification { id = id, title = title, body = body };
		}

		public NotificationBuilder setTicker(string ticker) { return this; }
		public NotificationBuilder setDefaults(int defaults) { return this; }
		public NotificationBuilder setDelay(TimeSpan delay) { notification.delay = delay; return this; }
		public NotificationBuilder setAutoCancel(bool autoCancel) { return this; }
		public NotificationBuilder setSmallIcon(string smallIcon) { return this; }
		public NotificationBuilder setLargeIcon(string largeIcon) { return this; }

		public Notification build()
		{
			return new Notification { id = notification.id, title = notification.title, body = notification.body, delay = notification.delay };
		}
	}

	public static class AndroidNotifications
	{
		public static List<Notification> Scheduled = new List<Notification>();

		/// <summary>A notification with the id of one already scheduled replaces it.</summary>
		public static void scheduleNotification(Notification notification)
		{
			Scheduled.RemoveAll(n => n.id == notification.id);
			Scheduled.Add(notification);
			UnityEngine.Debug.Log("notification " + notification.id + " scheduled in " + notification.delay + ": " + notification.title + " - " + notification.body);
		}

		public static void cancelAll()
		{
			Scheduled.Clear();
			UnityEngine.Debug.Log("notifications cancelled");
		}
	}
}
