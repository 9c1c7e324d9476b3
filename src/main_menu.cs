/*
 * Draws a main menu with Unity's immediate-mode GUI, scaled from a 1280x800 layout. It moves
 * between a home screen, settings, a quit dialog, a mission picker and a level picker by setting
 * boolean flags. Awake restores the saved sound and music toggles, Start reads the unlocked-level
 * count and finds the ad object, Update maps Escape to backing out of the open screen, and OnGUI
 * draws whichever flags are set on each GUI pass. Choosing a level sets the sibling store
 * component's is_store_selected flag, which also stops this menu from drawing. The gameplay scene
 * is loaded through start_play or the shield screen's play button.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class main_menu : MonoBehaviour {
	
	public GUISkin skin;
	/// <summary>
	/// Static, so it keeps its value across the scene load. Awake resets it to 0, and the shield
	/// play button sets it to 100 + 20 × index; index 2 gives 140.
	/// </summary>
	public static int shield_value;
	
	/// <summary>
	/// Scale factors from the native layout to the real screen. On a 1920x1200 screen, rx =
	/// 1920/1280 = 1.5 and ry = 1200/800 = 1.5.
	/// </summary>
	float rx,ry;
	float	native_width = 1280;
	float	native_height = 800;
	
	public Texture2D bg;
	public Texture2D title;
	public Rect title_R;
	
	public GUIStyle play_btn;
	public Rect play_btnR;
	
	public GUIStyle privacy_btn;
	public Rect privacy_btnR;
	
	public GUIStyle settings_btn;
	public Rect settings_btnR;	

	public GUIStyle rate_us_btn;
	public Rect rate_us_btnR;
	
	public GUIStyle share_btn;
	public Rect share_btnR;
	
	public GUIStyle store_btn;
	public Rect store_btnR;
		
	
	public GUIStyle close_btn;
	public Rect close_btnR;
	
	
	public Texture2D quit_bg;
	public Rect quit_bgR;
	
	
	public GUIStyle yes_btn;
	public Rect yes_btnR;
	
	public GUIStyle no_btn;
	public Rect no_btnR;
	
	
	public Texture2D level_selection_bg;
	public Texture2D level_selection_title;
	public Rect level_selection_titleR;
	
	public GUIStyle level_btn;
	public GUIStyle level_locked_btn;
	/// <summary>
	/// OnGUI reads indices 1 to 10, so this array needs at least 11 entries; index 0 is never
	/// drawn.
	/// </summary>
	public Rect[] level_btnR;
	
	public GUIStyle back_btn;
	public Rect back_btnR;
	
	/// <summary>
	/// Indexed with the same x as mission_selection_btnR, so it must be at least as long as that
	/// array.
	/// </summary>
	public GUIStyle[] mission_selection_btn;
	public Rect[] mission_selection_btnR;
	
	public GUIStyle missionb_selection_locked_btn;
	
	public Texture2D mission_selection_bg;	
	public Texture2D mission_selection_label;
	public Rect mission_selection_labelR;
	
	public Rect play_btn_onShieldR;
	
	public GUIStyle[] shield_btn;
	public Rect[] shield_btnR;	
	
	public GUIStyle select_btn;
	public GUIStyle buy_btn;
	
	public Texture2D store_propmt_bg;
	public Rect store_prompt_bgR;	
	
	
	
	public GUIStyle remove_ads_btn;
	public Rect remove_ads_btnR;	
	
	[HideInInspector]
	public Texture2D settings_bg;
	public Rect settings_bgR;
	
	/// <summary>
	/// True means muted. It is stored as "yes" under the "Sound" key; the music flag works the same
	/// way under "Music".
	/// </summary>
	bool isSoundMute;
	bool isMusicMute;
	
	
	
	public	GUIStyle sound_btn;
	public Rect soundR;
	public	 GUIStyle music_btn;
	public Rect music_btnR;
	public Rect settings_backR;
		
	/// <summary>
	/// Screen flags. The home screen draws only when none of the settings, quit, mission, level or
	/// store-prompt flags is set.
	/// </summary>
	bool is_level_selection;
	bool is_quit_dia;
	bool is_mission_selection;
	bool is_loading;
	store store_script;
	bool is_shield_selection;
	
	bool is_store_prompt;
		
	bool is_setting;
	
	/// <summary>
	/// Each mission covers 10 consecutive levels, so mission 0 holds levels 1 to 10.
	/// </summary>
	int selected_mission;
	int levels_unlocked;
	
	GameObject ads_obj;
	
	private string[]links= {
		
		"https://play.google.com/store/apps/details?id=com.ixrorel.car.stunts.city.racing",
		"https://play.google.com/store/apps/details?id=com.ixrorel.jungle.hunting.newseason",
		"https://play.google.com/store/apps/details?id=com.ixrorel.extreme.counter.strike"
		
	};
	
	public GameObject moreGames;
	
	private int max_type_of_shields = 5;
	private int[] shield_count_array;
	/// <summary>
	/// -1 means no shield is chosen, and shield_value then stays 0.
	/// </summary>
	private int shield_selected;
	
	// Use this for initialization
	void OnEnable(){
		
		//Show Banner
		if(Zalrotro.IntegrationManager.Instance)
		{
			Zalrotro.IntegrationManager.Instance.ShowBanner();
		}
	}	
	/// <summary>
	/// Runs before the first OnGUI, so the toggle buttons show the saved state from the first
	/// frame. The normal look is swapped to active for muted and to focused for unmuted.
	/// </summary>
	void Awake()
	{
		shield_value=0;
		shield_selected=-1;
		
		get_shield_count_array();
		
		// Any other value, including a missing key, counts as unmuted.
		if(PlayerPrefs.GetString("Music")=="yes")
		{
			isMusicMute=true;
			music_btn.normal=music_btn.active;
		}
		else
		{
			isMusicMute=false;
			music_btn.normal=music_btn.focused;
		}
		
		if(PlayerPrefs.GetString("Sound")=="yes")
		{
			isSoundMute=true;
			sound_btn.normal=sound_btn.active;
		}
		else
		{
			isSoundMute=false;
			sound_btn.normal=sound_btn.focused;
		}
	}
	
	void Start () {
		
		store_script=gameObject.GetComponent<store>();
		
		// On a first run, level 1 is seeded as unlocked so the first mission and its first level
		// are playable.
		if(!PlayerPrefs.HasKey("levels_unlocked"))
		{
			PlayerPrefs.SetInt("levels_unlocked",1);
		}
		
		levels_unlocked=PlayerPrefs.GetInt("levels_unlocked");
		
		// If no object carries the tag, ads_obj stays null, and showBanner and the shield play
		// button skip it.
		if(GameObject.FindGameObjectWithTag("ads_obj")!=null)
		{
			ads_obj=GameObject.FindGameObjectWithTag("ads_obj");
		}
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
		
		// Invoked by name after 3 seconds, so renaming showBanner silently stops the call.
		Invoke("showBanner",3);
	}
		
	void showBanner()
	{
		if(ads_obj!=null)
		{
			ads_obj.SendMessage("ShowBanner");
		}
		
	}
		
	// Update is called once per frame
	void Update () {
	
		// Escape closes the innermost open screen in this order: settings, level picker, mission
		// picker. Otherwise it toggles the quit dialog. Closing the level picker this way returns
		// to home, unlike its back button.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(is_setting)
			{
				is_setting=false;
			}
			else if(is_level_selection)
			{
				is_level_selection=false;
			}
			else if(is_mission_selection)
			{
				is_mission_selection=false;
			}			
			else 
			{
				is_quit_dia=!is_quit_dia;
			}			
		}
	}
	
	void OnGUI()
	{
		
		// Returns before the scaling matrix is set, so this label is placed in raw screen pixels.
		if(is_loading)
		{
			GUI.Label(new Rect(Screen.width/2-20,Screen.height/2-20,0,0),"Loading...",skin.customStyles[3]);
			skin.customStyles[3].fontSize=64;
			return;
		}
		
		// While the store component has the screen, nothing here is drawn or handled.
		if(store_script.is_store_selected)
		{
			return;
		}
		
		rx=Screen.width/native_width;
		ry=Screen.height/native_height;
		
		// Non-uniform scaling makes every Rect authored for 1280x800 fill the real screen.
		GUI.matrix=Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(rx,ry,1));	
		
		if(!is_level_selection && !is_quit_dia && !is_mission_selection && !is_store_prompt && !is_setting)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
			GUI.DrawTexture(title_R,title);
			
			if(GUI.Button(play_btnR,"",play_btn))
			{
				// SendMessage needs a Click receiver on the main camera; otherwise Unity logs an
				// error.
				Camera.main.SendMessage("Click");
				is_mission_selection=true;
			}			
			if(GUI.Button(privacy_btnR,"",privacy_btn))
			{
				Camera.main.SendMessage("Click");
				Application.OpenURL("https://ixrorel.weebly.com/policy.html");
			}
			if(GUI.Button(settings_btnR,"",settings_btn))
			{
				Camera.main.SendMessage("Click");
				if(Zalrotro.IntegrationManager.Instance)
				{
					Zalrotro.IntegrationManager.Instance.SettingsGamePanel();
				}
				is_setting=true;
			}
			if(GUI.Button(rate_us_btnR,"",rate_us_btn))
			{
				Camera.main.SendMessage("Click");
				// Builds the store page address from the app's own bundle identifier.
				Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.bundleIdentifier);
			}
			if(GUI.Button(store_btnR,"",store_btn))
			{
				// No click sound here; this only hands the screen to the store component.
				store_script.is_store_selected=true;
			}			
			if(GUI.Button(share_btnR,"",share_btn))
			{
				Camera.main.SendMessage("Click");
				
				// The handler is added before each purchase request and removes itself in
				// OnItemPurchased once the callback arrives.
				if(Zalrotro.IntegrationManager.Instance)
				{
					//Subscribe to inappPurchaseCallback
					Zalrotro.IntegrationManager.Instance.OnItemPurchased += OnItemPurchased;
				
					//Purchase InApp item
					Zalrotro.IntegrationManager.Instance.Purchase_NonConsumable("remove_ads");
				}
			}			
			if(GUI.Button(close_btnR,"",close_btn))
			{
				Camera.main.SendMessage("Click");
				// Because the home branch requires is_quit_dia to be false, the home screen stops
				// drawing from the next pass and the dialog shows alone.
				is_quit_dia=true;
				if(Zalrotro.IntegrationManager.Instance)
				{
					Zalrotro.IntegrationManager.Instance.ExitGamePanel();
				}
			}						
		}		
		
		if(is_setting)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
			GUI.DrawTexture(settings_bgR,settings_bg);
			
			if(GUI.Button(soundR,"",sound_btn))
			{
				// The local flag, the saved pref, GameManager1's static flag and the button look
				// change together so they stay in step.
				if(!isSoundMute)
				{
					Camera.main.SendMessage("Click");
					sound_btn.normal=sound_btn.active;				
					
					isSoundMute=true;
					PlayerPrefs.SetString("Sound","yes");
					
					GameManager1.isSoundMute=true;
				}
				else
				{
					Camera.main.SendMessage("Click");
					sound_btn.normal=sound_btn.focused;
					
					
					isSoundMute=false;
					PlayerPrefs.SetString("Sound","no");
					
					GameManager1.isSoundMute=false;
				}
				
			}
			if(GUI.Button(music_btnR,"",music_btn))
			{
				if(!isMusicMute)
				{
					Camera.main.SendMessage("Click");
					music_btn.normal=music_btn.active;				
					
					isMusicMute=true;
					PlayerPrefs.SetString("Music","yes");
					
					GameManager1.isMusicMute=true;
				}
				else
				{
					Camera.main.SendMessage("Click");
					
					music_btn.normal=music_btn.focused;				
					
					isMusicMute=false;
					PlayerPrefs.SetString("Music","no");
					
					GameManager1.isMusicMute=false;
				}
				
				
			}			
			if(GUI.Button(settings_backR,"",back_btn))
			{ 
				Camera.main.SendMessage("Click");
                   is_setting=false;
			}
			
		}
		
		if(is_quit_dia)
		{
			GUI.DrawTexture(quit_bgR,quit_bg);
			
			if(GUI.Button(yes_btnR,"",yes_btn))
			{
				Camera.main.SendMessage("Click");
				Application.Quit();
			}			
			if(GUI.Button(no_btnR,"",no_btn))
			{
				Camera.main.SendMessage("Click");
			    is_quit_dia=false;
			}						
		}		
		
		if(is_mission_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),mission_selection_bg);
			
			for(int x=0;x<mission_selection_btnR.Length;x++)
			{			
					
				// Mission x unlocks once more than 10·x levels are open. With levels_unlocked =
				// 11, missions 0 and 1 are open; with 10, only mission 0.
				if(levels_unlocked>(x*10))
				{
					if(GUI.Button(mission_selection_btnR[x],"",mission_selection_btn[x]))
					{
						Camera.main.SendMessage("Click");
						selected_mission=x;
						
						is_mission_selection=false;
						is_level_selection=true;
					}					
				}
				else
				{
					// Locked buttons only play the click sound.
					if(GUI.Button(mission_selection_btnR[x],"",missionb_selection_locked_btn))
					{
						Camera.main.SendMessage("Click");
						
					}						
				}				
			}	
			
			if(GUI.Button(back_btnR,"",back_btn))
			{
				Camera.main.SendMessage("Click");
				is_mission_selection=false;
				is_level_selection=false;
			}			
			
		}
		
		
		if(is_level_selection)
		{
			
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),level_selection_bg);
			
			// First global level of the chosen mission; mission 2 starts at 21, and the loop runs
			// to 30. Level n is playable when levels_unlocked ≥ n.
			int levels=selected_mission*10+1;
			for(int x=1;x<=10;x++)
			{
				
				if(levels_unlocked>=levels)
				{
					if(GUI.Button(level_btnR[x],"",level_btn))
					{
						Camera.main.SendMessage("Click");
						// Does not load the scene here. It records the level in GameManager and
						// hands the screen to the store component.
						GameManager.level_no=levels;
						
						store_script.is_store_selected=true;
					}					
					// Shows 1 to 10 within the mission, not the global level number.
					GUI.Label(level_btnR[x],x.ToString(),skin.customStyles[2]);
				}
				else
				{
					if(GUI.Button(level_btnR[x],"",level_locked_btn))
					{
						Camera.main.SendMessage("Click");
					}	
				}
				
				levels++;
			}
			
			
			if(GUI.Button(back_btnR,"",back_btn))
			{ 
				Camera.main.SendMessage("Click");
                   is_level_selection=false;
				   is_mission_selection=true;
			}
		}
		
		
		if(is_shield_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
			
			for(int m=0;m<shield_count_array.Length;m++)
			{
				if(GUI.Button(shield_btnR[m],"",shield_btn[m]))
				{
					Camera.main.SendMessage("Click");
				}
				
				GUI.Label(shield_btnR[m],shield_count_array[m].ToString(),skin.customStyles[9]);
				
				// A shield with no count shows a buy button, which only clicks; otherwise a select
				// button appears 270 units below the shield.
				if(shield_count_array[m]<=0)
				{
					if(GUI.Button(new Rect(shield_btnR[m].x,shield_btnR[m].y+270,250,60),"",buy_btn))
					{
						Camera.main.SendMessage("Click");
					}
					
				}
				else
				{
					if(GUI.Button(new Rect(shield_btnR[m].x,shield_btnR[m].y+270,250,60),"",select_btn))
					{
						Camera.main.SendMessage("Click");
						set_btn_display(m);
					}					
					
				}
				
			}
			
			
			if(GUI.Button(play_btn_onShieldR,"",play_btn))
			{
				Camera.main.SendMessage("Click");
				is_loading=true;
				
				if(shield_selected!=-1)
				{
					shield_value=100+(shield_selected*20);
				}
				
				// The load coroutine starts first; an ad is then shown if one is ready, and the
				// banner is hidden.
				StartCoroutine(load_level());	
				
				if(Advertisement.IsReady()) 
				{
					Advertisement.Show();
				} 
		
				if(ads_obj!=null)
				{
					ads_obj.SendMessage("HideBanner");
				}
				
			}
		}

		if(is_store_prompt)
		{		
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);		
			GUI.DrawTexture(store_prompt_bgR,store_propmt_bg);			
			
			// Both answers return to the mission picker; yes also hands the screen to the store
			// component.
			if(GUI.Button(yes_btnR,"",yes_btn))
			{
				Camera.main.SendMessage("Click");
				is_store_prompt=false;
				is_mission_selection=true;
				store_script.is_store_selected=true;
			}			
			if(GUI.Button(no_btnR,"",no_btn))
			{
				Camera.main.SendMessage("Click");
				is_store_prompt=false;
				
				is_mission_selection=true;
			}									
		}		
		
	}
	
	IEnumerator load_level()
	{
		// Loads the scene named "1" without blocking. Yielding the operation resumes the coroutine
		// when loading finishes, so the scene must be in the build list.
		AsyncOperation async = Application.LoadLevelAsync("1");
    	yield return async;
	}	
	
	/// <summary>
	/// Creates max_type_of_shields slots and writes 0 to any missing "shield_x" key. Each slot is
	/// then set to 1.
	/// </summary>
	public void get_shield_count_array()
	{
		shield_count_array=new int[max_type_of_shields];
		
		for(int x=0;x<max_type_of_shields;x++)
		{
			if(!PlayerPrefs.HasKey("shield_"+x))
			{
				PlayerPrefs.SetInt("shield_"+x,0);
			}
			
			shield_count_array[x]=1;
		}		
	}
	
	/// <summary>
	/// Gives the chosen shield the focused look and all the others the active look. An out-of-range
	/// index highlights none and leaves shield_selected unchanged.
	/// </summary>
	public void set_btn_display(int selected_item)
	{
		for(int x=0;x<shield_count_array.Length;x++)
		{
			if(x==selected_item)
			{
				shield_btn[x].normal=shield_btn[x].focused;
				shield_selected=x;
			}
			else
			{
				shield_btn[x].normal=shield_btn[x].active;
			}
		}
	}
	
		/// <summary>
		/// A level number of 0 falls back to the highest unlocked level. Unless the level picker is
		/// open, the highest unlocked level replaces whatever level was chosen.
		/// </summary>
		public void start_play()
	{
			if(GameManager.level_no==0)
			{
				GameManager.level_no=levels_unlocked;
			}
			
			if(!is_level_selection)
			{
				GameManager.level_no=levels_unlocked;
			}			
		    is_loading=true;
		    
		    if(Zalrotro.IntegrationManager.Instance)
		    {
			    Zalrotro.IntegrationManager.Instance.EveryLoadingScreen();
		    }
		    StartCoroutine(load_level());		
	}
	
		public void show_ads()
	{
			if(Zalrotro.IntegrationManager.Instance)
			{
				Zalrotro.IntegrationManager.Instance.HideBanner();
			}
	}
		
		
	// Call back to return user purchased item.
	void OnItemPurchased(bool result, string id) {
		// RemoveAds is saved only for a successful "remove_ads" result, but the handler
		// unsubscribes on every callback.
		if(result && id.Equals("remove_ads")){
			PlayerPrefs.SetString("RemoveAds", "true");
		}
		//Unsubscribe to inappPurchaseCallback
		if(Zalrotro.IntegrationManager.Instance)
		{
			Zalrotro.IntegrationManager.Instance.OnItemPurchased -= OnItemPurchased;
		}
	}		
	
			
}
