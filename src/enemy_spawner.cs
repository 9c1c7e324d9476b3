using UnityEngine;
using System.Collections;

/// <summary>
/// The rockets a level hands the player, read by InGameGUI at Start.
/// </summary>
public class enemy_spawner : MonoBehaviour {

	public static int max_rockets;
}
