// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, trigger contacts): a collider's box is its object's rect.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component { public float gravityScale { get; set; } = 1; }

public class Collider2D : Behaviour { }

static class Physics2D
{
	static readonly HashSet<(Collider2D, Collider2D)> touching = new();

	internal static void Clear() => touching.Clear();

	// Run by the frame loop: pairs where one side has a Rigidbody2D get OnTriggerEnter2D/Exit2D.
	internal static void Step()
	{
		var cs = Engine.objs.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
		var now = new HashSet<(Collider2D, Collider2D)>();
		for (var i = 0; i < cs.Count; i++)
			for (var j = i + 1; j < cs.Count; j++)
				if (cs[i].go != cs[j].go && (Body(cs[i]) || Body(cs[j])) && Overlap(cs[i], cs[j])) now.Add((cs[i], cs[j]));
		foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
		{
			touching.Remove(p);
			// A pair that lost its object or its rigidbody is forgotten without a message.
			if (p.Item1 && p.Item2 && (Body(p.Item1) || Body(p.Item2))) Send(p, "OnTriggerExit2D");
		}
		foreach (var p in now)
			if (touching.Add(p)) Send(p, "OnTriggerEnter2D");
	}

	static bool Body(Collider2D c) => c.GetComponent<Rigidbody2D>() != null;

	static bool Overlap(Collider2D a, Collider2D b)
	{
		Vector2 d = a.transform.position - b.transform.position;
		var s = ((RectTransform)a.transform).sizeDelta + ((RectTransform)b.transform).sizeDelta;
		return Mathf.Abs(d.x) * 2 < s.x && Mathf.Abs(d.y) * 2 < s.y;
	}

	static void Send((Collider2D, Collider2D) p, string message) { To(p.Item1, p.Item2, message); To(p.Item2, p.Item1, message); }

	static void To(Collider2D self, Collider2D other, string message)
	{
		foreach (var m in self.gameObject.GetComponents<MonoBehaviour>())
			if (self && self.gameObject.activeInHierarchy) m.Call(message, other);
	}
}
