// Stand-in for the Unity engine: textures (a real PNG encoder for blank pixels), sprites, audio
// that prints what plays, and an Animator that keeps its state and can end with an event.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Format and mipChain are ignored: the texture keeps only its size and holds no pixel
        /// data, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
        }

        // There is no renderer: the screen reads back blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>
        /// The PNG is always 8-bit RGB with every pixel zero, whatever the format, while Unity
        /// encodes the texture's real pixels and keeps an alpha channel for RGBA32.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            Put(header, 0, width);
            Put(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) z.Write(new byte[1 + 3 * width]);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var n = new byte[4];
            Put(n, 0, data.Length);
            s.Write(n);
            s.Write(body);
            Put(n, 0, (int)~crc);
            s.Write(n);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside the " + texture.width + "x" + texture.height + " texture");
                return null;
            }
            return new Sprite { name = texture.name, texture = texture, rect = rect };
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;
        public void Play() => Console.WriteLine("[audio] " + name + " plays " + clip?.name + " (volume " + volume + (loop ? ", loop)" : ")"));
        public void PlayOneShot(AudioClip shot) => Console.WriteLine("[audio] " + name + " plays " + shot?.name + " (volume " + volume + ")");
    }

    public class Animator : Behaviour
    {
        public string state;
        // Host: states with a length and an end event (a method sent to this object), played in
        // scaled or unscaled time.
        public readonly Dictionary<string, (float length, string endEvent, bool unscaled)> clips = new Dictionary<string, (float, string, bool)>();
        int played;

        public void Play(string stateName)
        {
            state = stateName;
            int id = ++played;
            if (!clips.TryGetValue(stateName, out var clip)) return;
            float elapsed = 0;
            Engine.tickers.Add(() =>
            {
                if (id != played || !gameObject.activeInHierarchy) return false;
                elapsed += clip.unscaled ? Engine.step : Time.deltaTime;
                if (elapsed < clip.length) return true;
                SendMessage(clip.endEvent);
                return false;
            });
        }
    }
}
