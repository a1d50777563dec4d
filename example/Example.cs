// The start: does the engine's part of loading a scene. It builds the scene that src/ expects (art and clips
// are blank placeholders), runs frames from typed input and prints what the player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example
{
	static readonly string[] sceneNames = { "game", "basics", "sequences" };
	static readonly List<GameObject> built = new List<GameObject>();

	// dotnet run --project example -- [game|basics|sequences], then lines of "FRAMES WORD...".
	public static void Main(string[] args)
	{
		Open(args.Length > 0 ? args[0] : "game");
		for (string line; (line = Console.ReadLine()) != null;)
		{
			if (line.Trim().Length > 0)
			{
				Console.Write(Step(line));
			}
		}
	}

	// Starts a run on the named scene. The game is build index 0, so that a reload builds it anew.
	public static void Open(string scene)
	{
		LayerMask.names = new[] { "Default", "Destructible", "Enemies" };
		Engine.scenes = new Action[] { BuildGame, BuildBasics, BuildSequences };
		Time.time = 0f;
		Engine.Load(Array.IndexOf(sceneNames, scene));
	}

	// Runs "FRAMES WORD...": Name=value holds that axis, a key name holds that key, any other word presses
	// that button on the first frame. Then tells the time, the labels and the objects the scene built.
	public static string Step(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		foreach (string word in words.Skip(1))
		{
			string[] axis = word.Split('=');
			if (axis.Length == 2)
			{
				Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
			}
			else if (Enum.TryParse(word, out KeyCode key))
			{
				Input.keys.Add(key);
			}
			else
			{
				Input.buttons.Add(word);
			}
		}
		Engine.Run(int.Parse(words[0]));
		Input.axes.Clear();
		Input.keys.Clear();
		built.RemoveAll(o => !o);
		return FormattableString.Invariant($"t = {Time.time:0.00}\n") + string.Concat(GUI.labels.Select(label => label + "\n"))
			+ string.Concat(built.Select(o => FormattableString.Invariant(
				$"{o.name} at {o.transform.position} facing {o.transform.forward} scale {o.transform.localScale}{(o.GetComponent<destructible>() is destructible d ? $" health {d.health} destroyed {d.destroyed}" : "")}\n")));
	}

	static GameObject Add(string name, float x, float z)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, 0f, z);
		built.Add(o);
		return o;
	}

	static GameObject Prefab(string name)
	{
		GameObject o = new GameObject(name);
		Engine.scene.Remove(o);
		return o;
	}

	static void BuildBasics()
	{
		Basics demo = Add("basics", 0f, 0f).AddComponent<Basics>();
		demo.cubeA = Add("cubeA", -3f, 0f).transform;
		demo.cubeB = Add("cubeB", 3f, 0f).transform;
	}

	static void BuildSequences()
	{
		Add("sequences", 0f, 0f).AddComponent<Sequences>().target = Add("target", 0f, 5f).transform;
	}

	// Buildings at the origin, where every looter ends up, and beside it; player1 faces one within the
	// crowbar's reach, player2 one out of it; two looters some way off.
	static void BuildGame()
	{
		// One blank clip of each name, set by field name as the engine does.
		soundbank bank = Add("soundbank", 0f, 0f).AddComponent<soundbank>();
		foreach (string name in new[] { "hit", "grunt", "mumble", "crumble", "coin", "huh" })
		{
			((List<AudioClip>)typeof(soundbank).GetField(name + "Sounds").GetValue(bank)).Add(new AudioClip(name, 1f));
		}
		foreach (string name in new[] { "hah", "oof", "firecrackle", "siren" })
		{
			typeof(soundbank).GetField(name + "Sound").SetValue(bank, new AudioClip(name, 1f));
		}
		GameObject controller = Add("gamecontroller", 0f, 0f);
		controller.AddComponent<gamecontroller>();
		controller.AddComponent<AudioSource>();

		Building("building0", 0f, 0f);
		Building("building1", 40f, 0f);
		Building("building2", -40f, 40f);

		playerscript player1 = Walker("player1", 40f, 8f).AddComponent<playerscript>(), player2 = Walker("player2", -40f, 25f).AddComponent<playerscript>();
		player1.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		player2.playerId = 2;
		foreach (playerscript player in new[] { player1, player2 })
		{
			player.modelPrefab = Prefab("model");
			player.crowbarPrefab = Prefab("crowbar");
			player.crowbarPrefab.AddComponent<w_crowbar>();
			player.hitParticlePrefab = Prefab("hitparticle");
		}

		Walker("looter1", 100f, 100f).AddComponent<looter>().looterModels = new List<GameObject> { Prefab("looterA"), Prefab("looterB") };
		Walker("looter2", -100f, 100f).AddComponent<looter>().looterModels = new List<GameObject> { Prefab("looterA") };
	}

	// The collider is on a direct child on layer Destructible, as the player's ray and the looter expect.
	static void Building(string name, float x, float z)
	{
		GameObject o = Add(name, x, z);
		o.tag = "City";
		o.AddComponent<destructible>();
		GameObject walls = new GameObject(name + " walls") { layer = LayerMask.NameToLayer("Destructible") };
		walls.transform.parent = o.transform;
		BoxCollider box = walls.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 5f, 0f);
		box.size = new Vector3(8f, 10f, 8f);
	}

	static GameObject Walker(string name, float x, float z)
	{
		GameObject o = Add(name, x, z);
		o.AddComponent<CharacterController>();
		o.AddComponent<AudioSource>();
		return o;
	}
}
