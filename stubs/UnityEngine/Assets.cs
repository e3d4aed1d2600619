// Stands in for Unity's assets and device components: textures, material, font, audio, camera, particles, colliders (blank placeholders).
namespace UnityEngine
{
	public class Texture : Object
	{
		protected Texture()
		{
		}
	}

	public enum TextureFormat
	{
		ARGB32 = 5
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		// True for PNG or JPEG data, the formats Unity decodes.
		public bool LoadImage(byte[] data)
		{
			// Only the leading bytes are checked and the texture is not changed; Unity decodes the
			// data into it and resizes it.
			if (data == null || data.Length < 4) return false;
			bool png = data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47;
			bool jpeg = data[0] == 0xFF && data[1] == 0xD8;
			return png || jpeg;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
		}

		public static RenderTexture active { get; set; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		bool _playing;

		public bool isPlaying { get { return _playing; } }

		public AudioClip clip { get; set; }

		public void Play()
		{
			// isPlaying stays true until Stop; Unity's turns false when the clip ends.
			_playing = clip != null;
		}

		public void Stop()
		{
			_playing = false;
		}

		// The clips the speaker has sounded as one-shots, in order.
		public readonly System.Collections.Generic.List<AudioClip> PlayedOneShots = new System.Collections.Generic.List<AudioClip>();

		public void PlayOneShot(AudioClip clip)
		{
			PlayedOneShots.Add(clip);
		}
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture { get; set; }

		public void Render()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}

	public class Collider : Component
	{
		bool _enabled = true;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
	}

	public class BoxCollider : Collider
	{
	}
}
