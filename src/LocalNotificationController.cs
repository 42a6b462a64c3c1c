using System;
using UnityEngine.iOS;

public class LocalNotificationController : Singleton<LocalNotificationController> {
	
	/// <summary>
	/// Replaces the scheduled notifications; while crown boss notifications are on, one fires when the
	/// next crown boss comes.
	/// </summary>
	public void RegisterLocalNotifications()
	{
		NotificationServices.CancelAllLocalNotifications();
		CrownBossModel crownBossModel = Singleton<CrownBossModel>.instance;
		if (crownBossModel.crownBossNotificationsEnabled)
		{
			LocalNotification notification = new LocalNotification();
			notification.fireDate = DateTime.Now + crownBossModel.GetCurrentTimeSpan();
			notification.alertBody = Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_NOTIFICATION");
			NotificationServices.ScheduleLocalNotification(notification);
		}
	}
}
