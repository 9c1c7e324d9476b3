/*
 * Draws the level's immediate-mode GUI every frame through OnGUI, switching on Mode between the
 * gameplay HUD (0), the pause menu (1) and the end-of-game screens (2). Other scripts feed it
 * through health_changes, set_items_gui_values and the public rocket and crosshair fields.
 * game_is_ended then saves coins, unlocked levels, missiles and milestone rewards to PlayerPrefs
 * and flips Mode to 2. The store component on the same GameObject shares the is_store_selected
 * flag with this class, and while that flag is set OnGUI draws nothing at all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///<summary>
///This script will handle all of the ingame gui related
///tasks and will stop in game controls as and when
///required
///</summary>

public class InGameGUI : MonoBehaviour {

	#region game_end_variables
	
	/// <summary>
	/// Set once by game_is_ended, so the end-of-game bookkeeping and rewards run a single time even
	/// if the end is reported more than once.
	/// </summary>
	bool is_game_ended = false;
	/// <summary>
	/// True for a win and false for a loss; it picks the win summary or the failure screen in mode
	/// 2, and the analytics call in GameUpAds.
	/// </summary>
	bool game_status = false;

	/// <summary>
	/// Copied from the GameManager counters by calculate_scores. Each kill is worth 5, 10 or 15
	/// coins, in this order.
	/// </summary>
	int soldier_killed = 0;
	int humvee_destroyed = 0;
	int heli_destroyed = 0;

	/// <summary>
	/// Coins earned in this level only. For example, 4 soldiers, 1 humvee and 2 helis give 4*5 + 10
	/// + 2*15 = 60.
	/// </summary>
	int total_coins = 0;

	#endregion

	#region mode_variable

	/// <summary>
	/// Selects the OnGUI screen: 0 is gameplay, 1 is pause and 2 is the game end. Awake resets it
	/// to 0.
	/// </summary>
	[HideInInspector]
	public int Mode;
	
	#endregion

	#region game_gui_variables

	[HideInInspector] public GameObject rocket_launcher_obj;
	/// <summary>
	/// This class only reads it: the tray shows it, and check_for_rockets caps the saved missile
	/// count against it.
	/// </summary>
	[HideInInspector] public int rocket_remaining;
	[HideInInspector] public bool should_show_crosshair;
	/// <summary>
	/// When the crosshair is drawn, this chooses red_crosshair_tex in place of crosshair.
	/// </summary>
	[HideInInspector] public bool red_cross_hair;
	/// <summary>
	/// Start sets it to false, and it becomes true only when the permit_to_fire coroutine finishes.
	/// </summary>
	[HideInInspector] public bool can_fire;

	/// <summary>
	/// Object tagged gui_buttons. It is hidden on pause and at the game end and shown again on
	/// resume; it may be null, so every use checks it first.
	/// </summary>
	GameObject gui_buttons;
	int player_health;
	/// <summary>
	/// Copied from GameManager.level_no in Start. It drives the reward milestones, and the Next
	/// button writes level_no + 1 back.
	/// </summary>
	int level_no = 0;
	int failure_rand;
	public int total_level_rockets;

	int total_air_strikes;
	int total_shields;
	int total_medic_packs;
	
	store_item_controller store_controller;

	/// <summary>
	/// Health above 100 as worked out by health_changes. The shield icon and its label are drawn
	/// only while this is positive.
	/// </summary>
	int shield_value;

	#endregion

	#region gui variables

	public GUISkin skin;

	//pause btn
	public GUIStyle pause_btn;
	public Rect pause_btnR;

	public Texture2D pause_bg;
	public Rect pause_bgR;

	//pause mode variables
	public GUIStyle home_btn;
	public Rect home_btnR;

	public GUIStyle restart_btn;
	public Rect restart_btnR;

	public GUIStyle resume_btn;
	public Rect resume_btnR;

	public Texture2D pause_text;
	public Rect pause_textR;

	//game end

	public Texture2D game_won_bg;
	public Rect game_won_bgR;

	public Texture2D game_lost_bg;
	public Rect game_lost_bgR;

	public Rect[] win_label_R;

	public GUIStyle next_btn;
	public Rect[] final_buttonsR;

	//ingame tray

	public Texture2D ingame_tray;
	public Rect ingame_trayR;

	public Rect health_labelR;
	public Rect missile_labelR;

	public Texture2D crosshair;
	public Texture2D red_crosshair_tex;

	public Rect crosshairR;

	//air strke
	public GUIStyle air_strike_btn;
	public Rect air_strike_btnR;

	public Rect air_strike_labelR;

	//shield
	public Texture2D shield_texture;
	public Rect shield_textureR;

	public Rect shield_labelR;

	//medic pack
	public GUIStyle medic_pack_btn;
	public Rect medic_pack_btnR;
	
	public Rect medic_pack_lebelR;

	//game lost
	public GUIStyle[] failure_store_help;
	public Rect failure_store_helpR;

	public Rect failure_restart_btnR;
	public Rect failure_home_btnR;

	public Rect failure_text_labelR;

	#endregion

	/// <summary>
	/// Reference resolution the layout rects are authored in; OnGUI scales the GUI matrix by the
	/// screen size divided by these values.
	/// </summary>
	float native_width = 1280;
	float native_height = 800;

	/// <summary>
	/// Hint text indexed by store_random_help_index, which is drawn from the length of
	/// failure_store_help, so that array must hold no more than these four styles.
	/// </summary>
	string[] failure_string = new string[] 
	{ 
		"Losing health too soon?\nGet a med kit and last longer!",
		"Out of major firepower?\nVisit the armory to get blasting\n at it again!",
		"Protect yourself from bullets\n with this Kevlar coated armor",
		"Feeling overwhelmed?\nOrder in the airforce to \n eliminate the resistance"
	};

	//ads
	GameObject ads_obj;
	store store_script;
	/// <summary>
	/// Saved missile count read once in Start; refresh_values compares against it to find how many
	/// missiles were added since.
	/// </summary>
	int last_saved_missile_count;
	/// <summary>
	/// Chosen once per level in Start, so the failure screen shows the same hint and button style
	/// on every frame.
	/// </summary>
	int store_random_help_index;

	/// <summary>
	/// Index into rewards_bg. game_is_ended sets 1 to 4 for the win milestones and 5 for the
	/// failure-streak gift; value 1 also swaps the OK button for a go-to-store button.
	/// </summary>
	int reward_selected;
	bool is_show_reward = false;

	#region in_game gift

	public Texture2D game_end_trans_bg;

	public Texture2D gift_bg;
	public Rect gift_bgR;

	public GUIStyle video_btn;
	public Rect video_btnR;

	public GUIStyle close_btn;
	public Rect close_btnR;

	/// <summary>
	/// Topmost end-screen layer, and only its close button clears it.
	/// </summary>
	bool is_gift = false;

	#endregion

	#region congradulation_screen

	bool cong_screen;

	public Texture2D congradulation_bg;
	public Rect congradulation_bgR;

	public GUIStyle back_btn;
	public Rect back_btnR;

	public Texture2D transparent_black;

	#endregion

	#region reward_screens

	public Texture2D[] rewards_bg;
	public Rect rewards_bgR;

	public GUIStyle ok_btn;
	public Rect ok_btnR;

	public Rect rewards_close_btnR;

	public GUIStyle go_to_store_btn;
	public Rect go_to_store_btnR;

	#endregion

	bool once_flag = false;
	bool flag_inc_once = false;

	bool adcheck = true;

	/// <summary>
	/// Awake runs before any Start in the scene, so health is full and Mode is gameplay before
	/// other scripts call in. The banner is hidden only when the integration singleton exists.
	/// </summary>
	void Awake()
	{
		Mode = 0;
		player_health = 100;

		if(Zalrotro.IntegrationManager.Instance)
		{
			Zalrotro.IntegrationManager.Instance.HideBanner();
		}
	}

	void Start () {

	    // The store component must sit on this same GameObject, because OnGUI dereferences
	    // store_script every frame without a null check.
	    store_script = gameObject.GetComponent<store>();

		level_no = GameManager.level_no;
		total_level_rockets = enemy_spawner.max_rockets;

		// An object tagged air_strike_controller with a store_item_controller must exist, since
		// the lookup result is used directly.
		store_controller = GameObject.FindGameObjectWithTag("air_strike_controller").GetComponent<store_item_controller>();

		failure_rand = Random.Range( 0, failure_store_help.Length );

		last_saved_missile_count = PlayerPrefs.GetInt("saved_missiles", 0);

		can_fire = false;

		store_random_help_index = Random.Range( 0, failure_store_help.Length );

		gui_buttons = GameObject.FindGameObjectWithTag("gui_buttons");

		if(GameObject.FindGameObjectWithTag("ads_obj") != null)
		{
			ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
		}

		red_cross_hair = false;

		// Set in raw screen pixels because OnGUI draws it before setting the scaling matrix. On a
		// 1280x800 screen this gives (625, 385, 50, 50).
		crosshairR = new Rect( (Screen.width / 2) - 15 , (Screen.height / 2) - 15 , 50, 50);

		// Writes 0 on first run so the key exists for later reads.
		if(!PlayerPrefs.HasKey("video_watched"))
		{
			PlayerPrefs.SetInt("video_watched", 0);
		}
	}

	void OnGUI()
	{
		// While the store is open, the whole HUD is skipped each frame, crosshair included, so
		// none of these buttons can be clicked beneath it.
		if(store_script.is_store_selected == true)
		{
			return;
		}

		// Drawn before GUI.matrix is set, so crosshairR is the only rect here that is in unscaled
		// screen pixels.
		if(should_show_crosshair == true)
		{
			if(red_cross_hair == false)
			{
				GUI.DrawTexture(crosshairR, crosshair);
			}
			else
			{
				GUI.DrawTexture(crosshairR, red_crosshair_tex);
			}
		}

		// Scale factors per axis. At 1920x1080 they are 1.5 and 1.35, so layouts authored for
		// 1280x800 stretch to fill the screen without keeping their aspect.
		float scalerX = Screen.width / native_width;
		float scalerY = Screen.height / native_height;

		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scalerX, scalerY, 1));

		switch(Mode)
		{
			//gameplay
			case 0:

			// A timeScale of 0 freezes scaled time. Every way out of pause (resume, restart or
			// home) sets it back to 1 before leaving.
			if(GUI.Button(pause_btnR, string.Empty, pause_btn))
			{
				if(gui_buttons != null)
				{
					gui_buttons.SetActive(false);
				}
				
				Time.timeScale = 0.0f;
				Mode = 1;

				if(Zalrotro.IntegrationManager.Instance)
				{
					Zalrotro.IntegrationManager.Instance.GamePausePanel();
				}
			}

			GUI.DrawTexture(ingame_trayR, ingame_tray);

			GUI.Label(health_labelR, player_health.ToString(), skin.customStyles[4]);
			GUI.Label(missile_labelR, rocket_remaining.ToString(), skin.customStyles[4]);

			if(GUI.Button(air_strike_btnR, string.Empty, air_strike_btn))
			{
				// With no air strikes left, the button opens the store instead, after handing it
				// the current medic, rocket and air strike counts.
				if(total_air_strikes > 0)
				{
					store_controller.bombard_enemies();
				}
				else
				{
					store_script.set_count_ingame( total_medic_packs, rocket_remaining, total_air_strikes );
					store_script.is_store_selected = true;
				}
			}

			GUI.Label(air_strike_labelR, total_air_strikes.ToString(), skin.customStyles[6]);

			if(shield_value > 0)
			{
				GUI.DrawTexture(shield_textureR, shield_texture);
				GUI.Label(shield_labelR, shield_value.ToString(), skin.customStyles[4]);
			}

			if(GUI.Button(medic_pack_btnR, string.Empty, medic_pack_btn))
			{
				if(total_medic_packs > 0)
				{
					store_controller.use_medic_kit();
				}
				else
				{
					store_script.set_count_ingame( total_medic_packs, rocket_remaining, total_air_strikes );
					store_script.is_store_selected = true;
				}
			}

			GUI.Label(medic_pack_lebelR, total_medic_packs.ToString(), skin.customStyles[6]);
	
			break;

			//pause mode
			case 1:

			GUI.DrawTexture(pause_bgR, pause_bg);

			GUI.DrawTexture(pause_textR, pause_text);

			if(GUI.Button(resume_btnR, string.Empty, resume_btn))
			{
				Time.timeScale = 1.0f;

				Mode = 0;

				if(gui_buttons != null)
				{
					gui_buttons.SetActive(true);
				}
			}
			
			if(GUI.Button(restart_btnR, string.Empty, restart_btn))
			{
				Time.timeScale = 1.0f;

				if(Zalrotro.IntegrationManager.Instance)
				{
					Zalrotro.IntegrationManager.Instance.ReplayButton();
				}

				// Reloading the current scene restarts the same level, because
				// GameManager.level_no is left unchanged.
				Application.LoadLevel(Application.loadedLevel);
			}
			
			if(GUI.Button(home_btnR, string.Empty, home_btn))
			{
				Time.timeScale = 1.0f;

				if(Zalrotro.IntegrationManager.Instance)
				{
					Zalrotro.IntegrationManager.Instance.HomeButton();
				}

				Application.LoadLevel("main_menu");
			}

			break;

			//game has ended
			case 2:

			// The end screen shows one layer per frame: the video gift offer, the congratulation
			// popup, then the reward popup, then the win or lose summary. Each earlier layer returns
			// early so the later ones are not drawn or clickable.
			if(is_gift)
			{
				// Full-screen dimming drawn in native coordinates, which the matrix scales to the
				// actual screen.
				GUI.DrawTexture(new Rect(0, 0, native_width, native_height), game_end_trans_bg);

				GUI.DrawTexture(gift_bgR, gift_bg);
				GUI.Label(gift_bgR, "To Get 25 free Coins! Watch This Video" , skin.customStyles[16]);

				if(GUI.Button(video_btnR, string.Empty, video_btn))
				{
					// The 25 coins come from a rewarded video network, which this build has none of.
				}

				if(GUI.Button(close_btnR, string.Empty, close_btn))
				{
					is_gift = false;
				}

				return;
			}

			if(cong_screen)
			{
				GUI.DrawTexture(new Rect(0, 0, native_width, native_height), transparent_black);

				GUI.DrawTexture(congradulation_bgR, congradulation_bg);

				if(GUI.Button(back_btnR, string.Empty, back_btn))
				{
					cong_screen = false;
				}

				GUI.Label(congradulation_bgR, "Congradulations! You have won 25 Coins" , skin.customStyles[17]);

				return;
			}

			if(is_show_reward)
			{
				GUI.DrawTexture(new Rect(0, 0, native_width, native_height), game_end_trans_bg);

				// reward_selected must be a valid index into rewards_bg. game_is_ended uses values
				// up to 5, so the array needs at least six entries.
				GUI.DrawTexture(rewards_bgR, rewards_bg[reward_selected]);

				if(reward_selected != 1)
				{
					if(GUI.Button(ok_btnR, string.Empty, ok_btn))
					{
						is_show_reward = false;
					}
				}
				else
				{
					// For reward 1, the 1000-coin gift, this button opens the store in place of
					// the OK button.
					if(GUI.Button(go_to_store_btnR, string.Empty, go_to_store_btn))
					{
						store_script.is_store_selected = true;
						is_show_reward = false;
					}
				}

				if(GUI.Button(rewards_close_btnR, string.Empty, close_btn))
				{
					is_show_reward = false;
				}

				return;
			}

			GUI.DrawTexture(new Rect(0, 0, native_width, native_height), game_end_trans_bg);

			if(game_status)
			{
				GUI.DrawTexture(game_won_bgR , game_won_bg);

				// Each row draws the count and its coin value in the same rect with two styles;
				// the multipliers match those in calculate_scores.
				GUI.Label(win_label_R[0], soldier_killed.ToString(), skin.customStyles[4]);
				GUI.Label(win_label_R[0], (soldier_killed * 5).ToString(), skin.customStyles[5]);

				GUI.Label(win_label_R[1], humvee_destroyed.ToString(), skin.customStyles[4]);
				GUI.Label(win_label_R[1], (humvee_destroyed * 10).ToString(), skin.customStyles[5]);

				GUI.Label(win_label_R[2], heli_destroyed.ToString(), skin.customStyles[4]);
				GUI.Label(win_label_R[2], (heli_destroyed * 15).ToString(), skin.customStyles[5]);

				GUI.Label(win_label_R[3], total_coins.ToString(), skin.customStyles[4]);

				if(GUI.Button(final_buttonsR[0], string.Empty, home_btn))
				{
					Time.timeScale = 1.0f;

					if(Zalrotro.IntegrationManager.Instance)
					{
						Zalrotro.IntegrationManager.Instance.HomeButton();
					}

					Application.LoadLevel("main_menu");
				}
				
				if(GUI.Button(final_buttonsR[1], string.Empty, restart_btn))
				{
					Time.timeScale = 1.0f;

					if(Zalrotro.IntegrationManager.Instance)
					{
						Zalrotro.IntegrationManager.Instance.ReplayButton();
					}

					Application.LoadLevel(Application.loadedLevel);
				}
				
				// Next raises GameManager.level_no by one and reloads the scene, and Start then
				// reads the new level number.
				if(GUI.Button(final_buttonsR[2], string.Empty, next_btn))
				{
					Time.timeScale = 1.0f;
					level_no = level_no + 1;
					GameManager.level_no = level_no;

					Debug.Log(level_no);

					if(Zalrotro.IntegrationManager.Instance)
					{
						Zalrotro.IntegrationManager.Instance.EveryLoadingScreen();
					}

					Application.LoadLevel(Application.loadedLevel);
				}

				if(adcheck)
				{
					adcheck = false;
				}
			}
			else
			{
				GUI.DrawTexture(game_lost_bgR, game_lost_bg);

				// Opens the store over the failure screen; OnGUI returns early until the store
				// clears is_store_selected.
				if(GUI.Button(failure_store_helpR, string.Empty, failure_store_help[ store_random_help_index ]))
				{
					store_script.is_store_selected = true;
				}

				GUI.Label(failure_text_labelR, failure_string[ store_random_help_index ], skin.customStyles[13]);

				if(GUI.Button(failure_home_btnR, string.Empty, home_btn))
				{
					Time.timeScale = 1.0f;

					if(Zalrotro.IntegrationManager.Instance)
					{
						Zalrotro.IntegrationManager.Instance.HomeButton();
					}

					Application.LoadLevel("main_menu");
				}
				
				if(GUI.Button(failure_restart_btnR, string.Empty, restart_btn))
				{
					Time.timeScale = 1.0f;

					if(Zalrotro.IntegrationManager.Instance)
					{
						Zalrotro.IntegrationManager.Instance.ReplayButton();
					}

					Application.LoadLevel(Application.loadedLevel);
				}

				if(adcheck)
				{
					adcheck = false;
				}
			}

			break;
		}
	}

	/// <summary>
	/// Game is ended function is called when 
	/// Game needs to be ended so that we can show 
	/// overall scores and allow them to restart game
	/// </summary>

	public void game_is_ended( bool status )
	{
		// Scores and rockets are saved first, then the screen switches to mode 2 and the gameplay
		// buttons are hidden. The reward chain below rests on the persisted reward_value counter.
		if(is_game_ended == false)
		{
			is_game_ended = true;

			game_status = status;

			calculate_scores();
			check_for_rockets();

			Mode = 2;

			if(gui_buttons != null)
			{
				gui_buttons.SetActive(false);
			}

			if(store_script != null)
			{
				store_script.make_game_play_false();
			}

			//COIN REWARD
			if(status == true)
			{
				// Milestones pay out in a fixed order: reward_value 0 at level 3, 1 at level 5, 2
				// at level 7 and 3 at level 8. Each one raises the counter, so it pays only once.
				// For example, winning level 5 while the counter is still 0 gives nothing.
				int reward_value = PlayerPrefs.GetInt("reward_value", 0);

				if( reward_value == 0 && level_no == 3 )
				{
					reward_selected = 1;
					reward_value += 1;
					PlayerPrefs.SetInt("reward_value", reward_value);
						
					is_show_reward = true;

					int total_coins_all = PlayerPrefs.GetInt("total_coins");
					total_coins_all = total_coins_all + 1000;
					PlayerPrefs.SetInt("total_coins", total_coins_all);

					store_script.get_count_of_items();
				}
				else if( reward_value == 1 && level_no == 5 )
				{
					reward_selected = 2;
					reward_value += 1;
					PlayerPrefs.SetInt("reward_value", reward_value);

					is_show_reward = true;

					PlayerPrefs.SetInt("shield_1", 1);
					PlayerPrefs.SetInt("armour_selected" , 1);

					store_script.get_count_of_items();
				}
				else if( reward_value == 2 && level_no == 7 )
				{
					reward_selected = 3;
					reward_value += 1;
					PlayerPrefs.SetInt("reward_value", reward_value);

					is_show_reward = true;

					PlayerPrefs.SetInt("shield_1", 0);
					PlayerPrefs.SetInt("armour_selected" , 0);

					int air_strike_count = PlayerPrefs.GetInt("air_strike_count");
					air_strike_count++;
					PlayerPrefs.SetInt("air_strike_count", air_strike_count);

					store_script.get_count_of_items();
				}
				else if( reward_value == 3 && level_no == 8 )
				{
					reward_selected = 4;
					reward_value += 1;
					PlayerPrefs.SetInt("reward_value", reward_value);

					is_show_reward = true;

					int medic_pack_value = PlayerPrefs.GetInt("medic_pack_count");
					medic_pack_value = medic_pack_value + 3;
					PlayerPrefs.SetInt("medic_pack_count", medic_pack_value);

					store_script.get_count_of_items();
				}
				else
				{
					Invoke("check_is_heyzap_avail", 0.25f);
				}

				// A win resets the streak of failures.
				PlayerPrefs.SetInt("consecutive_fail", 0);
			}
			else
			{
				// Only losses on levels 10 to 15 count toward the streak, and a loss on any other
				// level resets it. The third counted loss in a row grants reward 5: three more
				// saved missiles, the shield flags set to 0 and the streak cleared.
				if(level_no >= 10 && level_no <= 15)
				{
					int consecutive_fail = PlayerPrefs.GetInt("consecutive_fail" , 0);
					consecutive_fail++;
					PlayerPrefs.SetInt("consecutive_fail", consecutive_fail);

					if( consecutive_fail >= 3 )
					{
						reward_selected = 5;

						is_show_reward = true;

						PlayerPrefs.SetInt("consecutive_fail", 0);
						PlayerPrefs.SetInt("shield_1" , 0);
						PlayerPrefs.SetInt("armour_selected" , 0);

						int saved_missile = PlayerPrefs.GetInt("saved_missiles");
						saved_missile = saved_missile + 3;
						PlayerPrefs.SetInt("saved_missiles" , saved_missile);

						store_script.get_count_of_items();

						PlayerPrefs.SetInt("consecutive_fail" , 0);
					}
				}
				else
				{
					PlayerPrefs.SetInt("consecutive_fail" , 0);
				}

				Invoke("check_is_heyzap_avail", 0.25f);
			}

			// Invoke runs on scaled time, so this half-second delay only elapses while timeScale
			// is above zero.
			Invoke("GameUpAds", 0.5f);
		}
	}

	public void GameUpAds()
	{
		// Sends the level result to analytics and opens the matching complete or fail panel, but
		// only when the integration singleton exists.
		if( game_status )
		{
			if(Zalrotro.IntegrationManager.Instance)
			{
				Zalrotro.IntegrationManager.Instance.UpdateAnalytics("Level_Completed____" + level_no);
				Zalrotro.IntegrationManager.Instance.GameCompletePanel();
			}
		}
		else
		{
			if(Zalrotro.IntegrationManager.Instance)
			{
				Zalrotro.IntegrationManager.Instance.UpdateAnalytics("Level_Failed____" + level_no);
				Zalrotro.IntegrationManager.Instance.GameFailPanel();
			}
		}
	}

	/// <summary>
	/// Calculate scores just adds 
	/// final results into the 
	/// final end game window
	/// </summary>

	public void calculate_scores()
	{
		soldier_killed = GameManager.soldier_killed;
		humvee_destroyed = GameManager.humvee_destroyed;
		heli_destroyed = GameManager.heli_destroyed;

		total_coins = soldier_killed * 5 + humvee_destroyed * 10 + heli_destroyed * 15;

		//level + 1 is increased with levels_unlocked count
		if(game_status == true)
		{
			int saved_total_coins = PlayerPrefs.GetInt("total_coins");
			saved_total_coins = saved_total_coins + total_coins;
			PlayerPrefs.SetInt("total_coins", saved_total_coins);

			// levels_unlocked rises by one only when the level just won is at or past it. For
			// example, with 4 unlocked, winning level 4 makes it 5, while winning level 2 leaves
			// it at 4.
			int unlocked_level = PlayerPrefs.GetInt("levels_unlocked");
			
			if(level_no >= unlocked_level)
			{
				unlocked_level++;
				
				PlayerPrefs.SetInt("levels_unlocked", unlocked_level);
			}
		}
	}

	public void health_changes( int overall_damage)
	{
		// Takes overall damage as a running total, where a negative total means shield. A total of
		// -30 gives 130, split into shield 30 and health 100; a total of 120 gives -20, which is
		// clamped to 0.
		player_health = 100 - overall_damage;

		shield_value = 0;

		if(player_health > 100)
		{
			shield_value = player_health - 100;
			player_health = 100;
		}

		if(player_health < 0)
		{
			player_health = 0;
		}
	}

	public void check_for_rockets()
	{
		// Stores the smaller of the saved count and rocket_remaining, so this can lower the saved
		// missiles but never raise them. With 5 saved, 3 remaining stores 3, while 8 remaining
		// keeps 5.
		int rockets = PlayerPrefs.GetInt("saved_missiles", 0);

		if(rocket_remaining > rockets)
		{
			PlayerPrefs.SetInt("saved_missiles", rockets);
		}
		else
		{
			PlayerPrefs.SetInt("saved_missiles", rocket_remaining);
		}
	}

	/// <summary>
	/// Holds the counts that the air strike and medic pack labels and buttons read on each frame.
	/// </summary>
	public void set_items_gui_values(int air_strike_value, int medic_pack_value, int shield_count_value)
	{
		total_air_strikes = air_strike_value;
		total_medic_packs = medic_pack_value;
		total_shields = shield_count_value;
	}

	/// <summary>
	/// Restores normal time and reloads the scene, like the restart buttons but without the
	/// integration call.
	/// </summary>
	public void start_play()
	{
		Time.timeScale = 1.0f;

		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Recomputes the item values first. If the saved missiles rose above the count seen in Start,
	/// only the difference is sent; otherwise the whole Start count is sent. For example, Start saw
	/// 2 and now 5 sends 3, while still 2 sends 2.
	/// </summary>
	public void refresh_values()
	{
		store_controller.calculate_variable_values();

		int rockets = PlayerPrefs.GetInt("saved_missiles", 0);

		if(rockets > last_saved_missile_count && rocket_launcher_obj != null)
		{
			int get_difference = rockets - last_saved_missile_count;

			print(get_difference);

			rocket_launcher_obj.SendMessage("increase_rockets", get_difference);
		}
		else if(rocket_launcher_obj != null)
		{
			rocket_launcher_obj.SendMessage("increase_rockets", last_saved_missile_count);
		}
	}

	public IEnumerator permit_to_fire()
	{
		// Must be started with StartCoroutine. The 0.3 s wait uses scaled time, so it stalls while
		// the game is paused.
		yield return new WaitForSeconds(0.3f);

		can_fire = true;
	}

	#region heyzap_check

	public void check_is_heyzap_avail()
	{
	}

	#endregion
}
