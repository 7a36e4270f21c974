// Stand-in for Unity's object model: objects, game objects, components, scripts and transforms.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool dead;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.dead; }
		// As in Unity, a destroyed object equals null; two objects otherwise compare by reference.
		public static bool operator == (Object a, Object b) { return ReferenceEquals(a, null) || ReferenceEquals(b, null) ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && !this; }
		public override int GetHashCode () { return base.GetHashCode(); }

		public static void Destroy (Object o) { Destroy(o, 0); }
		public static void Destroy (Object o, float t) { if (o) Engine.destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		public static Object Instantiate (Object original) { return Engine.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static Object FindObjectOfType (System.Type type) {
			foreach (GameObject g in Engine.Live())
				foreach (Component c in g.comps)
					if (type.IsInstanceOfType(c) && !c.dead) return c;
			return null;
		}
		public static void DontDestroyOnLoad (Object o) {
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			g.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, keep, asset;
		internal List<Component> comps = new List<Component>();
		Transform t;

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) {
			this.name = name;
			t = new Transform();
			t.go = this;
			comps.Add(t);
			Engine.objects.Add(this);
		}
		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (t.parent == null || t.parent.gameObject.activeInHierarchy); } }
		// In the running scene: not destroyed, active, and not a prefab asset.
		internal bool live { get { return !dead && activeInHierarchy && !t.root.gameObject.asset; } }

		public void SetActive (bool value) {
			if (active == value) return;
			active = value;
			if (value) Engine.Wake(this);
			else Engine.StopRoutines(this);
		}
		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			Attach(c);
			return c;
		}
		internal void Attach (Component c) {
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour && live && !Engine.loading) Engine.Awaken((MonoBehaviour)c);
		}
		public T GetComponent<T> () where T : Component {
			foreach (Component c in comps) if (c is T && !c.dead) return (T)c;
			return null;
		}
		/// <summary>
		/// Components on this object itself are returned even when it is inactive, whereas Unity
		/// returns a component only from an active GameObject. Below it, only children whose own
		/// active flag is set are searched.
		/// </summary>
		public T GetComponentInChildren<T> () where T : Component {
			T found = GetComponent<T>();
			if (found) return found;
			foreach (Transform child in t.children)
				if (child.gameObject.active && (found = child.gameObject.GetComponentInChildren<T>())) return found;
			return null;
		}
		public void SendMessage (string method) { SendMessage(method, null); }
		public void SendMessage (string method, object value) {
			bool received = false;
			if (live)
				foreach (Component c in comps.ToArray()) {
					System.Reflection.MethodInfo m = Engine.Method(c, method);
					if (m == null || c.dead) continue;
					received = true;
					Engine.Call((MonoBehaviour)c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			if (!received) Engine.Error("SendMessage " + method + " has no receiver!");
		}
		/// <summary>
		/// Only an exact match on an object's name is found here, whereas Unity also reads a name
		/// holding '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject g in Engine.Live()) if (g.name == name) return g;
			return null;
		}
		/// <summary>
		/// A tag that no object carries gives null, and so does a tag that is not defined, whereas
		/// Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag (string tag) {
			foreach (GameObject g in Engine.Live()) if (g.tag == tag) return g;
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// Unity reports an error for a tag that is not defined, whereas this stub just compares
		/// the strings and returns false.
		/// </summary>
		public bool CompareTag (string t) { return go.tag == t; }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T> () where T : Component { return go.GetComponentInChildren<T>(); }
		public void SendMessage (string method) { go.SendMessage(method, null); }
		public void SendMessage (string method, object value) { go.SendMessage(method, value); }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public Animation animation { get { return go.animation; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine (string method) {
			return Engine.StartRoutine(this, method, Engine.Call(this, Engine.Method(this, method), null) as IEnumerator);
		}
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartRoutine(this, null, routine); }
		public void StopCoroutine (string method) { Engine.routines.RemoveAll(r => r.owner == this && r.name == method); }
		public void StopAllCoroutines () { Engine.routines.RemoveAll(r => r.owner == this); }
		public void Invoke (string method, float time) { InvokeRepeating(method, time, 0); }
		public void CancelInvoke (string method) { Engine.invokes.RemoveAll(t => t.owner == this && t.name == method); }
		public void InvokeRepeating (string method, float time, float rate) {
			Engine.invokes.Add(new Engine.Timed { owner = this, name = method, at = Time.time + time, rate = rate });
		}
	}

	public class Transform : Component {
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform p;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Transform parent {
			get { return p; }
			set {
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParent(value);
				position = pos;
				rotation = rot;
				Vector3 ps = p ? p.lossyScale : Vector3.one;
				ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		internal void SetParent (Transform np) {
			if (p) p.children.Remove(this);
			p = np;
			if (np) np.children.Add(this);
		}
		public Transform root { get { return p ? p.root : this; } }
		public Vector3 position { get { return p ? p.TransformPoint(lp) : lp; } set { lp = p ? p.InverseTransformPoint(value) : value; } }
		public Quaternion rotation { get { return p ? p.rotation * lr : lr; } set { lr = p ? Quaternion.Inverse(p.rotation) * value : value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return p ? Vector3.Scale(p.lossyScale, ls) : ls; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 TransformPoint (Vector3 v) {
			v = lp + lr * Vector3.Scale(ls, v);
			return p ? p.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint (Vector3 v) {
			v = Quaternion.Inverse(lr) * ((p ? p.InverseTransformPoint(v) : v) - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }
		public void LookAt (Vector3 point) {
			Vector3 d = point - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}
		/// <summary>
		/// Only direct children are matched, by exact name, whereas Unity also accepts a path with
		/// '/' to reach deeper descendants.
		/// </summary>
		public Transform Find (string name) {
			foreach (Transform c in children) if (c.name == name) return c;
			return null;
		}
		public void Translate (Vector3 v, Space relativeTo) { position += relativeTo == Space.Self ? rotation * v : v; }
	}

	public enum Space { World, Self }

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class AddComponentMenu : System.Attribute { public AddComponentMenu (string menuName) { } }
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class HideInInspector : System.Attribute { }
}
