/*
 * Checks which listeners a posted notification reaches. Each Listener registers in Awake, and the
 * test expects delivery only to active ones, including their private handler methods.
 */
using UnityEngine;
using StandIn;
using Xunit;

public class Listener : MonoBehaviour
{
    public string Got;
    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "Plain");
        NotificationCenter.DefaultCenter().AddObserver(this, "WithData");
        // The second registration is expected not to cause a second delivery: "7;" appears only
        // once in "plain;7;".
        NotificationCenter.DefaultCenter().AddObserver(this, "WithData");
    }
    void Plain() { Got += "plain;"; }
    void WithData(Notification noti) { Got += noti.data + ";"; }
}

public class RulesTests : GameTest
{
    [Fact]
    public void Notification_ReachesPrivateHandlers_NotInactiveOrDestroyed()
    {
        var a = Add<Listener>("A");
        var off = Add<Listener>("Off");
        var gone = Add<Listener>("Gone");
        off.gameObject.SetActive(false);
        Object.Destroy(gone.gameObject);
        // The step lets the deactivation and Unity's end-of-frame destroy take effect before
        // anything is posted.
        Host.Step();
        Post("Plain");
        Post("WithData", 7);
        Assert.Equal("plain;7;", a.Got);
        Assert.Equal("", off.Got);
        a.enabled = false;
        Post("Plain");
        Assert.Equal("plain;7;plain;", a.Got);
    }
}
