// Stand-in for the Unity engine (UnityEngine): renderers, materials, sprites, textures, text assets and canvases.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        private Color _color = Color.white;
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        /// <summary>
        /// Unity offers no public parameterless Material constructor, only ones that take a shader
        /// or a source material. This one yields a white material with this fixed name.
        /// </summary>
        public Material()
        {
            name = "Default-Material";
        }

        public Material(Material source)
        {
            if (source == null) { name = "Default-Material"; return; }
            name = source.name;
            _color = source._color;
            foreach (var kv in source._textures) _textures[kv.Key] = kv.Value;
            foreach (var kv in source._offsets) _offsets[kv.Key] = kv.Value;
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public void SetTexture(string name, Texture value)
        {
            _textures[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return _offsets.TryGetValue(name, out v) ? v : new Vector2(0f, 0f);
        }
    }

    public partial class Renderer : Component
    {
        private Material[] _materials = new Material[] { new Material() };

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        /// <summary>
        /// Reading material or materials returns the stored instances without copying them. Unity
        /// instead instantiates a copy for the renderer on first access. Here a material assigned
        /// to several renderers stays shared until a clone copies it.
        /// </summary>
        public Material material
        {
            get
            {
                EnsureMaterials();
                return _materials[0];
            }
            set
            {
                EnsureMaterials();
                _materials[0] = value ?? new Material();
            }
        }

        public Material[] materials
        {
            get
            {
                EnsureMaterials();
                return (Material[])_materials.Clone();
            }
            set
            {
                _materials = value == null ? null : (Material[])value.Clone();
                EnsureMaterials();
            }
        }

        private void EnsureMaterials()
        {
            if (_materials == null || _materials.Length == 0) _materials = new Material[] { new Material() };
            for (int i = 0; i < _materials.Length; i++)
                if (_materials[i] == null) _materials[i] = new Material();
        }

        internal override void StandInAfterClone(Component original)
        {
            base.StandInAfterClone(original);
            EnsureMaterials();
            var own = new Material[_materials.Length];
            for (int i = 0; i < own.Length; i++) own[i] = new Material(_materials[i]);
            _materials = own;
        }
    }

    public partial class SpriteRenderer : Renderer
    {
        private Color _color = Color.white;

        public Sprite sprite { get; set; }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class TrailRenderer : Renderer
    {
    }

    public partial class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Length)
            {
                Debug.LogError("line point " + index + " not there");
                return;
            }
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= _positions.Length) return new Vector3(0f, 0f, 0f);
            return _positions[index];
        }
    }

    public partial class Texture : Object
    {
        internal int StandInWidth;
        internal int StandInHeight;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return StandInWidth; }
            set { throw new System.NotImplementedException(); }
        }

        public virtual int height
        {
            get { return StandInHeight; }
            set { throw new System.NotImplementedException(); }
        }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            StandInWidth = width;
            StandInHeight = height;
            name = "";
        }
    }

    public sealed partial class Sprite : Object
    {
        private Texture2D _texture;
        private Rect _rect;

        private Sprite()
        {
        }

        public Texture2D texture
        {
            get { return _texture; }
        }

        public Rect rect
        {
            get { return _rect; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new System.ArgumentNullException("texture");
            var s = new Sprite();
            s._texture = texture;
            s._rect = rect;
            s.name = "";
            return s;
        }
    }

    public partial class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text ?? "";
            name = "";
        }

        public string text
        {
            get { return _text; }
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public partial class TextMesh : Component
    {
        private string _text = "";

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    public partial class Canvas : Behaviour
    {
    }
}
