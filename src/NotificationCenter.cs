/*
 * The game's message bus. A component registers under a name with AddObserver; posting that name
 * calls, on each registered component, the method of the same name declared on its class (public
 * or private), taking either one Notification or nothing. A class without such a method is skipped.
 * Delivery is synchronous, in registration order, over a copy of the list, so handlers may post
 * again or register new observers. Destroyed observers are dropped, observers on inactive objects
 * are skipped, disabled components still receive. One instance serves the whole run: it is a plain
 * object, so the registry survives scene loads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class NotificationCenter
{
    private static NotificationCenter defaultCenter;

    // name -> observers, in registration order
    private Dictionary<string, List<Component>> notifications = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        List<Component> observers;
        if (!notifications.TryGetValue(name, out observers))
        {
            observers = new List<Component>();
            notifications.Add(name, observers);
        }

        for (int i = 0; i < observers.Count; i++)
        {
            if (ReferenceEquals(observers[i], observer))
            {
                return;
            }
        }
        observers.Add(observer);
    }

    public void PostNotification(Component aSender, string aName)
    {
        PostNotification(aSender, aName, null);
    }

    public void PostNotification(Component aSender, string aName, object aData)
    {
        PostNotification(new Notification(aSender, aName, aData));
    }

    private void PostNotification(Notification aNotification)
    {
        if (string.IsNullOrEmpty(aNotification.name))
        {
            return;
        }

        List<Component> observers;
        if (!notifications.TryGetValue(aNotification.name, out observers))
        {
            return;
        }

        // Drop observers whose object has been destroyed (Unity's fake null).
        observers.RemoveAll(observer => observer == null);

        Component[] snapshot = observers.ToArray();
        for (int i = 0; i < snapshot.Length; i++)
        {
            Component observer = snapshot[i];

            // An earlier handler may have destroyed or deactivated it.
            if (observer == null)
            {
                observers.RemoveAll(o => ReferenceEquals(o, observer));
                continue;
            }
            if (!observer.gameObject.activeInHierarchy)
            {
                continue;
            }

            MethodInfo method = FindHandler(observer.GetType(), aNotification.name);
            if (method == null)
            {
                continue;
            }

            object[] args = method.GetParameters().Length == 1 ? new object[] { aNotification } : null;
            method.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    // The most derived method of that name taking one Notification or nothing.
    private MethodInfo FindHandler(Type type, string name)
    {
        MethodInfo found = null;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && found == null; t = t.BaseType)
        {
            MethodInfo withoutParameter = null;
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(Notification))
                {
                    found = m;
                    break;
                }
                if (parameters.Length == 0)
                {
                    withoutParameter = m;
                }
            }
            if (found == null)
            {
                found = withoutParameter;
            }
        }

        return found;
    }
}
