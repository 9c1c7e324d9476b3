// The host: does the engine's part that Unity's editor and player would, for the stand-in in
// stubs/. It builds the two scenes with the inspector values a scene would hold (every GUIStyle and
// Texture2D is a blank placeholder named after its field, as the art is not shipped), starts at
// the main menu and takes typed commands, printing what was logged and each frame's screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public const string prefs_file = "playerprefs.txt";

	// Arrays are sized as the scripts index them.
	static Dictionary<string, int> array_sizes = new Dictionary<string, int>
	{
		{ "level_btnR", 11 }, { "mission_selection_btn", 3 }, { "mission_selection_btnR", 3 }, { "win_label_R", 4 },
		{ "final_buttonsR", 3 }, { "failure_store_help", 4 }, { "rewards_bg", 6 }
	};

	static object placeholder(Type type, string name)
	{
		if(type == typeof(Texture2D))
		{
			return new Texture2D(name);
		}
		if(type == typeof(GUIStyle))
		{
			GUIStyle style = new GUIStyle { name = name };
			style.active.background = new Texture2D("active");
			style.focused.background = new Texture2D("focused");
			return style;
		}
		if(type == typeof(GUISkin))
		{
			return new GUISkin { customStyles = Enumerable.Range(0, 18).Select(i => new GUIStyle { name = "custom" + i }).ToArray() };
		}
		return null;
	}

	static T add<T>(GameObject owner) where T : Component, new()
	{
		T c = owner.AddComponent<T>();
		foreach(FieldInfo f in typeof(T).GetFields().Where(f => !f.IsStatic))
		{
			if(f.FieldType.IsArray)
			{
				Array items = Array.CreateInstance(f.FieldType.GetElementType(), array_sizes.GetValueOrDefault(f.Name));
				for(int i = 0; i < items.Length; i++)
				{
					items.SetValue(placeholder(f.FieldType.GetElementType(), f.Name + i) ?? items.GetValue(i), i);
				}
				f.SetValue(c, items);
			}
			else if(placeholder(f.FieldType, f.Name) is object value)
			{
				f.SetValue(c, value);
			}
		}
		return c;
	}

	public static void build(string scene)
	{
		add<Zalrotro.IntegrationManager>(new GameObject("ads", "ads_obj"));
		GameObject camera = new GameObject("Main Camera", "MainCamera");
		camera.AddComponent<Camera>();
		GameManager1 sound = camera.AddComponent<GameManager1>();
		sound.click_sound = camera.AddComponent<AudioSource>();
		sound.music = camera.AddComponent<AudioSource>();
		if(scene == "main_menu")
		{
			GameObject menu = new GameObject("menu");
			add<main_menu>(menu);
			add<store>(menu);
		}
		else
		{
			GameObject gui = new GameObject("gui");
			InGameGUI in_game_gui = add<InGameGUI>(gui);
			add<store>(gui);
			new GameObject("air_strike_controller", "air_strike_controller").AddComponent<store_item_controller>().in_game_gui = in_game_gui;
		}
	}

	// Runs one more frame to show the screen, and another after each scene load, so the new
	// scene's first screen shows too. Returns what was logged and drawn.
	static string show()
	{
		string output = "";
		int loads;
		do
		{
			loads = Engine.loads;
			string scene = Engine.scene;
			Engine.frame();
			output += string.Concat(Engine.log.Select(l => l + "\n")) + "--- scene " + scene + " ---\n" + string.Concat(Engine.screen.Select(l => "  " + l + "\n"));
			Engine.log.Clear();
		}
		while(loads != Engine.loads && !Engine.quit);
		return output;
	}

	public static string start()
	{
		Engine.build = build;
		Engine.load("main_menu");
		return show();
	}

	static object argument(string text)
	{
		if(bool.TryParse(text, out bool b))
		{
			return b;
		}
		return int.TryParse(text, out int i) ? i : text;
	}

	// One typed command: click STYLE [N], key KEY, wait SECONDS, send OBJECT METHOD [ARG].
	public static string run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch(words.FirstOrDefault())
		{
			case "click" when words.Length > 1:
				Engine.click_style = words[1];
				Engine.click_index = words.Length > 2 ? int.Parse(words[2]) : 1;
				Engine.frame();
				break;
			case "key" when words.Length > 1:
				Engine.key = Enum.Parse<KeyCode>(words[1]);
				Engine.frame();
				break;
			case "wait" when words.Length > 1:
				for(float t = 0; t < float.Parse(words[1]) - 0.0001f; t += Engine.frame_time)
				{
					Engine.frame();
				}
				break;
			case "send" when words.Length > 2 && GameObject.Find(words[1]) != null:
				GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? argument(words[3]) : null);
				break;
			default:
				return "commands: click STYLE [N], key Escape, wait SECONDS, send OBJECT METHOD [ARG], quit\n";
		}
		return show();
	}

	public static void Main()
	{
		PlayerPrefs.load(prefs_file);
		Console.Write(start());
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(run(line));
			PlayerPrefs.save(prefs_file);
		}
		PlayerPrefs.save(prefs_file);
	}
}
