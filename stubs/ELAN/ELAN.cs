// Stands in for the ELAN local-notification plugin: ELANManager keeps the list of scheduled
// notifications; sending one adds it (replacing one with the same ID), cancelling removes it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ELANNotification
{
	public int ID;
	public string title;
	public string message;
	public bool useVibration;
	public DateTime fireDate { get; private set; }

	public void setFireDate(DateTime date) { fireDate = date; }

	public void send() { ELANManager.Schedule(this); }
}

public static class ELANManager
{
	static readonly List<ELANNotification> scheduled = new List<ELANNotification>();

	public static IList<ELANNotification> Scheduled { get { return scheduled.AsReadOnly(); } }

	internal static void Schedule(ELANNotification n)
	{
		scheduled.RemoveAll(s => s.ID == n.ID);
		scheduled.Add(n);
		Debug.Log("Notification " + n.ID + " scheduled for " + n.fireDate.ToString("yyyy-MM-dd HH:mm") + ": " + n.title + " - " + n.message + (n.useVibration ? " (vibrates)" : ""));
	}

	public static void CancelLocalNotification(int id)
	{
		if (scheduled.RemoveAll(s => s.ID == id) > 0) Debug.Log("Notification " + id + " cancelled");
	}
}
