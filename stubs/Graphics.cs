// Stand-in for Unity's rendering, animation, resources and UI types: they keep the state the scripts set; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        System.Drawing.Color fill = System.Drawing.Color.Black;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

        // Nothing is rendered here: the screen reads back as a plain grey.
        public void ReadPixels(Rect source, int destX, int destY) => fill = System.Drawing.Color.Gray;
        public void Apply() { }

        /// <summary>
        /// Encodes one flat colour, black until ReadPixels is called and grey after, rather than
        /// the texture's own pixels as Unity does.
        /// </summary>
        public byte[] EncodeToJPG()
        {
            using (var bmp = new System.Drawing.Bitmap(width, height))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(fill);
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        public IntPtr GetNativeTexturePtr() => new IntPtr(1);
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, name = "capture" };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material material = new Material("default");
        public Material[] materials = new Material[0];
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing, whereas Unity copies source into dest.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest) { }
    }

    public class AudioSource : Behaviour { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    // No animation assets: the state stays as last played.
    public class Animator : Behaviour
    {
        public string state = "";
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
    }

    public static class Resources
    {
        public static string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

        /// <summary>
        /// Loads only a Sprite with a matching .png in folder; every other type gives null here,
        /// whereas Unity loads any asset type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite) && File.Exists(Path.Combine(folder, path + ".png")))
                return new Sprite { name = path } as T;
            return null;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Caching
    {
        public static bool ready => true;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 velocity;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        /// <summary>
        /// Returns Input.held, not whether a UI object is under the pointer as in Unity.
        /// </summary>
        public bool IsPointerOverGameObject() => Input.held;
    }
}
