// Stand-in for the Unity engine's UnityEngine.Material: keeps the colours, vectors, textures and floats set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        static readonly int color_id = Shader.PropertyToID("_Color"), main_tex_id = Shader.PropertyToID("_MainTex");

        Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        Dictionary<int, float> floats = new Dictionary<int, float>();

        public Shader shader;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            vectors = new Dictionary<int, Vector4>(source.vectors);
            textures = new Dictionary<int, Texture>(source.textures);
            floats = new Dictionary<int, float>(source.floats);
        }

        public Color color { get => GetColor(color_id); set => SetColor(color_id, value); }
        public Texture mainTexture { get => GetTexture(main_tex_id); set => SetTexture(main_tex_id, value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset(main_tex_id); set => SetTextureOffset(main_tex_id, value); }
        public Vector2 mainTextureScale { get => GetTextureScale(main_tex_id); set => SetTextureScale(main_tex_id, value); }

        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));
        /// <summary>
        /// True only for properties set on this material, whereas Unity answers from the shader's
        /// declared properties.
        /// </summary>
        public bool HasProperty(int id) => vectors.ContainsKey(id) || textures.ContainsKey(id) || floats.ContainsKey(id);

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int id, Color value) => vectors[id] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int id) => GetVector(id);

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int id, Vector4 value) => vectors[id] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int id)
        {
            if (vectors.TryGetValue(id, out var v)) return v;
            // A texture's tiling and offset (<name>_ST) start at scale 1, offset 0.
            return Shader.property_name(id).EndsWith("_ST") ? new Vector4(1f, 1f, 0f, 0f) : Vector4.zero;
        }

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int id, Texture value) => textures[id] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int id) => textures.TryGetValue(id, out var t) ? t : null;

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        /// <summary>
        /// Unset properties read as zero here, where Unity gives the shader's default value.
        /// </summary>
        public float GetFloat(int id) => floats.TryGetValue(id, out var f) ? f : 0f;

        int st_id(int texture_id) => Shader.PropertyToID(Shader.property_name(texture_id) + "_ST");
        public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);
        public void SetTextureOffset(int id, Vector2 value) { var v = GetVector(st_id(id)); v.z = value.x; v.w = value.y; SetVector(st_id(id), v); }
        public Vector2 GetTextureOffset(string name) => GetTextureOffset(Shader.PropertyToID(name));
        public Vector2 GetTextureOffset(int id) { var v = GetVector(st_id(id)); return new Vector2(v.z, v.w); }
        public void SetTextureScale(string name, Vector2 value) => SetTextureScale(Shader.PropertyToID(name), value);
        public void SetTextureScale(int id, Vector2 value) { var v = GetVector(st_id(id)); v.x = value.x; v.y = value.y; SetVector(st_id(id), v); }
        public Vector2 GetTextureScale(string name) => GetTextureScale(Shader.PropertyToID(name));
        public Vector2 GetTextureScale(int id) { var v = GetVector(st_id(id)); return new Vector2(v.x, v.y); }
    }
}
