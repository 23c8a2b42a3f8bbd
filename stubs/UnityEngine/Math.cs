// Stand-in for Unity's math types: Vector2, Vector3, Quaternion (kept as its euler angles), Mathf, Color.
using System;

#pragma warning disable 660, 661
namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero => default;
	public float magnitude => MathF.Sqrt(x * x + y * y);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
	public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
	public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
	public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
	public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3(float x, float y) : this(x, y, 0) { }
	public static Vector3 zero => default;
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 forward => new(0, 0, 1);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
	Vector3 e;
	public Vector3 eulerAngles { get => e; set => e = Euler(value).e; }
	public static Quaternion Euler(float x, float y, float z) => new() { e = new(Mathf.Repeat(x, 360), Mathf.Repeat(y, 360), Mathf.Repeat(z, 360)) };
	public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
	/// <summary>
	/// Scales the axis into euler angles, which gives Unity's result only for an axis along x, y or
	/// z.
	/// </summary>
	public static Quaternion AngleAxis(float angle, Vector3 axis) => Euler(axis.normalized * angle);
}

public static class Mathf
{
	public const float PI = MathF.PI, Rad2Deg = 180f / PI;
	public static float Abs(float f) => Math.Abs(f);
	public static int Max(int a, int b) => Math.Max(a, b);
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
	public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new(1, 1, 1);
}
