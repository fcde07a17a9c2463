// Stand-in for Unity's built-in components and assets (UnityEngine): cameras, the character
// controller on the scene's ground, animations with clip events, text meshes, renderers, and art
// (textures, fonts, materials) as empty named objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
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

	public enum CollisionFlags { None = 0, Below = 4 }

	public class Collider : Component
	{
		public bool detectCollisions = true;
	}

	// Moves its transform; grounded at or below the scene's ground (Engine.GroundY).
	public class CharacterController : Collider
	{
		bool grounded;
		float fall;

		public bool isGrounded { get { return grounded; } }

		/// <summary>
		/// This Move meets only the flat ground at Engine.GroundY and passes through everything
		/// else, unlike Unity's, which stops at any collider.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			grounded = p.y <= Engine.GroundY;
			if(grounded) p.y = Engine.GroundY;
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

	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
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
		public float speed = 1, time;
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
				// A missing name adds an empty clip in this stub; Unity returns null.
				if(!states.TryGetValue(name, out s)) { AddClip(new AnimationClip { name = name }, name); s = states[name]; }
				return s;
			}
		}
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
		public void CrossFade(string name) { if(playing == null || playing.name != name || !playing.enabled) Play(name); }
		/// <summary>
		/// The fade time is ignored and the switch is instant here, where Unity blends over that
		/// time.
		/// </summary>
		public void CrossFade(string name, float fade) { CrossFade(name); }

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
				// PingPong wraps like Loop in this stub instead of playing back and forth as in
				// Unity.
				if(w == WrapMode.Loop || w == WrapMode.PingPong) s.time -= s.length;
				else if(w != WrapMode.ClampForever) s.enabled = false;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Font : Object
	{
		public Material material;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Material() { }
		public Material(Material other) { name = other.name; color = other.color; mainTexture = other.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		/// <summary>
		/// Unity's material getter makes a copy for this renderer; this stub returns the shared
		/// one, so edits reach every renderer that shares it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		internal void CopyMaterial() { if(sharedMaterial != null) sharedMaterial = new Material(sharedMaterial); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : GUIElement { }

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class AudioSource : Behaviour { }

	public class WWW { }

}
