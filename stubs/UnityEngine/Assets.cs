// Stand-in for Unity's assets (Resources, AssetBundle, TextAsset, Texture, Sprite, AudioClip) and plain components, with blank placeholders for unwritten prefabs and scenes.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

static class Assets
{
	const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static Dictionary<string, Type> scripts;
	static bool scanned;

	// The MonoBehaviour class of that name in the loaded assemblies (once, the build folder's too).
	internal static Type Script(string name)
	{
		while (true)
		{
			scripts ??= AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Stubs"))
				.SelectMany(a => a.GetTypes()).Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract)
				.GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
			if (scripts.TryGetValue(name, out var s) || scanned) return s;
			scanned = true;
			scripts = null;
			var loaded = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToHashSet();
			foreach (var f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				if (!loaded.Contains(Path.GetFileNameWithoutExtension(f)))
					try { Assembly.LoadFrom(f); } catch { }
		}
	}

	internal static Object Asset(Type t, string name) =>
		t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) ? Blank(name, Script(name), null, false) : New(t, name);

	internal static Object New(Type t, string name)
	{
		var o = (Object)Activator.CreateInstance(t, true);
		o.name = name;
		return o;
	}

	// A blank object carrying the script, its serialized references filled by blank children.
	internal static GameObject Blank(string name, Type script, Transform parent, bool scene)
	{
		var g = new GameObject(name, parent is null ? scene : parent.gameObject.inScene);
		g.transform.Attach(parent);
		if (script != null) Fill(g.Add(script));
		return g;
	}

	static void Fill(Component c)
	{
		for (var t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(F))
				if (Serialized(f) && Field(f.FieldType, f.Name, c.transform) is object v) f.SetValue(c, v);
	}

	static object Field(Type t, string name, Transform at)
	{
		var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		if (e == null) return typeof(Object).IsAssignableFrom(t) ? One(t, name, at) : null;
		if (!typeof(Object).IsAssignableFrom(e)) return null;
		var a = Array.CreateInstance(e, 10);
		for (var i = 0; i < 10; i++) a.SetValue(One(e, name + i, at), i);
		return t.IsArray ? a : Activator.CreateInstance(t, a);
	}

	static Object One(Type t, string name, Transform at)
	{
		if (t == typeof(GameObject)) return Blank(name, null, at, false);
		if (typeof(Transform).IsAssignableFrom(t)) return Blank(name, null, at, false).transform;
		if (typeof(Component).IsAssignableFrom(t))
		{
			for (var a = at; a is not null; a = a.p)
				if (a.gameObject.Get(t) is Component c) return c;
			return t.IsAbstract ? null : Blank(name, t, at, false).Get(t);
		}
		return t == typeof(TextAsset) || t.IsAbstract ? null : New(t, name);
	}

	// Unity's serialization: public or [SerializeField] fields, all state of the stand-in classes; no events or delegates.
	internal static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
		&& !typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
		&& (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly);

	internal static void CopyFields(Object a, Object b, Dictionary<Object, Object> map)
	{
		for (var t = a.GetType(); t != typeof(Object); t = t.BaseType)
			foreach (var f in t.GetFields(F))
				if (Serialized(f)) f.SetValue(b, Remap(f.GetValue(a), map));
	}

	static object Remap(object v, Dictionary<Object, Object> map)
	{
		if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
		if (v is Array a)
		{
			var r = (Array)a.Clone();
			for (var i = 0; i < r.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
			return r;
		}
		if (v is IList l && v.GetType().IsGenericType)
		{
			var r = (IList)Activator.CreateInstance(v.GetType());
			foreach (var x in l) r.Add(Remap(x, map));
			return r;
		}
		return v;
	}
}

public static class Resources
{
	static readonly Dictionary<string, Object> cache = new();

	public static Object Load(string path) => Load(path, typeof(Object));

	public static T Load<T>(string path) where T : Object
	{
		var o = Load(path, typeof(T));
		return o as T ?? (o as GameObject)?.GetComponent<T>();
	}

	// Text from Resources/<path>.json, .txt or .bytes; a GameObject is a blank placeholder; other art a blank.
	static Object Load(string path, Type t)
	{
		if (cache.TryGetValue(path, out var o) && (t.IsInstanceOfType(o) || o is GameObject && typeof(Component).IsAssignableFrom(t))) return o;
		var f = new[] { ".json", ".txt", ".bytes" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
		var name = Path.GetFileName(path);
		// Only text is read from disk; a missing TextAsset gives null, but any other type, or
		// Object with no file, gives a blank placeholder where Unity's Resources.Load returns
		// null.
		if (t == typeof(TextAsset) || t == typeof(Object) && f != null)
			o = f == null ? null : new TextAsset { name = name, text = File.ReadAllText(f), bytes = File.ReadAllBytes(f) };
		else o = Assets.Asset(t == typeof(Object) ? typeof(GameObject) : t, name);
		if (o is not null) cache[path] = o;
		return o;
	}
}

public class AssetBundle : Object
{
	readonly Dictionary<string, Object> assets = new();

	/// <summary>
	/// No file is read or checked; any path gives a bundle, where Unity returns null when the file
	/// cannot be loaded.
	/// </summary>
	public static AssetBundle LoadFromFile(string path) => new() { name = Path.GetFileName(path) };

	public T LoadAsset<T>(string name) where T : Object
	{
		// Any name gives an asset, a blank one made on first request; Unity returns null for a
		// name the bundle lacks.
		if (!assets.TryGetValue(name, out var o)) assets[name] = o = Assets.Asset(typeof(T), name);
		return o as T ?? (o as GameObject)?.GetComponent<T>();
	}

	// Bundles hold no files here, so there is nothing to free; loaded objects stay usable.
	public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
}

public class TextAsset : Object
{
	public string text { get; internal set; }
	public byte[] bytes { get; internal set; }
}

public class Texture : Object
{
	public int width { get; protected set; }
	public int height { get; protected set; }
}

public class Texture2D : Texture
{
	internal Texture2D() { }
	public Texture2D(int width, int height) { this.width = width; this.height = height; }

	// Takes the size from a PNG header; decodes nothing.
	public bool LoadImage(byte[] data)
	{
		// Only PNG is accepted here, while Unity's LoadImage also reads JPG data.
		if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
		width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
		height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
		return true;
	}
}

public class Sprite : Object { public Texture2D texture { get; internal set; } }

public class AudioClip : Object { }

// Plays nothing; keeps the state the game sets and reads.
public class AudioSource : Behaviour
{
	public AudioClip clip { get; set; }
	public bool mute { get; set; }
	public bool loop { get; set; }
	public bool isPlaying { get; private set; }
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public class Camera : Behaviour { }

public class Canvas : Behaviour { public Camera worldCamera { get; set; } }
public class CanvasGroup : Behaviour { public float alpha { get; set; } = 1; }

public class ParticleSystem : Component
{
	public bool isPlaying { get; private set; }
	/// <summary>
	/// isPlaying stays true once set; in Unity a system that does not loop stops by itself when its
	/// particles are done.
	/// </summary>
	public void Play() => isPlaying = true;
}
