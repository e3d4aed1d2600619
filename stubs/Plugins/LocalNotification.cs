// Stands in for the Android local notifications plug-in (LocalNotification): keeps the scheduled notifications in a list.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public class Notification
	{
		public int id;
		public long delayMs;
	}

	// The notifications scheduled and not cancelled.
	public static readonly List<Notification> Scheduled = new List<Notification>();

	// Schedules a notification delayMs from now; one with the same id is replaced.
	public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null, string channel = "default")
	{
		CancelNotification(id);
		Notification n = new Notification();
		n.id = id;
		n.delayMs = delayMs;
		Scheduled.Add(n);
	}

	public static void CancelNotification(int id)
	{
		Scheduled.RemoveAll(n => n.id == id);
	}
}
