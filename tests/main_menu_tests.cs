/*
 * Tests drive the main menu through text commands (click, key, wait, send) after Program.start.
 * They then check the screen lines, the returned output, the saved PlayerPrefs values and the
 * GameManager and Engine fields. Each test saves its preset values, such as unlocked levels or
 * coins, before calling Program.start. The tests cover banner timing, mission and level unlocking,
 * the store, the settings toggles, the quit dialog, Escape navigation, the two outside links and
 * the remove-ads purchase.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class main_menu_tests : helpers
{
	[Fact]
	public void main_menu_shows_its_buttons_and_the_banner_at_start_and_3_s_later()
	{
		string output = Program.start();
		shows(menu_screen);
		Assert.Contains("ShowBanner", output);
		// No banner appears after 2.8 s of waiting, but one appears after another 0.1 s, so the
		// repeat falls between 2.8 and 2.9 s after start.
		Assert.DoesNotContain("ShowBanner", run("wait 2.8"));
		Assert.Contains("ShowBanner", run("wait 0.1"));
	}

	[Fact]
	public void mission_selection_opens_only_the_first_mission_on_a_new_game_and_back_returns()
	{
		Program.start();
		run("click play_btn");
		// On a new game only mission_selection_btn0 is open, and the other three missions show the
		// locked button.
		shows("texture mission_selection_bg,button mission_selection_btn0,button missionb_selection_locked_btn,button missionb_selection_locked_btn,button back_btn");
		// Clicking a locked mission leaves the mission selection screen in place.
		run("click missionb_selection_locked_btn");
		Assert.Equal("texture mission_selection_bg", screen[0]);
		run("click back_btn");
		shows(menu_screen);
	}

	/// <summary>
	/// At 10 unlocked levels only the first mission opens, with all 10 of its levels. At 11, the
	/// second mission opens with 1 level (11 − 10), so each mission holds 10 levels.
	/// </summary>
	[Theory]
	[InlineData(10, 1, 10)]
	[InlineData(11, 2, 1)]
	public void a_mission_and_a_level_open_at_their_unlock_edge(int levels_unlocked, int open_missions, int open_levels_of_last)
	{
		PlayerPrefs.SetInt("levels_unlocked", levels_unlocked);
		Program.start();
		run("click play_btn");
		Assert.Equal(open_missions, screen.Count(l => l.StartsWith("button mission_selection_btn")));
		// Opens the last open mission, for example mission_selection_btn1 when two are open.
		run("click mission_selection_btn" + (open_missions - 1));
		Assert.Equal(open_levels_of_last, screen.Count(l => l == "button level_btn"));
		Assert.Equal("label " + open_levels_of_last, screen.Last(l => l.StartsWith("label")));
	}

	[Fact]
	public void picking_a_level_records_it_and_opens_the_store_and_locked_ones_only_click()
	{
		PlayerPrefs.SetInt("levels_unlocked", 2);
		Program.start();
		run("click play_btn");
		run("click mission_selection_btn0");
		// Kept so the next steps can check that the level list is unchanged or comes back as it
		// was.
		string[] levels = screen;
		run("click level_locked_btn");
		Assert.Equal(levels, screen);
		// Picking the second level records 2 as GameManager.level_no before the store opens.
		run("click level_btn 2");
		Assert.Equal(2, GameManager.level_no);
		Assert.Equal("texture store_bg", screen[0]);
		// The first back returns to the level list and the second returns to mission selection.
		run("click back_btn");
		Assert.Equal(levels, screen);
		run("click back_btn");
		Assert.Equal("texture mission_selection_bg", screen[0]);
	}

	[Fact]
	public void the_stores_play_shows_loading_then_starts_the_picked_level()
	{
		PlayerPrefs.SetInt("levels_unlocked", 3);
		Program.start();
		run("click play_btn");
		run("click mission_selection_btn0");
		run("click level_btn 2");
		string output = run("click play_btn");
		// The Loading label is drawn in the main_menu scene before scene "1" becomes current.
		Assert.Contains("--- scene main_menu ---\n  label Loading...\n", output);
		Assert.Equal("1", Engine.scene);
		Assert.Equal(2, GameManager.level_no);
		has("button pause_btn", "texture ingame_tray", "label 100");
	}

	[Fact]
	public void start_play_falls_back_to_the_highest_unlocked_level_from_the_menus_store()
	{
		PlayerPrefs.SetInt("levels_unlocked", 3);
		// The store is entered from the menu rather than from a level, so play uses 3, the highest
		// unlocked level, instead of this level_no.
		GameManager.level_no = 1;
		Program.start();
		run("click store_btn");
		run("click play_btn");
		Assert.Equal(3, GameManager.level_no);
	}

	[Fact]
	public void the_menus_store_buys_with_enough_coins_only_and_back_returns_to_the_menu()
	{
		PlayerPrefs.SetInt("total_coins", 250);
		Program.start();
		run("click store_btn");
		// Item 1 costs 200 coins, so 250 drops to 50.
		run("click buy_btn 1");
		Assert.Equal(50, PlayerPrefs.GetInt("total_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("medic_pack_count"));
		has("label Coins: 50", "label Medic packs: 1 (200 coins)");
		// With 50 coins, item 2 is not bought, and neither the missiles nor the coins change.
		run("click buy_btn 2");
		Assert.Equal(0, PlayerPrefs.GetInt("saved_missiles"));
		Assert.Equal(50, PlayerPrefs.GetInt("total_coins"));
		run("click back_btn");
		shows(menu_screen);
	}

	[Fact]
	public void settings_save_sound_and_music_show_them_and_keep_them_after_a_restart()
	{
		Program.start();
		run("click settings_btn");
		has("button sound_btn (focused)", "button music_btn (focused)");
		// The first click still produces a sound and saves Sound as "yes"; the music click that
		// follows produces none.
		Assert.Contains("sound: Main Camera", run("click sound_btn"));
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		Assert.DoesNotContain("sound: Main Camera", run("click music_btn"));
		Assert.Equal("yes", PlayerPrefs.GetString("Music"));
		has("button sound_btn (active)", "button music_btn (active)");
		run("click back_btn");
		shows(menu_screen);
		// After a restart the saved settings are applied again, so start produces no sound and
		// both toggles stay active.
		Assert.DoesNotContain("sound", Program.start());
		run("click settings_btn");
		has("button sound_btn (active)", "button music_btn (active)");
		Assert.True(GameManager1.isSoundMute && GameManager1.isMusicMute);
		// Clicking sound again turns it back on, so the back click produces a sound.
		run("click sound_btn");
		Assert.Contains("sound: Main Camera", run("click back_btn"));
	}

	[Fact]
	public void the_quit_dialog_opens_from_close_or_escape_no_closes_it_and_yes_quits()
	{
		Program.start();
		run("click close_btn");
		Assert.Equal("texture quit_bg,button yes_btn,button no_btn", string.Join(",", screen));
		run("click no_btn");
		shows(menu_screen);
		// Escape reopens the quit dialog, so the yes click that follows can quit.
		run("key Escape");
		run("click yes_btn");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void escape_closes_settings_then_level_selection_then_mission_selection()
	{
		Program.start();
		run("click settings_btn");
		run("key Escape");
		shows(menu_screen);
		run("click play_btn");
		run("click mission_selection_btn0");
		run("key Escape");
		shows(menu_screen);
		run("click play_btn");
		run("key Escape");
		shows(menu_screen);
	}

	[Fact]
	public void privacy_and_rate_us_open_their_addresses()
	{
		Program.start();
		// Each button's output contains an open command for its page.
		Assert.Contains("open https://ixrorel.weebly.com/policy.html", run("click privacy_btn"));
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.game", run("click rate_us_btn"));
	}

	/// <summary>
	/// Clicking share_btn always requests the remove_ads purchase, but RemoveAds reads back as
	/// "true" only when the purchase is paid.
	/// </summary>
	[Theory]
	[InlineData(false, "")]
	[InlineData(true, "true")]
	public void remove_ads_saves_only_a_paid_purchase(bool paid, string saved)
	{
		Program.start();
		Zalrotro.IntegrationManager.Instance.paid = paid;
		Assert.Contains("purchase remove_ads", run("click share_btn"));
		Assert.Equal(saved, PlayerPrefs.GetString("RemoveAds"));
	}

	[Fact]
	public void show_ads_hides_the_banner()
	{
		Program.start();
		// Sending show_ads to the menu hides the banner.
		Assert.Contains("HideBanner", run("send menu show_ads"));
	}
}
