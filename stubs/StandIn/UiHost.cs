// Stand-in host helper (not a Unity type): a player's click on a UI Button.
using System;
using UnityEngine.EventSystems;

namespace StandIn
{
    public static class Ui
    {
        // As the event system delivers it: an exception in a handler is logged, not thrown.
        public static void Click(UnityEngine.UI.Button b)
        {
            if (b == null) throw new ArgumentNullException("b");
            try
            {
                b.OnPointerClick(new PointerEventData(EventSystem.current));
            }
            catch (Exception e)
            {
                Host.LogException(e, "Button.onClick");
            }
        }
    }
}
