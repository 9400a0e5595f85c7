// Stand-in for the game engine's art and sound: placeholders with names. Nothing is drawn or heard;
// materials keep their colours and textures, and an AudioSource keeps the clips it played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color { get; set; } = Color.white;
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
        public void SetTextureScale(string name, Vector2 value) { } // tiling only matters when drawn

        internal Material Clone()
        {
            Material copy = (Material)Copy();
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class Renderer : Component
    {
        public Material[] materials { get; set; } = { new Material() };
        public Material material { get { return materials[0]; } set { materials[0] = value; } }

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.materials = materials.Select(m => m.Clone()).ToArray();
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        // Names and volumes of the clips played while not muted, for the host to read.
        public List<KeyValuePair<string, float>> Played { get; } = new List<KeyValuePair<string, float>>();

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!mute) Played.Add(new KeyValuePair<string, float>(clip.name, volume * volumeScale));
        }
    }
}
