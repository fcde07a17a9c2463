// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// Plain and small: what the game's scripts call, working as Unity's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Mimics Unity's object model: a game object's first component is its Transform, and world
	/// position and rotation come from walking parent links. Instantiate copies a whole game object
	/// tree, maps each original to its copy, then points every component field or Object array that
	/// referred into the tree at the copies, before the copy enters the scene and its components
	/// are woken through Engine.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objname = "";

		public virtual string name { get { return objname; } set { objname = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal Object CloneShallow() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, true); }

		static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
		{
			if(original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if(go == null && comp == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go != null ? go : comp.gameObject;
			Vector3 pos = place ? position : source.transform.position;
			Quaternion rot = place ? rotation : source.transform.rotation;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = source.CloneTree(null, map);
			clone.name = source.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
				if(pair.Value is Component) Remap((Component)pair.Value, map);
			clone.transform.position = pos;
			clone.transform.rotation = rot;
			clone.Enter(true);
			return go != null ? clone : map[comp];
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for(Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					if((object)o != null && map.ContainsKey(o)) f.SetValue(c, map[o]);
					else if(v is Object[])
					{
						Object[] arr = (Object[])((Array)v).Clone();
						for(int i = 0; i < arr.Length; i++)
							if((object)arr[i] != null && map.ContainsKey(arr[i])) arr[i] = map[arr[i]];
						f.SetValue(c, arr);
					}
				}
		}

		public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		bool selfActive = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			inScene = !Engine.MakingPrefab;
			if(inScene) Engine.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			c.name = name;
			components.Add(c);
			if(inScene) Engine.Awake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in components)
				if(type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponentInChildren(Type type)
		{
			if(!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if(c != null) return c;
			foreach(Transform t in transform)
			{
				c = t.gameObject.GetComponentInChildren(type);
				if(c != null) return c;
			}
			return null;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, false); }
		public void BroadcastMessage(string methodName) { Engine.Send(this, methodName, null, false, true); }
		public void BroadcastMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true); }

		/// <summary>
		/// Only whole names are compared, so a name containing '/' is not read as a hierarchy path,
		/// as Unity does.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.Objects())
				if(go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// Any tag is accepted, and an undefined one gives null here, unlike Unity, which throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach(GameObject go in Engine.Objects()) if(go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = (GameObject)CloneShallow();
			map[this] = clone;
			clone.inScene = false;
			clone.components = new List<Component>();
			foreach(Component c in components)
			{
				Component cc = (Component)c.CloneShallow();
				cc.go = clone;
				cc.started = false;
				cc.awoken = false;
				cc.routines = new List<Engine.Routine>();
				if(cc is Transform) ((Transform)cc).children = new List<Transform>();
				if(cc is Animation) ((Animation)cc).CopyClips();
				if(cc is Renderer) ((Renderer)cc).CopyMaterial();
				clone.components.Add(cc);
				map[c] = cc;
			}
			clone.transform.parentT = parent;
			if(parent != null) parent.children.Add(clone.transform);
			foreach(Transform t in transform.children) t.gameObject.CloneTree(clone.transform, map);
			return clone;
		}

		internal void Enter(bool awake)
		{
			inScene = true;
			Engine.Add(this);
			if(awake) foreach(Component c in components.ToArray()) Engine.Awake(c);
			foreach(Transform t in transform.children.ToArray()) t.gameObject.Enter(awake);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool started, awoken;
		internal List<Engine.Routine> routines = new List<Engine.Routine>();

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if(go != null) go.name = value; else base.name = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if(parentT != null) parentT.children.Remove(this);
				parentT = value;
				if(value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.position + parentT.rotation * localPos; }
			set { localPos = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformPoint(Vector3 p) { return Quaternion.Inverse(rotation) * (p - position); }

		public void Translate(Vector3 d) { Translate(d, Space.Self); }
		public void Translate(Vector3 d, Space space) { position += space == Space.World ? d : rotation * d; }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space space) { Rotate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if(space == Space.Self) localRotation = localRot * q;
			else rotation = q * rotation;
		}
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if(d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}
		/// <summary>
		/// The up vector is ignored here, unlike Unity, which uses it to set the roll of the
		/// result.
		/// </summary>
		public void LookAt(Vector3 target, Vector3 up) { LookAt(target); }
	}

	public enum Space { World, Self }
}

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds no required component here, unlike Unity,
		/// which adds it along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
