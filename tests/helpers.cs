using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new game, as the host does, with PlayerPrefs in memory only.
public abstract class helpers
{
	protected helpers()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Engine.quit = false;
		GameManager.level_no = GameManager.soldier_killed = GameManager.humvee_destroyed = GameManager.heli_destroyed = 0;
	}

	protected static string run(string command)
	{
		return Program.run(command);
	}

	protected static string[] screen
	{
		get { return Engine.screen.ToArray(); }
	}

	// Loads scene "1" for the level, as the store's play does, and shows its first frame.
	protected static InGameGUI game(int level)
	{
		Program.start();
		GameManager.level_no = level;
		Application.LoadLevel("1");
		run("wait 0.1");
		return GameObject.Find("gui").GetComponent<InGameGUI>();
	}

	protected static string menu_screen = "texture bg,texture title,button play_btn,button privacy_btn,button settings_btn,button rate_us_btn,button store_btn,button share_btn,button close_btn";

	protected static void shows(string lines)
	{
		Assert.Equal(lines, string.Join(",", screen));
	}

	protected static void has(params string[] lines)
	{
		foreach(string line in lines)
		{
			Assert.Contains(line, screen);
		}
	}
}
