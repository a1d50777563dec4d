// Stand-in for the Unity engine, not the engine itself: upright box colliders, layers, rays, contacts, audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);
		internal List<Collider> touching = new List<Collider>();

		/// <summary>
		/// Bounds ignore the object's rotation and scale, unlike Unity's oriented, scaled box
		/// colliders.
		/// </summary>
		Vector3 Min => transform.position + center - size * 0.5f;
		Vector3 Max => transform.position + center + size * 0.5f;

		internal bool Touches(Collider other) => Enumerable.Range(0, 3).All(i => Min[i] < other.Max[i] && other.Min[i] < Max[i]);

		internal float Distance(Vector3 origin, Vector3 direction)
		{
			float near = 0f, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float a = (Min[i] - origin[i]) / direction[i], b = (Max[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			// A ray starting inside a box hits it at distance 0 here, whereas Unity's Raycast does
			// not detect colliders that its origin is inside.
			return near <= far ? near : float.PositiveInfinity;
		}
	}

	public class BoxCollider : Collider
	{
	}

	// A collider that moves on the ground plane.
	public class CharacterController : Collider
	{
		public void SimpleMove(Vector3 speed)
		{
			transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
		}
	}

	public struct LayerMask
	{
		internal static string[] names = { "Default" };
		public int value;

		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

		public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			direction.Normalize();
			foreach (Collider c in Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				float distance = c.Distance(origin, direction);
				if (distance <= maxDistance)
				{
					maxDistance = distance;
					hitInfo = new RaycastHit { point = origin + direction * distance, transform = c.transform };
				}
			}
			return hitInfo.transform != null;
		}
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;

		internal Collision(Collider other) => contacts = new[] { new ContactPoint { otherCollider = other } };
	}

	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length) => (this.name, this.length) = (name, length);
	}

	// Play prints the clip's name: the stand-in's speaker.
	public class AudioSource : Component
	{
		public AudioClip clip;
		float end;

		public bool isPlaying => Time.time < end;

		public void Play()
		{
			end = Time.time + clip.length;
			Console.WriteLine(gameObject.name + " plays " + clip.name);
		}
	}
}
