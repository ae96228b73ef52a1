/*
 * Plain serializable record for one notification: id, text, icon, sound flag, type and timing
 * mode, delay values, weekday, exact time parts, date string and repeat count; it holds no logic.
 */
using UnityEngine;
using System;

/// <summary>
/// Notification item.
/// </summary>
[Serializable]
public class NotificationItem
{
    /// <summary>
    /// The identifier.
    /// </summary>
    public int id;

    public string title;
    public string content;
    public string icon;
    public bool hasSound;
    
    public NotificationType notificationType;
    public NotificationTimeType notificationTimeType;

    public int delayTime;
    public int delayDate;
    public DayOfWeek dateInWeek;
    public int exactHour;
    public int exactMinute;
    public int exactSecond;
    public string exactDate;

    public int repeatTimes;
}
