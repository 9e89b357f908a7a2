// Stand-in for the NotificationCenter asset (a by-name message board): observers register a method
// name, and a posted notification calls that method on every live observer registered for it, the way
// SendMessage would: with the Notification when the method takes one, with no argument otherwise.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class NotificationCenter
{
    static NotificationCenter defaultCenter;
    public static NotificationCenter DefaultCenter
    {
        get { return defaultCenter ?? (defaultCenter = new NotificationCenter()); }
    }

    readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public void AddObserver(Component observer, string name)
    {
        if (observer == null || string.IsNullOrEmpty(name)) return;
        List<Component> list;
        if (!observers.TryGetValue(name, out list)) observers[name] = list = new List<Component>();
        if (!list.Contains(observer)) list.Add(observer);
    }

    public void PostNotification(Component sender, string name)
    {
        PostNotification(new Notification(sender, name));
    }

    public void PostNotification(Component sender, string name, Hashtable data)
    {
        PostNotification(new Notification(sender, name, data));
    }

    public void PostNotification(Notification notification)
    {
        if (notification == null || notification.name == null) return;
        List<Component> list;
        if (!observers.TryGetValue(notification.name, out list)) return;

        // Destroyed observers compare equal to null and are dropped; the copy lets an observer
        // register or be destroyed while the notification is going round.
        list.RemoveAll(o => o == null);
        foreach (var observer in list.ToArray())
        {
            if (observer == null) continue;
            // Like SendMessage, an inactive object gets nothing (it stays registered).
            if (!observer.gameObject.activeInHierarchy) continue;
            Deliver(observer, notification);
        }
    }

    static void Deliver(Component observer, Notification notification)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (var type = observer.GetType(); type != null; type = type.BaseType)
        {
            foreach (var method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
            {
                if (method.Name != notification.name) continue;
                var parameters = method.GetParameters();
                object[] args;
                if (parameters.Length == 0) args = new object[0];
                else if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(Notification)))
                    args = new object[] { notification };
                else continue;
                try
                {
                    method.Invoke(observer, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
        Debug.LogError("NotificationCenter: " + observer.GetType().Name + " has no method " + notification.name
            + "() or " + notification.name + "(Notification)");
    }
}

public class Notification
{
    public Component sender;
    public string name;
    public Hashtable data;

    public Notification(Component sender, string name)
    {
        this.sender = sender;
        this.name = name;
    }

    public Notification(Component sender, string name, Hashtable data)
    {
        this.sender = sender;
        this.name = name;
        this.data = data;
    }
}
