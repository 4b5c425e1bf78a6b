/*
 * Broadcasts by name. Observers register under a message name, and PostNotification uses
 * SendMessage on each registered observer to call the method of that name, passing a Notification
 * with the sender and name. Registrations stay in place, and observers that are destroyed are
 * skipped by the null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
	public static NotificationCenter DefaultCenter = new NotificationCenter();
	Dictionary<string, List<MonoBehaviour>> observers = new Dictionary<string, List<MonoBehaviour>>();

	public class Notification
	{
		public Component sender;
		public string name;

		public Notification(Component sender, string name)
		{
			this.sender = sender;
			this.name = name;
		}
	}

	public void AddObserver(MonoBehaviour observer, string name)
	{
		if (!observers.ContainsKey(name)) observers[name] = new List<MonoBehaviour>();
		// Registering twice adds a duplicate entry, so the observer gets each post twice.
		observers[name].Add(observer);
	}

	public void AddObserver(MonoBehaviour observer, Action<Notification> handler)
	{
		// Only the handler's method name is kept. That method then runs through SendMessage, so it
		// must be found by that name on the observer's object.
		AddObserver(observer, handler.Method.Name);
	}

	public void PostNotification(Component sender, string name)
	{
		if (!observers.ContainsKey(name)) return;
		// The ToArray snapshot lets handlers register new observers during a post. Those new
		// observers wait until the next post.
		foreach (var observer in observers[name].ToArray())
			if (observer != null) observer.SendMessage(name, new Notification(sender, name));
	}
}
