// Stand-in for the Unity engine, not the engine itself: frame loop, time, input, GUI labels, scene reload.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action[] scenes;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
		internal static int active, next = -1;

		public static void Load(int index)
		{
			scene.ToList().ForEach(o => o.Kill());
			(active, next) = (index, -1);
			scenes[index]();
		}

		// Each frame: contacts, Start once then Update, OnGUI, then what was destroyed goes and a requested
		// scene loads. Objects made during a frame run in it too.
		public static void Run(int frames)
		{
			for (; frames > 0; frames--)
			{
				Time.time += Time.deltaTime;
				Collide();
				for (int i = 0; i < scene.Count; i++)
				{
					foreach (MonoBehaviour script in scene[i].components.OfType<MonoBehaviour>().Where(s => !s.started).ToList())
					{
						script.started = true;
						script.Call("Start");
					}
					scene[i].Send("Update");
				}
				GUI.labels.Clear();
				scene.ToList().ForEach(o => o.Send("OnGUI"));
				Input.buttons.Clear();
				doomed.Keys.Where(o => doomed[o] <= Time.time).ToList().ForEach(o => o.Kill());
				if (next >= 0)
				{
					Load(next);
				}
			}
		}

		internal static IEnumerable<Collider> Colliders() =>
			scene.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		// Tells a CharacterController's object when it starts or stops touching another enabled collider.
		static void Collide()
		{
			IEnumerable<Collider> colliders = Colliders();
			foreach (CharacterController mover in colliders.OfType<CharacterController>())
			{
				List<Collider> touching = colliders.Where(c => c != mover && c.Touches(mover)).ToList();
				touching.Except(mover.touching).ToList().ForEach(c => mover.gameObject.Send("OnCollisionEnter", new Collision(c)));
				mover.touching.Except(touching).ToList().ForEach(c => mover.gameObject.Send("OnCollisionExit", new Collision(c)));
				mover.touching = touching;
			}
		}
	}

	// Simulated time in fixed steps, so that a run repeats.
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 1f / 64f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random(1);

		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public enum KeyCode { Escape }

	// What is held or pressed this frame, set by the example; a button is down only on one frame.
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttons = new HashSet<string>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public static class GUI
	{
		internal static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text) => labels.Add(text);
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active };

		public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
	}
}
