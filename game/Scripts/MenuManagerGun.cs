/*
 * Shows an OnGUI menu whose meState picks, on each GUI pass, one of a main screen, a level list, a
 * controls panel or a per-level slideshow. The level list draws as many buttons as the PlayerPrefs
 * key "level" holds; Awake makes that at least 1, and Update reads it again every frame. A chosen
 * level stores its index and scene name, and the slideshow walks through that level's textures and
 * loads the scene after the final one. With lastLevel on, the menu is not shown and the slideshow
 * leads to "level7-gun1".
 */
using UnityEngine;

public class MenuManagerGun : MonoBehaviour
{	
	public enum menuState{main, play, slide, option, controls};
	public bool levelSelect;
	public bool lastLevel;
	float datTime;
	
	[System.Serializable]
	public class slideShowClass
	{
		public Texture2D[] imageSlides;
	}
	public bool load;
	public Texture2D loadTexture;
	public GUIStyle controlsBackground;
	public slideShowClass[] imageClass;
	int currentSlide;
	int selectedLevel;
	string levelName;
	[HideInInspector]
	public menuState meState;
	
	///Level Shtuff
	public string[] levelStrings;
	public int currentLevelUnlocked = 1;
	
	void Awake()
	{
		Screen.showCursor = true;
		Screen.lockCursor = false;
		
		meState = menuState.main;
		if(levelSelect)
			meState = menuState.play;
		
		currentLevelUnlocked = PlayerPrefs.GetInt("level");
		// GetInt gives 0 when the key was never saved, so this writes 1 back and the list starts
		// with one button.
		if(currentLevelUnlocked <= 0)
		{
			currentLevelUnlocked = 1;
			PlayerPrefs.SetInt("level",currentLevelUnlocked);
		}
	}
	
	void Update()
	{
		// Reading the key every frame lets a value saved elsewhere show up as extra level buttons
		// without reopening the menu.
		currentLevelUnlocked = PlayerPrefs.GetInt("level");
	}
	
	void OnGUI()
	{
		if(!lastLevel)
		{
			switch(meState)
			{
				case menuState.main:
					mainState();
				break;
				
				case menuState.play:
					playState();
				break;
				
				case menuState.slide:
					slideShowState();
				break;
				
				case menuState.controls:
					controlState();
				break;
			}
		}
		else
		{
			// selectedLevel keeps its default of 0 here, so imageClass[0] supplies the slides.
			levelName = "level7-gun1";
			slideShowState();
		}
	}
	
	void playState()
	{
		for(int i = 0; i < currentLevelUnlocked; i++)
		{
			if(GUI.Button(new Rect(Screen.width/1.9f - Screen.width/12, Screen.height/6 + Screen.height/9 * i, Screen.width/6, Screen.height/9),levelStrings[i]))
			{
				selectedLevel = i;
				levelName = levelStrings[i];
				meState = menuState.slide;
			}
			
			if(!levelSelect)
			if(GUI.Button(new Rect(Screen.width/2.07f- Screen.width/24, Screen.height/20, Screen.width/6, Screen.height/9),"Return"))
			{
				meState = menuState.main;
			}
		}
	}
	
	void controlState()
	{
		if(GUI.Button(new Rect(Screen.width/2.07f - Screen.width/24, Screen.height/20, Screen.width/6, Screen.height/9),"Return"))
		{
			meState = menuState.main;
		}
		
		GUI.Box(new Rect(10,Screen.height/6, Screen.width-20, Screen.height-130), string.Empty, controlsBackground);
	}
	
	void slideShowState()
	{
		if(load)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadTexture);
			Application.LoadLevel(levelName);
			return;
		}
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),imageClass[selectedLevel].imageSlides[currentSlide]);
		
		if(GUI.Button(new Rect(Screen.width/1.3f,Screen.height/1.2f, Screen.width/6, Screen.height/9),"Next"))
		{
			currentSlide ++;
			// For two slides, the second click makes currentSlide 2, which equals Length, so load
			// is set before any read past the array.
			if(currentSlide >= imageClass[selectedLevel].imageSlides.Length)
				load = true;
		}
	}
	
	void mainState()
	{
		if(GUI.Button(new Rect(Screen.width/1.7f - Screen.width/7, Screen.height/3,Screen.width/6, Screen.height/8),"Play"))
		{
			meState = menuState.play;
		}
		
		if(GUI.Button(new Rect(Screen.width/1.7f - Screen.width/7, Screen.height/2,Screen.width/6, Screen.height/8),"Controls"))
		{
			meState = menuState.controls;
		}
		
		if(GUI.Button(new Rect(Screen.width/1.7f - Screen.width/7, Screen.height/1.5f,Screen.width/6, Screen.height/8),"Exit"))
		{
			Application.Quit();
		}
	}
}
