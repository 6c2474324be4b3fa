// Stand-in for Unity's UnityEngine core objects (Object, GameObject, Component, Behaviour, MonoBehaviour): the hierarchy, components and their messages, run by Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal bool destroyed;
		internal int id = nextId++;
		string name_;

		public virtual string name { get { return name_; } set { name_ = value; } }

		public override string ToString() { return name; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (IsNull(this) && other == null); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) Player.destroyQueue.Add(obj);
			else Player.Delay(t, () => Destroy(obj));
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// The root of any object's tree is kept, unlike Unity, which accepts only root objects
			// and warns for others.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

		static Object Clone(Object original, Transform parent)
		{
			if (original is GameObject) return GameObject.CloneTree((GameObject)original, parent);
			if (original is Component) {
				Component c = (Component)original;
				GameObject copy = GameObject.CloneTree(c.gameObject, parent);
				return copy.GetComponents<Component>()[Array.IndexOf(c.gameObject.GetComponents<Component>(), c)];
			}
			Object o = (Object)original.MemberwiseClone();
			o.id = nextId++;
			return o;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Player.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool keep;
		internal bool asset;
		Transform transform_;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			// Every object gets a RectTransform here, unlike Unity, which gives a plain Transform
			// to objects outside a UI.
			transform_ = new RectTransform();
			Attach(transform_);
			if (register) Player.objects.Add(this);
		}

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy {
			get { return activeSelf_ && !destroyed && (transform_.parent == null ? !asset : transform_.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string t) { return tag == t; }

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Player.objects.ToArray()) {
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.FindChild(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf_) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			bool now = activeInHierarchy;
			if (!was && now) Player.Activate(this);
			else if (was && !now) Player.Deactivate(this);
		}

		void Attach(Component c)
		{
			c.gameObject_ = this;
			c.name = name;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy && !Player.building) Player.Wake(c);
			return c;
		}

		internal Component Find(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		// 场景里缺的引擎组件：给一个空白的同类组件
		internal Component FindOrBlank(Type type)
		{
			Component c = Find(type);
			if (c != null || destroyed || !IsEngineType(type)) return c;
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			if (type == typeof(Renderer)) type = typeof(MeshRenderer);
			return type.IsAbstract || type == typeof(Transform) ? null : AddComponent(type);
		}

		static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); }

		/// <summary>
		/// For a missing engine component type, a blank one is added and returned rather than null,
		/// unlike Unity, which returns null; null still comes back for abstract types other than
		/// Collider and Renderer, and on a destroyed object.
		/// </summary>
		public T GetComponent<T>() { return (T)(object)FindOrBlank(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				found |= Messages.Call(b, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Transform t in transform.Tree(false)) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Player.Deactivate(this);
			foreach (Transform t in transform.Tree(true).Reverse()) {
				foreach (Component c in t.gameObject.components.ToArray()) {
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Messages.Call(c, "OnDestroy", null);
					c.destroyed = true;
				}
				t.gameObject.destroyed = true;
				Player.objects.Remove(t.gameObject);
			}
			transform.SetParent(null);
		}

		// Instantiate：深拷贝整棵树，引用树内对象的字段指向拷贝
		internal static GameObject CloneTree(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyNode(original, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Value is Component && !(pair.Value is Transform)) Remap((Component)pair.Value, map);
			copy.name = original.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			if (copy.activeInHierarchy && !Player.building) Player.Activate(copy);
			return copy;
		}

		static GameObject CopyNode(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelf_ = original.activeSelf_;
			copy.tag = original.tag;
			copy.layer = original.layer;
			map[original] = copy;
			Transform ot = original.transform, ct = copy.transform;
			ct.CopyFrom(ot);
			map[ot] = ct;
			foreach (Component c in original.components) {
				if (c is Transform || c.destroyed) continue;
				// MemberwiseCopy copies every field, private and unserialized ones included,
				// unlike Unity's Instantiate, which copies only serialized fields and leaves the
				// rest at their defaults.
				Component cc = (Component)c.MemberwiseCopy();
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in ot.children.ToArray()) {
				GameObject cg = CopyNode(child.gameObject, map);
				cg.transform.SetParent(ct, false);
				cg.transform.CopyFrom(child);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					Object o = v as Object;
					if (o != null && map.ContainsKey(o)) f.SetValue(c, map[o]);
					else if (v is Array && !(v is string)) {
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) {
							Object e = a.GetValue(i) as Object;
							if (e != null && map.ContainsKey(e)) a.SetValue(map[e], i);
						}
						f.SetValue(c, a);
					}
					else if (v is IList && v.GetType().IsGenericType) {
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(e is Object && map.ContainsKey((Object)e) ? map[(Object)e] : e);
						f.SetValue(c, l);
					}
				}
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject gameObject_;

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_.transform; } }
		public override string name { get { return gameObject_ == null ? base.name : gameObject_.name; } set { if (gameObject_ == null) base.name = value; else gameObject_.name = value; } }

		public bool CompareTag(string t) { return gameObject_.CompareTag(t); }
		public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(false); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject_.BroadcastMessage(methodName, value, options); }

		internal virtual object MemberwiseCopy() { return MemberwiseClone(); }

		internal override void DestroyNow()
		{
			if (destroyed || this is Transform) return;
			if (this is Behaviour && ((Behaviour)this).isActiveAndEnabled) Messages.Call(this, "OnDisable", null);
			if (this is MonoBehaviour && ((MonoBehaviour)this).awoken) Messages.Call(this, "OnDestroy", null);
			destroyed = true;
			gameObject_.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		public bool enabled {
			get { return enabled_; }
			set {
				if (enabled_ == value) return;
				enabled_ = value;
				if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy && ((MonoBehaviour)this).awoken)
					Messages.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return enabled_ && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> routines = new List<Coroutine>();
		internal List<Player.Timer> invokes = new List<Player.Timer>();

		internal override object MemberwiseCopy()
		{
			MonoBehaviour b = (MonoBehaviour)MemberwiseClone();
			b.awoken = b.started = b.destroyed = false;
			b.routines = new List<Coroutine>();
			b.invokes = new List<Player.Timer>();
			b.id = Player.NewId();
			return b;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(this, routine, methodName);
			routines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time)
		{
			Player.Timer t = new Player.Timer { method = methodName, due = Time.time + time };
			invokes.Add(t);
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(t => t.method == methodName); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Stop() { done = true; owner.routines.Remove(this); }

		internal bool Ready()
		{
			if (waitFor == null) return true;
			if (waitFor is WaitForSeconds) return Time.time >= ((WaitForSeconds)waitFor).until;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
			// Any other yielded value, such as WaitForEndOfFrame, WaitForFixedUpdate or a
			// CustomYieldInstruction, lets the coroutine resume at the next check, unlike Unity,
			// which waits for that instruction's own condition.
			return true;
		}

		internal void Step()
		{
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				more = top.MoveNext();
				if (done) return;
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
				waitFor = y;
				return;
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// 按名字找方法并调用（Unity 的消息）
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (cache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			cache[key] = m;
			return m;
		}

		internal static bool Call(Component target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) return false;
			object result;
			try {
				result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return true;
		}
	}
}
