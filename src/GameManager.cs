using UnityEngine;
using System.Collections;

/// <summary>
/// Values shared between scenes: the level chosen in the menu and this run's kills, which the
/// enemies count and InGameGUI turns into coins.
/// </summary>
public class GameManager : MonoBehaviour {

	public static int level_no;
	public static int soldier_killed;
	public static int humvee_destroyed;
	public static int heli_destroyed;
}
