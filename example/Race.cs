// The start: does Unity's part for the scripts in src/ and no more. It builds the race scene from
// the real classes, calls the engine's callbacks by name frame by frame and feeds them the
// player's input, one command a line from standard input (README.md lists the commands).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Race
{
	const float step = 0.25f;
	public static GameObject car;
	static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static void Main(string[] args)
	{
		LoadScene(args);
		string line;
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}

	// Loads the race scene, with PlayerPrefs given as key=value.
	public static void LoadScene(params string[] prefs)
	{
		GameObject.scene.Clear();
		started.Clear();
		PlayerPrefs.DeleteAll();
		foreach (var pref in prefs.Select(p => p.Split('=')))
			PlayerPrefs.SetString(pref[0], pref[1]);
		Time.time = Time.timeSinceLevelLoad = 0;
		Screen.width = 1280;
		Screen.height = 800;

		car = new GameObject("car");
		var gui = car.AddComponent<GameGUI>();
		var track = car.AddComponent<trackInstantiation>();
		track.enabled = false;
		gui.myAudioSource = car.AddComponent<AudioSource>();
		foreach (var field in typeof(GameGUI).GetFields())
			if (field.FieldType == typeof(GUIStyle))
				field.SetValue(gui, new GUIStyle());
			else if (field.FieldType == typeof(Texture) || field.FieldType == typeof(AudioClip))
			{
				var asset = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
				asset.name = field.Name;
				field.SetValue(gui, asset);
			}
		gui.mapTexture = Enumerable.Range(0, 3).Select(i => new Texture { name = "map" + i }).ToArray();
		gui.skyBoxArray = Enumerable.Range(0, 3).Select(i => new Material { name = "sky" + i }).ToArray();
		gui.cameraArray = Enumerable.Range(0, 6).Select(i => new GameObject("camera" + i)).ToArray();
		gui.DualMode = new GameObject("DualMode");
		gui.SingleMode = new GameObject("SingleMode");
		gui.menu_skin = new GUISkin { customStyles = Enumerable.Range(0, 9).Select(i => new GUIStyle()).ToArray() };
		track.Track = Enumerable.Range(0, 3).Select(i => Prefab("track" + i)).ToArray();
		track.TimeFinishLine = Prefab("finishline1");
		track.TimeFinishLine.AddComponent<Collider>();

		var pulse = new GameObject("pulse");
		pulse.AddComponent<Renderer>().material = new Material { name = "pulse" };
		pulse.AddComponent<color>();

		foreach (var script in Scripts())
			Call(script, "Awake");
	}

	// A prefab is an asset, not an object of the scene.
	static GameObject Prefab(string name)
	{
		var prefab = new GameObject(name);
		GameObject.scene.Remove(prefab);
		return prefab;
	}

	public static void Command(string line)
	{
		var words = line.Split(' ');
		var rest = line.Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "wait":
				for (var t = 0f; t < float.Parse(rest); t += step)
					Frame();
				break;
			case "key":
				Input.keyDown = Enum.Parse<KeyCode>(rest, true);
				Frame();
				break;
			case "click":
				Input.click = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Frame();
				break;
			case "screen":
				Screen.width = int.Parse(words[1]);
				Screen.height = int.Parse(words[2]);
				break;
			case "turn":
				car.transform.eulerAngles = new Vector3(0, float.Parse(rest), 0);
				break;
			case "trigger":
				var other = GameObject.Find(rest) ?? new GameObject(rest);
				Send("OnTriggerEnter", other.GetComponent<Collider>() ?? other.AddComponent<Collider>());
				break;
			case "hit":
				var hit = new GameObject(string.Join(" ", words.Skip(2))) { tag = words[1] };
				Send("OnCollisionEnter", new Collision { gameObject = hit });
				break;
			case "send":
				Send(rest);
				break;
		}
	}

	// One frame in the engine's order; the clock then moves on by the step, scaled.
	static void Frame()
	{
		var scripts = Scripts();
		foreach (var script in scripts.Where(s => s.enabled && started.Add(s)))
			Call(script, "Start");
		foreach (var callback in new[] { "Update", "OnGUI" })
			foreach (var script in scripts.Where(s => s.enabled && started.Contains(s)))
				Call(script, callback);
		Time.time += step * Time.timeScale;
		Time.timeSinceLevelLoad += step * Time.timeScale;
		Input.keyDown = null;
		Input.click = null;
	}

	static List<MonoBehaviour> Scripts()
	{
		return GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
	}

	// A message to the car's scripts, as a collider or a UI button sends it.
	static void Send(string method, params object[] args)
	{
		foreach (var script in car.components.OfType<MonoBehaviour>())
			Call(script, method, args);
	}

	static void Call(MonoBehaviour script, string callback, params object[] args)
	{
		var result = script.GetType().GetMethod(callback)?.Invoke(script, args);
		if (result is IEnumerator routine)
			while (routine.MoveNext()) { }
	}
}
