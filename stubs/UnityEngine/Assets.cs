// Stand-in for the Unity engine's components and assets that the scripts touch (camera, rigidbody,
// terrain, audio, sprites, textures, text assets, WWW, coroutine yields). There is no renderer, physics
// or sound here: audio is printed, WWW is a real HTTP GET.
using System;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera"); }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
    }

    public class Collision
    {
    }

    public class TerrainData
    {
        public Vector3 size;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log(name + " plays " + clip?.name);
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Debug.Log(name + " plays " + oneShot?.name + " at " + volumeScale);
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture is dropped; Unity's sprite keeps it as its texture.
            return new Sprite { rect = rect };
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public sealed class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A GET done when it is made (the client honours http_proxy); a failure leaves it empty.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly byte[] _bytes = new byte[0];

        public WWW(string url)
        {
            try
            {
                // Blocks until done, unlike Unity's WWW, which downloads in the background.
                _bytes = _client.GetByteArrayAsync(url).Result;
            }
            catch (Exception e)
            {
                Debug.Log("WWW " + url + ": " + e.GetBaseException().Message);
            }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(_bytes); }
        }

        /// <summary>Sized from the PNG header.</summary>
        public Texture2D texture
        {
            // Only width and height are read, with no pixels, where Unity decodes the image.
            get { return new Texture2D(ReadInt(16), ReadInt(20), TextureFormat.DXT1, false); }
        }

        int ReadInt(int at)
        {
            return _bytes.Length < at + 4 ? 0 : _bytes[at] << 24 | _bytes[at + 1] << 16 | _bytes[at + 2] << 8 | _bytes[at + 3];
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.width = ReadInt(16);
            tex.height = ReadInt(20);
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Analytics
{
    using System.Collections.Generic;

    /// <summary>An analytics service: each event is printed.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
