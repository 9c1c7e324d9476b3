using UnityEngine;
using System.Collections;

/// <summary>
/// Spends the saved air strikes and medic packs during a game and hands the saved counts to the
/// HUD.
/// </summary>
public class store_item_controller : MonoBehaviour {

	public InGameGUI in_game_gui;

	void Start()
	{
		calculate_variable_values();
	}

	public void calculate_variable_values()
	{
		in_game_gui.set_items_gui_values(PlayerPrefs.GetInt("air_strike_count"),PlayerPrefs.GetInt("medic_pack_count"),PlayerPrefs.GetInt("shield_1"));
	}

	public void bombard_enemies()
	{
		PlayerPrefs.SetInt("air_strike_count",PlayerPrefs.GetInt("air_strike_count")-1);
		calculate_variable_values();
	}

	public void use_medic_kit()
	{
		PlayerPrefs.SetInt("medic_pack_count",PlayerPrefs.GetInt("medic_pack_count")-1);
		
		// No damage: health is full again.
		in_game_gui.health_changes(0);
		calculate_variable_values();
	}
}
