// Stand-in for the Unity engine (UnityEngine.UI): graphics, images, texts, buttons, toggles, sliders and raycasters.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        private Material _material = new Material();

        public virtual Color color { get; set; } = Color.white;

        public virtual Material material
        {
            get
            {
                if (_material == null) _material = new Material();
                return _material;
            }
            set { _material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            _material = new Material(_material);
        }

        // The nearest Canvas on this object or above it, or null.
        internal Canvas StandInCanvas()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null) return c;
            }
            return null;
        }

        // §7 hit test: enabled, active, under an enabled Canvas, and its centred rectangle
        // (world x,y as screen pixels, sizeDelta times lossy scale) holds the screen point.
        internal bool StandInHit(float x, float y)
        {
            if (!IsActive()) return false;
            var canvas = StandInCanvas();
            if (canvas == null || !canvas.enabled || !canvas.gameObject.activeInHierarchy) return false;
            var rt = transform as RectTransform;
            if (rt == null) return false;
            Vector3 pos = rt.position;
            Vector3 scale = rt.lossyScale;
            float w = Math.Abs(rt.sizeDelta.x * scale.x);
            float h = Math.Abs(rt.sizeDelta.y * scale.y);
            return x >= pos.x - w / 2f && x <= pos.x + w / 2f && y >= pos.y - h / 2f && y <= pos.y + h / 2f;
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }

    public partial class Text : MaskableGraphic
    {
        private string _text = "";

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }

    public partial class Image : MaskableGraphic
    {
        private Sprite _sprite;
        private float _fillAmount = 1f;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        // As Unity: the native size is the sprite's own rectangle in texture pixels.
        public virtual void SetNativeSize()
        {
            var rt = rectTransform;
            if (_sprite == null || rt == null) return;
            Rect r = _sprite.rect;
            rt.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    public partial class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            // Unity also returns false when a parent CanvasGroup blocks interaction; this stub
            // checks only the flag.
            return _interactable;
        }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        public partial class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so a click with any mouse button counts, while Unity reacts
            // only to the left button.
            if (!IsActive() || !IsInteractable()) return;
            _onClick.Invoke();
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            _onClick = new ButtonClickedEvent();
        }
    }

    public partial class Toggle : Selectable
    {
        public partial class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            onValueChanged = new ToggleEvent();
        }
    }

    public partial class Slider : Selectable
    {
        private float _value;

        public virtual float value
        {
            get { return _value; }
            // Unity clamps to minValue and maxValue, which default to 0 and 1, and raises
            // onValueChanged; this stub has a fixed range and no event.
            set { _value = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }

    public partial class ScrollRect : UIBehaviour
    {
    }

    public partial class CanvasScaler : UIBehaviour
    {

        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public partial class GraphicRaycaster : UIBehaviour
    {
        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || eventData == null || resultAppendList == null) return;
            Vector2 p = eventData.position;
            var hits = new List<Graphic>();
            foreach (var g in canvas.GetComponentsInChildren<Graphic>())
                if (g.StandInCanvas() == canvas && g.StandInHit(p.x, p.y)) hits.Add(g);
            for (int i = hits.Count - 1; i >= 0; i--)
                resultAppendList.Add(new RaycastResult());
        }
    }
}
