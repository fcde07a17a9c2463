// Stand-in for Unity's built-in components and assets (UnityEngine): cameras, the character
// controller on the scene's ground, animations with clip events, text meshes, renderers, and art
// (textures, fonts, materials, meshes) as empty named objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor;
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? (Camera)go.GetComponent(typeof(Camera)) : null;
			}
		}
		public static Camera mainCamera { get { return main; } }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public bool detectCollisions = true;
	}

	// Moves its transform; grounded at or below the scene's ground (Engine.GroundY).
	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f, slopeLimit = 45, stepOffset = 0.3f;
		public Vector3 center;
		public Vector3 velocity;
		bool grounded;
		float fall;

		public bool isGrounded { get { return grounded; } }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			grounded = p.y <= Engine.GroundY;
			if(grounded) p.y = Engine.GroundY;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			transform.position = p;
			return grounded ? CollisionFlags.Below : CollisionFlags.None;
		}

		public bool SimpleMove(Vector3 speed)
		{
			fall = grounded ? 0 : fall + 9.81f * Time.deltaTime;
			Move(new Vector3(speed.x, -fall, speed.z) * Time.deltaTime);
			return grounded;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1, time, weight;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	// Plays one clip at a time; a clip's events are sent by SendMessage when its time reaches them.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;

		public void AddClip(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState();
			s.name = name;
			s.clip = c;
			s.wrapMode = c.wrapMode;
			states[name] = s;
			if(clip == null) clip = c;
		}
		internal void CopyClips()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach(KeyValuePair<string, AnimationState> p in states)
			{
				AnimationState s = new AnimationState();
				s.name = p.Key; s.clip = p.Value.clip; s.wrapMode = p.Value.wrapMode; s.speed = p.Value.speed;
				copy[p.Key] = s;
			}
			states = copy;
			playing = null;
		}
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if(!states.TryGetValue(name, out s)) { AddClip(new AnimationClip { name = name }, name); s = states[name]; }
				return s;
			}
		}
		public bool isPlaying { get { return playing != null && playing.enabled; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if(playing != null) playing.enabled = false;
			playing = s;
			s.time = 0;
			s.enabled = true;
			return true;
		}
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { if(playing == null || playing.name != name || !playing.enabled) Play(name); }
		public void CrossFade(string name, float fade) { CrossFade(name); }
		public void CrossFade(string name, float fade, PlayMode mode) { CrossFade(name); }
		public bool IsPlaying(string name) { return playing != null && playing.enabled && playing.name == name; }
		public void Stop() { if(playing != null) playing.enabled = false; }
		public void Stop(string name) { if(IsPlaying(name)) Stop(); }

		void Start() { if(playAutomatically && clip != null && playing == null) Play(); }

		void Update()
		{
			if(playing == null || !playing.enabled) return;
			AnimationState s = playing;
			float before = s.time;
			s.time += Time.deltaTime * s.speed;
			foreach(AnimationEvent e in s.clip.events.ToArray())
				if(e.time >= before && e.time < s.time)
				{
					if(e.stringParameter != null) gameObject.SendMessage(e.functionName, e.stringParameter);
					else gameObject.SendMessage(e.functionName);
				}
			if(s.time >= s.length)
			{
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if(w == WrapMode.Loop || w == WrapMode.PingPong) s.time -= s.length;
				else if(w != WrapMode.ClampForever) s.enabled = false;
			}
		}
	}

	public enum PlayMode { StopSameLayer, StopAll }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public float characterSize = 1;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object
	{
		public Material material;
	}

	public class Mesh : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Material other) { name = other.name; color = other.color; mainTexture = other.mainTexture; }
		public void SetColor(string prop, Color c) { color = c; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public Material sharedMaterial = new Material();
		public Material[] materials = new Material[0];
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		internal void CopyMaterial() { if(sharedMaterial != null) sharedMaterial = new Material(sharedMaterial); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh; }

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.gray;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Material material = new Material();
		public int fontSize;
	}

	public class ParticleEmitter : Component
	{
		public bool emit, enabled = true;
		public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class WWW
	{
		public string url, error = "offline", text = "";
		public bool isDone = true;
		public Texture2D texture;
		public WWW(string url) { this.url = url; }
	}
}
