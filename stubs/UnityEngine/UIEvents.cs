// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.EventSystems): events, the event system and pointer data.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public partial class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            if (call == null) throw new ArgumentNullException("call");
            _calls.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in _calls.ToArray()) call();
        }
    }

    public partial class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            if (call == null) throw new ArgumentNullException("call");
            _calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in _calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public abstract partial class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }

    public partial class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> StandInEnabled = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                // The system enabled or assigned last is current here, while Unity keeps the first
                // enabled one current, and setting an unknown system there logs an error instead
                // of adding it.
                for (int i = StandInEnabled.Count - 1; i >= 0; i--)
                    if (StandInEnabled[i] != null) return StandInEnabled[i];
                return null;
            }
            set
            {
                if (value == null) return;
                StandInEnabled.Remove(value);
                StandInEnabled.Add(value);
            }
        }

        internal static void StandInReset()
        {
            StandInEnabled.Clear();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            StandInEnabled.Remove(this);
            StandInEnabled.Add(this);
        }

        protected override void OnDisable()
        {
            StandInEnabled.Remove(this);
            base.OnDisable();
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        public bool IsPointerOverGameObject(int pointerId)
        {
            // pointerId is ignored, and every active graphic in the scene is hit-tested at the
            // mouse position, while Unity checks that pointer's last raycast.
            Vector3 p = Input.mousePosition;
            foreach (var go in StandIn.Host.SceneObjects)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (var g in go.GetComponents<UnityEngine.UI.Graphic>())
                    if (g.StandInHit(p.x, p.y)) return true;
            }
            return false;
        }
    }

    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public partial class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }
    }

    public partial struct RaycastResult
    {
    }
}
