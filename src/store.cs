using UnityEngine;
using System.Collections;

/// <summary>
/// The store screen, on the same object as main_menu or InGameGUI, which draw nothing while
/// is_store_selected is set. Items are bought for coins, one at a time, and saved in PlayerPrefs.
/// </summary>
public class store : MonoBehaviour {

	public GUISkin skin;

	public Texture2D store_bg;

	public Rect coins_labelR;
	public Rect item_labelR;

	public GUIStyle buy_btn;
	public Rect buy_btnR;

	public GUIStyle back_btn;
	public Rect back_btnR;

	public GUIStyle play_btn;
	public Rect play_btnR;

	// Prices in coins, in the order of item_keys.
	public int medic_pack_price=200;
	public int missile_price=100;
	public int air_strike_price=500;
	public int shield_price=300;

	[HideInInspector]
	public bool is_store_selected;

	string[] item_names= { "Medic packs", "Missiles", "Air strikes", "Armour" };
	string[] item_keys= { "medic_pack_count", "saved_missiles", "air_strike_count", "shield_1" };
	int[] item_counts=new int[4];

	// Set while a game is in play, so back hands what was bought to the HUD and play is not offered.
	bool is_game_play;

	void Start()
	{
		get_count_of_items();
	}

	void OnGUI()
	{
		if(!is_store_selected)
		{
			return;
		}

		GUI.DrawTexture(new Rect(0,0,1280,800),store_bg);
		GUI.Label(coins_labelR,"Coins: "+PlayerPrefs.GetInt("total_coins"),skin.customStyles[4]);

		int[] prices= { medic_pack_price, missile_price, air_strike_price, shield_price };

		for(int x=0;x<item_keys.Length;x++)
		{
			GUI.Label(new Rect(item_labelR.x,item_labelR.y+x*120,item_labelR.width,item_labelR.height),item_names[x]+": "+item_counts[x]+" ("+prices[x]+" coins)",skin.customStyles[4]);

			if(GUI.Button(new Rect(buy_btnR.x,buy_btnR.y+x*120,buy_btnR.width,buy_btnR.height),"",buy_btn))
			{
				int coins=PlayerPrefs.GetInt("total_coins");

				// Too few coins buys nothing.
				if(coins>=prices[x])
				{
					PlayerPrefs.SetInt("total_coins",coins-prices[x]);
					PlayerPrefs.SetInt(item_keys[x],PlayerPrefs.GetInt(item_keys[x])+1);
					item_counts[x]++;
				}
			}
		}

		if(GUI.Button(back_btnR,"",back_btn))
		{
			is_store_selected=false;

			if(is_game_play)
			{
				SendMessage("refresh_values");
			}
		}

		if(!is_game_play && GUI.Button(play_btnR,"",play_btn))
		{
			is_store_selected=false;
			SendMessage("start_play");
		}
	}

	public void get_count_of_items()
	{
		for(int x=0;x<item_keys.Length;x++)
		{
			item_counts[x]=PlayerPrefs.GetInt(item_keys[x]);
		}
	}

	/// <summary>
	/// Shows the counts in play rather than the saved ones. The order is medic packs, rockets, then
	/// air strikes, as InGameGUI passes them.
	/// </summary>
	public void set_count_ingame(int medic_packs,int rockets,int air_strikes)
	{
		item_counts[0]=medic_packs;
		item_counts[1]=rockets;
		item_counts[2]=air_strikes;
		is_game_play=true;
	}

	public void make_game_play_false()
	{
		is_game_play=false;
	}
}
