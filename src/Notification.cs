/*
 * One posted notification: its name and an optional payload. Handlers read data and
 * cast it to what the poster sent (int, string, bool, GameObject, Vector3 or List<Vector3>).
 */
using UnityEngine;

public class Notification
{
    public string name;
    public object data;

    public Notification(Component aSender, string aName, object aData)
    {
        name = aName;
        data = aData;
    }
}
