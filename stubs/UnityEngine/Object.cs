// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform, coroutines, attributes): a plain in-memory scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine;

public class Object
{
	[NonSerialized] string n;
	[NonSerialized] internal bool dead;
	public virtual string name { get => n; set => n = value; }
	internal virtual bool Gone => dead;

	// As in Unity, a destroyed Object equals null.
	public static bool operator ==(Object a, Object b)
	{
		bool x = a is null || a.Gone, y = b is null || b.Gone;
		return x || y ? x && y : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => !(o is null || o.Gone);

	public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
	public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
	public static Object Instantiate(Object original) => Clone(original, null);

	static Object Clone(Object o, Transform parent)
	{
		var g = Of(o);
		if (g is null)
		{
			var c = (Object)o.MemberwiseClone();
			c.name += "(Clone)";
			return c;
		}
		var map = new Dictionary<Object, Object>();
		var r = Copy(g, null, map);
		r.name += "(Clone)";
		r.transform.Attach(parent);
		foreach (var (a, b) in map)
			if (a is Component) Assets.CopyFields(a, b, map);
		r.Wake();
		return map[o];
	}

	// New objects and new components (constructors run); fields are copied afterwards.
	static GameObject Copy(GameObject g, Transform p, Dictionary<Object, Object> map)
	{
		var c = new GameObject(g.name, true) { activeSelf = g.activeSelf };
		map[g] = c;
		map[g.transform] = c.transform;
		c.transform.Attach(p);
		foreach (var x in g.comps.Skip(1)) map[x] = c.Add(x.GetType());
		foreach (var k in g.transform.kids.ToArray()) Copy(k.gameObject, c.transform, map);
		return c;
	}

	public static void Destroy(Object o)
	{
		// Destroy acts at once here: OnDestroy runs and the object compares equal to null straight
		// away, while Unity waits until after the current Update loop.
		if (o is GameObject g) g.Kill(true);
		else if (o is Component c && c is not Transform && !c.Gone)
		{
			if (c is MonoBehaviour m && m.awoken) m.Call("OnDestroy");
			c.go.comps.Remove(c);
			c.dead = true;
		}
		else if (o is not null) o.dead = true;
	}

	static GameObject Of(Object o) => o as GameObject ?? (o as Component)?.gameObject;
	public static void DontDestroyOnLoad(Object o) => Of(o).keep = true;

	public static T FindObjectOfType<T>() where T : Object =>
		Engine.objs.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).OfType<T>().FirstOrDefault();
}

public sealed class GameObject : Object
{
	internal readonly List<Component> comps = new();
	internal bool inScene, keep, dying;
	public Transform transform { get; }
	public bool activeSelf { get; internal set; } = true;

	public GameObject(string name = "New Game Object") : this(name, true) { }

	// A scene object is registered with the frame loop; an asset (a placeholder prefab) is not.
	internal GameObject(string n, bool scene)
	{
		name = n;
		inScene = scene;
		// Every object carries a RectTransform here, so casting transform to RectTransform always
		// works; in Unity a plain object has a plain Transform.
		transform = (Transform)Add(typeof(RectTransform));
		if (scene) Engine.objs.Add(this);
	}

	public GameObject gameObject => this;
	public bool activeInHierarchy => activeSelf && (transform.p is null || transform.p.gameObject.activeInHierarchy);

	/// <summary>
	/// No OnEnable or OnDisable message is ever sent; turning an object on only wakes scripts not
	/// yet awake.
	/// </summary>
	public void SetActive(bool value)
	{
		if (activeSelf == value) return;
		activeSelf = value;
		if (value) Wake();
	}

	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
	internal Component Get(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	public Component AddComponent(Type t)
	{
		var c = Add(t);
		Wake();
		return c;
	}

	internal Component Add(Type t)
	{
		var c = (Component)Activator.CreateInstance(t, true);
		c.go = this;
		comps.Add(c);
		return c;
	}

	/// <summary>
	/// Matches the whole name only; a path with slashes, which Unity's GameObject.Find follows,
	/// finds nothing here.
	/// </summary>
	public static GameObject Find(string name) => Engine.objs.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

	/// <summary>
	/// A missing receiver is silently skipped, where Unity's default logs an error.
	/// </summary>
	public void SendMessage(string methodName) { foreach (var m in GetComponents<MonoBehaviour>()) m.Call(methodName); }

	// Awake, as Unity calls it: once, when a scene object is first active in the hierarchy.
	internal void Wake()
	{
		if (!inScene || !activeInHierarchy) return;
		foreach (var m in GetComponents<MonoBehaviour>())
			if (!m.awoken && !m.Gone) { m.awoken = true; m.Call("Awake"); }
		foreach (var k in transform.kids.ToArray()) k.gameObject.Wake();
	}

	IEnumerable<GameObject> Tree() => transform.kids.SelectMany(k => k.gameObject.Tree()).Prepend(this);

	internal void Kill(bool messages)
	{
		if (dead || dying) return;
		var all = Tree().ToList();
		foreach (var g in all) g.dying = true;
		if (messages)
			foreach (var m in all.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToArray())
				if (m.awoken) m.Call("OnDestroy");
		foreach (var g in all) g.dead = true;
		Engine.objs.RemoveAll(g => g.dead);
		transform.p?.kids.Remove(transform);
	}
}

public class Component : Object
{
	[NonSerialized] internal GameObject go;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go.name; set => go.name = value; }
	internal override bool Gone => dead || go.dead;
	public T GetComponent<T>() => go.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled { get; set; } = true; }

public class MonoBehaviour : Behaviour
{
	[NonSerialized] internal bool awoken, started;
	static readonly Dictionary<(Type, string), MethodInfo> methods = new();

	public Coroutine StartCoroutine(IEnumerator routine)
	{
		var c = new Coroutine { o = this, e = routine };
		Engine.cos.Add(c);
		c.Next();
		return c;
	}

	// A message (Awake, Start, OnTriggerEnter2D...), public or not, on the script's type or a base type.
	internal void Call(string name, Collider2D other = null)
	{
		var k = (GetType(), name);
		if (!methods.TryGetValue(k, out var mi))
		{
			var args = other is null ? Type.EmptyTypes : new[] { typeof(Collider2D) };
			for (var t = GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
				mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
			methods[k] = mi;
		}
		mi?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, other is null ? null : new object[] { other }, null);
	}
}

public class Transform : Component
{
	[NonSerialized] internal Transform p;
	internal readonly List<Transform> kids = new();
	public Vector3 localPosition { get; set; }
	public Vector3 localScale { get; set; } = Vector3.one;
	// Only the rotation's own angles are kept: no rotation or scale enters the position math.
	public Quaternion rotation { get; set; }
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	/// <summary>
	/// Always world z, whatever the rotation, unlike Unity's forward.
	/// </summary>
	public Vector3 forward => Vector3.forward;
	public Vector3 position
	{
		get => p is null ? localPosition : p.position + localPosition;
		set => localPosition = p is null ? value : value - p.position;
	}
	public Transform parent { get => p; set => SetParent(value); }

	public void SetParent(Transform parent, bool worldPositionStays = true)
	{
		var w = position;
		Attach(parent);
		if (worldPositionStays) position = w;
	}

	internal void Attach(Transform np) { p?.kids.Remove(this); p = np; np?.kids.Add(this); }

	public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
}

public class RectTransform : Transform
{
	public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
	public Vector2 sizeDelta { get; set; }
}

public sealed class Coroutine
{
	internal MonoBehaviour o;
	internal IEnumerator e;
	internal float wake;
	internal int frame;
	internal bool done;

	internal void Next()
	{
		frame = Engine.frame;
		if (!e.MoveNext()) done = true;
		else wake = e.Current is WaitForSeconds w ? Time.time + w.s : 0;
	}

	// Resumes once a frame after the one it last ran in; ends with its object, as in Unity.
	internal void Tick()
	{
		if (done) return;
		if (!o || !o.gameObject.activeInHierarchy) done = true;
		else if (frame != Engine.frame && Time.time + 1e-4f >= wake) Next();
	}
}

public class WaitForSeconds(float seconds) { internal float s = seconds; }

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
