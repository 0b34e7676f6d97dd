// Stand-in for the NotificationCenter script: observers sign up for a notification by name, and a
// post calls each live observer's method of that name, through SendMessage, with the notification.
// It lives on an object of the scene, so a scene load forgets the observers.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NotificationCenterNamespace { }

public class NotificationCenter : MonoBehaviour
{
    static NotificationCenter defaultCenter;
    readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                defaultCenter = new GameObject("Default Notification Center").AddComponent<NotificationCenter>();
            }
            return defaultCenter;
        }
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<Component>();
        }
        if (!observers[name].Contains(observer))
        {
            observers[name].Add(observer);
        }
    }

    public void PostNotification(Component sender, string name, Hashtable data = null)
    {
        if (!observers.ContainsKey(name))
        {
            return;
        }
        Notification note = new Notification { sender = sender, name = name, data = data };
        foreach (Component observer in observers[name].ToArray())
        {
            if (observer != null)
            {
                observer.SendMessage(name, note);
            }
        }
    }

    public class Notification
    {
        public Component sender;
        public string name;
        public Hashtable data;
    }
}
