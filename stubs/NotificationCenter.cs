// Stand-in for the NotificationCenter message hub, working: a posted name goes to the GameObject
// of each live observer of it as SendMessage(name, notification); no receiver is required.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter {
	public static readonly NotificationCenter DefaultCenter = new NotificationCenter();
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public class Notification {
		public Component sender;
		public string name;
		public Hashtable data;
	}

	public void AddObserver(Component observer, string name){
		if (!observers.ContainsKey(name)) {
			observers[name] = new List<Component>();
		}
		observers[name].Add(observer);
	}

	public void PostNotification(Component sender, string name, Hashtable data = null){
		if (!observers.ContainsKey(name)) {
			return;
		}
		observers[name].RemoveAll(o => !o);
		Notification note = new Notification { sender = sender, name = name, data = data };
		foreach (Component observer in observers[name].ToArray()) {
			observer.gameObject.SendMessage(name, note);
		}
	}
}
