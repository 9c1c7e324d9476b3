/*
 * These tests play InGameGUI through Program.run as a player would, checking the drawn lines in
 * Engine.screen, PlayerPrefs, and the engine's scene and time. Each test starts from helpers'
 * fresh state and loads scene "1" at the chosen level. Counts seeded in PlayerPrefs before game()
 * are read on the first frame, when store_item_controller.Start runs. Many checks index the screen
 * list, so they depend on InGameGUI's draw order. The tests share Engine's and PlayerPrefs'
 * statics, so they run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class game_tests : helpers
{
	// The game's rocket launcher, which is not part of this project.
	class launcher : MonoBehaviour
	{
		public int added;

		/// <summary>
		/// SendMessage also reaches private methods, so this receives the rocket count the HUD
		/// hands over.
		/// </summary>
		void increase_rockets(int count)
		{
			added += count;
		}
	}

	[Fact]
	public void the_hud_shows_health_missiles_the_saved_counts_and_the_crosshair()
	{
		PlayerPrefs.SetInt("air_strike_count", 2);
		PlayerPrefs.SetInt("medic_pack_count", 3);
		InGameGUI gui = game(1);
		// This draw order puts health at screen[2], air strikes at screen[5] and medic packs at
		// screen[7], which later tests read.
		shows("button pause_btn,texture ingame_tray,label 100,label 0,button air_strike_btn,label 2,button medic_pack_btn,label 3");
		gui.should_show_crosshair = true;
		run("wait 0.1");
		Assert.Equal("texture crosshair", screen[0]);
		gui.red_cross_hair = true;
		run("wait 0.1");
		Assert.Equal("texture red_crosshair_tex", screen[0]);
	}

	[Fact]
	public void pause_stops_time_and_resume_restart_and_home_go_on_at_time_scale_1()
	{
		game(1);
		run("click pause_btn");
		Assert.Equal(0, Time.timeScale);
		shows("texture pause_bg,texture pause_text,button resume_btn,button restart_btn,button home_btn");
		run("click resume_btn");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("button pause_btn", screen[0]);
		run("click pause_btn");
		int loads = Engine.loads;
		run("click restart_btn");
		Assert.Equal((loads + 1, "1", 1f), (Engine.loads, Engine.scene, Time.timeScale));
		run("click pause_btn");
		run("click home_btn");
		Assert.Equal(("main_menu", 1f), (Engine.scene, Time.timeScale));
	}

	[Fact]
	public void the_air_strike_button_spends_one_or_opens_the_store_with_the_counts_in_play()
	{
		PlayerPrefs.SetInt("medic_pack_count", 2);
		PlayerPrefs.SetInt("air_strike_count", 1);
		InGameGUI gui = game(1);
		gui.rocket_remaining = 7;
		// One saved strike: the first click spends it, 1 to 0. The second, with none left, opens
		// the store, which shows rocket_remaining 7 instead of the saved missiles.
		run("click air_strike_btn");
		Assert.Equal(0, PlayerPrefs.GetInt("air_strike_count"));
		Assert.Equal("label 0", screen[5]);
		run("click air_strike_btn");
		has("texture store_bg", "label Medic packs: 2 (200 coins)", "label Missiles: 7 (100 coins)", "label Air strikes: 0 (500 coins)");
	}

	[Fact]
	public void the_medic_pack_button_spends_one_and_heals_or_opens_the_store()
	{
		PlayerPrefs.SetInt("medic_pack_count", 1);
		game(1);
		run("send gui health_changes 50");
		Assert.Equal("label 50", screen[2]);
		// Health was 50 after the damage. The pack is expected to bring it back to 100 and leave 0
		// packs.
		run("click medic_pack_btn");
		Assert.Equal(0, PlayerPrefs.GetInt("medic_pack_count"));
		Assert.Equal(("label 100", "label 0"), (screen[2], screen[7]));
		run("click medic_pack_btn");
		Assert.Equal("texture store_bg", screen[0]);
	}

	[Fact]
	public void health_above_100_shows_as_shield_and_below_0_stays_0()
	{
		game(1);
		// Negative damage past full health is expected to show as a shield of 20. Damage of 120
		// shows health as 0, not -20, with the shield gone.
		run("send gui health_changes -20");
		has("label 100", "texture shield_texture", "label 20");
		run("send gui health_changes 120");
		Assert.Equal("label 0", screen[2]);
		Assert.DoesNotContain("texture shield_texture", screen);
	}

	[Fact]
	public void a_win_scores_the_kills_saves_coins_unlocks_and_next_plays_the_next_level()
	{
		PlayerPrefs.SetInt("levels_unlocked", 1);
		game(1);
		(GameManager.soldier_killed, GameManager.humvee_destroyed, GameManager.heli_destroyed) = (4, 2, 1);
		// The labels give 5 coins a soldier, 10 a humvee and 15 a helicopter: 4×5 + 2×10 + 1×15 =
		// 55.
		run("send gui game_is_ended true");
		Assert.Equal("label 4,label 20,label 2,label 20,label 1,label 15,label 55", string.Join(",", screen.Where(l => l.StartsWith("label "))));
		has("texture game_won_bg", "button home_btn", "button restart_btn", "button next_btn");
		Assert.Equal((55, 2), (PlayerPrefs.GetInt("total_coins"), PlayerPrefs.GetInt("levels_unlocked")));
		run("click next_btn");
		Assert.Equal((2, "1"), (GameManager.level_no, Engine.scene));
		Assert.Equal("button pause_btn", screen[0]);
	}

	[Theory]
	[InlineData(2, 5, 5)]
	[InlineData(5, 5, 6)]
	[InlineData(6, 5, 6)]
	public void a_win_unlocks_only_at_or_past_the_highest_unlocked_level(int level, int unlocked, int expected)
	{
		PlayerPrefs.SetInt("levels_unlocked", unlocked);
		game(level);
		run("send gui game_is_ended true");
		Assert.Equal(expected, PlayerPrefs.GetInt("levels_unlocked"));
	}

	[Theory]
	[InlineData(5, 3, 3)]
	[InlineData(2, 3, 2)]
	public void the_end_keeps_the_smaller_missile_count(int saved, int remaining, int expected)
	{
		// The smaller count wins: 5 and 3 keep 3, while 2 and 3 keep 2.
		PlayerPrefs.SetInt("saved_missiles", saved);
		InGameGUI gui = game(1);
		gui.rocket_remaining = remaining;
		run("send gui game_is_ended false");
		Assert.Equal(expected, PlayerPrefs.GetInt("saved_missiles"));
	}

	[Fact]
	public void a_loss_shows_the_store_help_and_its_tip_and_restart_and_home_work()
	{
		game(1);
		run("send gui game_is_ended false");
		Assert.Equal(("texture game_end_trans_bg", "texture game_lost_bg"), (screen[0], screen[1]));
		has("button home_btn", "button restart_btn");
		// Exactly one of the four failure_store_help buttons, and one tip label holding a line
		// break.
		Assert.Single(screen, l => l.StartsWith("button failure_store_help"));
		Assert.Single(screen, l => l.StartsWith("label ") && l.Contains("\\n"));
		run("click restart_btn");
		Assert.Equal("button pause_btn", screen[0]);
		run("send gui game_is_ended false");
		run("click home_btn");
		Assert.Equal("main_menu", Engine.scene);
	}

	[Fact]
	public void three_losses_in_a_row_on_levels_10_to_15_give_the_consolation()
	{
		PlayerPrefs.SetInt("shield_1", 1);
		PlayerPrefs.SetInt("saved_missiles", 4);
		// Setting rocket_remaining to 4 keeps saved_missiles at 4 through the smaller-count rule.
		// The win on 12 and the loss on 9 must both reset the run, or 15, 11 and 14 would count as
		// three losses. So only 14, 10 and then 13 make three in a row.
		foreach((int level, bool won) in new[] { (10, false), (12, false), (12, true), (15, false), (11, false), (9, false), (14, false), (10, false) })
		{
			game(level).rocket_remaining = 4;
			run("send gui game_is_ended " + won);
			Assert.DoesNotContain("texture rewards_bg5", screen);
		}
		game(13).rocket_remaining = 4;
		run("send gui game_is_ended false");
		has("texture rewards_bg5");
		Assert.Equal((7, 0, 0), (PlayerPrefs.GetInt("saved_missiles"), PlayerPrefs.GetInt("shield_1"), PlayerPrefs.GetInt("consecutive_fail")));
		run("click ok_btn");
		has("texture game_lost_bg");
	}

	[Fact]
	public void the_rewards_come_in_turn_after_wins_on_levels_3_5_7_and_8()
	{
		foreach(int level in new[] { 5, 7, 8 })
		{
			game(level);
			run("send gui game_is_ended true");
			Assert.DoesNotContain(screen, l => l.StartsWith("texture rewards_bg"));
		}
		// Without kills a win scores nothing, so all 1000 coins come from the first reward.
		game(3);
		run("send gui game_is_ended true");
		has("texture rewards_bg1", "button go_to_store_btn", "button close_btn");
		Assert.Equal(1000, PlayerPrefs.GetInt("total_coins"));
		run("click go_to_store_btn");
		has("label Coins: 1000");
		game(5);
		run("send gui game_is_ended true");
		has("texture rewards_bg2", "button ok_btn");
		Assert.Equal(1, PlayerPrefs.GetInt("shield_1"));
		run("click close_btn");
		has("texture game_won_bg");
		game(7);
		run("send gui game_is_ended true");
		has("texture rewards_bg3");
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("shield_1"), PlayerPrefs.GetInt("air_strike_count")));
		game(8);
		run("send gui game_is_ended true");
		has("texture rewards_bg4");
		Assert.Equal(3, PlayerPrefs.GetInt("medic_pack_count"));
	}

	[Theory]
	[InlineData(true, "analytics Level_Completed____4\nGameCompletePanel\n")]
	[InlineData(false, "analytics Level_Failed____4\nGameFailPanel\n")]
	public void half_a_second_after_the_end_analytics_and_the_panel_follow(bool won, string expected)
	{
		game(4);
		// Each run ends with show's extra frame. Counting from the send, the send's own run ends
		// at 0.1 s and "wait 0.2" ends at 0.4 s. The first frame of "wait 0.1" then reaches 0.5 s.
		Assert.DoesNotContain("analytics", run("send gui game_is_ended " + won));
		Assert.DoesNotContain("analytics", run("wait 0.2"));
		Assert.StartsWith(expected, run("wait 0.1"));
	}

	[Fact]
	public void the_store_in_play_hands_what_was_bought_to_the_hud_and_after_the_end_play_restarts()
	{
		PlayerPrefs.SetInt("total_coins", 600);
		InGameGUI gui = game(1);
		gui.rocket_launcher_obj = new GameObject("rocket_launcher");
		launcher rockets = gui.rocket_launcher_obj.AddComponent<launcher>();
		run("click air_strike_btn");
		// With 600 coins, the third buy button, air strikes at 500, leaves 100. The second,
		// missiles at 100, leaves 0. So one strike shows and one rocket reaches the launcher.
		run("click buy_btn 3");
		run("click buy_btn 2");
		run("click back_btn");
		Assert.Equal(("label 1", 1), (screen[5], rockets.added));
		run("send gui game_is_ended false");
		// The shown button's last character is its index, for example "failure_store_help2"
		// becomes "click failure_store_help2".
		run("click failure_store_help" + screen.First(l => l.StartsWith("button failure_store_help")).Last());
		int loads = Engine.loads;
		run("click play_btn");
		Assert.Equal((loads + 1, "button pause_btn"), (Engine.loads, screen[0]));
	}

	[Fact]
	public void permit_to_fire_allows_firing_0_3_s_later()
	{
		InGameGUI gui = game(1);
		// Counting from the send, the send's run ends at 0.1 s and "wait 0.1" ends at 0.3 s, when
		// firing is expected to be allowed.
		run("send gui permit_to_fire");
		Assert.False(gui.can_fire);
		run("wait 0.1");
		Assert.True(gui.can_fire);
	}

	[Fact]
	public void start_play_reloads_the_level_at_time_scale_1()
	{
		game(1);
		Time.timeScale = 0;
		int loads = Engine.loads;
		run("send gui start_play");
		Assert.Equal((loads + 1, 1f), (Engine.loads, Time.timeScale));
	}
}
