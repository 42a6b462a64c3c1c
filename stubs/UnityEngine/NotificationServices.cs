// Stand-in for the Unity engine (a host, not rebuilt): the device's local notification service
// (UnityEngine.iOS), which keeps the notifications scheduled on it.
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public class LocalNotification
	{
		public System.DateTime fireDate;
		public string alertBody;
	}

	public static class NotificationServices
	{
		private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { return scheduled.ToArray(); }
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
		}

		public static void CancelAllLocalNotifications()
		{
			scheduled.Clear();
		}
	}
}
