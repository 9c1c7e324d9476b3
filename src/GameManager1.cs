using UnityEngine;
using System.Collections;

/// <summary>
/// The sound on the main camera: the click that the menus send and the music. A stored "yes"
/// means muted, as in main_menu.
/// </summary>
public class GameManager1 : MonoBehaviour {

	public static bool isSoundMute;
	public static bool isMusicMute;

	public AudioSource click_sound;
	public AudioSource music;

	void Awake()
	{
		// Read from the saved settings so the value in play matches them after a restart.
		isSoundMute=PlayerPrefs.GetString("Sound")=="yes";
		isMusicMute=PlayerPrefs.GetString("Music")=="yes";
		music.mute=isMusicMute;
	}

	void Start()
	{
		music.Play();
	}

	void Update()
	{
		music.mute=isMusicMute;
	}

	void Click()
	{
		if(!isSoundMute)
		{
			click_sound.Play();
		}
	}
}
