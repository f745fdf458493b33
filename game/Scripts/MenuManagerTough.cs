using UnityEngine;
using System;

/// <summary>
/// OnGUI redraws the screen for meState on every GUI pass. Buttons only change meState, quit, or
/// lead into a scene load.
/// </summary>
public class MenuManagerTough : MonoBehaviour 
{
	#region classes

	[Serializable]
	public class slideShowClass
	{
		public Texture2D[] imageSlides;
	}

	#endregion

	#region enums

	[HideInInspector]public enum menuState
	{
		main, //main menu
		play, //play menu
		slide, //loading screen (with story text)
		option, //options menu
		controls  //controls menu
	};

	#endregion

	#region fields

	//DO NOT MODIFY! THIS IS ONLY USED FOR STATES!
	[HideInInspector]	public menuState meState;

	/// <summary>
	/// When true, the menu opens on level selection and no Return button is drawn there.
	/// </summary>
	public bool levelSelect;

	/// <summary>
	/// When true, the state switch is bypassed and the slide show for "Tough Mode" runs on every
	/// GUI pass.
	/// </summary>
	public bool lastLevel;

	public int currentLevelUnlocked = 2;

	private float datTime;

	//load switch to check if machine is loading a level
	public bool load;

	public Texture2D loadTexture;
	
	//style, at the minimum, to assign a background for the controls in this menu.
	public GUIStyle controlsBackground;
	
	//array that contains lists of pictures to load in the menu during the load level "animation" 
	public slideShowClass[] imageClass;

	//index of the slide currently shown
	private int currentSlide;

	//index used for selecting which level to load
	private int selectedLevel;

	//the name of the level to load
	private string levelName;

	//the names of the levels to select from
	public string[] levelStrings;

	#endregion

	#region awake

	/// <summary>
	/// The cursor is shown and unlocked so the GUI buttons can be clicked, even if an earlier scene
	/// locked or hid it.
	/// </summary>
	void Awake ()
	{
		//make sure machine can see cursor, and the cursor is not locked to the screen
		Screen.showCursor = true;
		Screen.lockCursor = false;

		//change the menustate selections so the player starts at the main menu
		meState = menuState.main;

		if (levelSelect == true) 
		{
			meState = menuState.play;
		}

		// GetInt gives 0 when "level" was never saved, so a first run falls into the clamp below.
		currentLevelUnlocked = PlayerPrefs.GetInt("level");
		
		// Values of 2 or less become 2, so two level buttons always show and levelStrings needs at
		// least two entries.
		if(currentLevelUnlocked <= 2)
		{
			currentLevelUnlocked = 2;
			
			PlayerPrefs.SetInt("level", currentLevelUnlocked);
		}
	}

	#endregion

	#region Update

	void Update()
	{
		// Re-read every frame so the number of level buttons follows whatever value is stored
		// under "level".
		currentLevelUnlocked = PlayerPrefs.GetInt("level");
	}

	#endregion

	#region OnGUI

	void OnGUI ()
	{
				if (lastLevel == false) {
						//check each possibility for the menu state, and execute it
						switch (meState) {
						case menuState.main:
				
								mainState ();
				
								break;
				
						case menuState.play:
				
								playState ();
				
								break;
				
						case menuState.slide:
				
								slideShowState ();
				
								break;
				
						case menuState.controls:

								controlState ();
				
								break;
						}
				} else {
						levelName = "Tough Mode";
						
						slideShowState ();
				}

	}

	#endregion

	#region playState

	private void playState ()
		{
				// Needs levelStrings.Length >= currentLevelUnlocked, and an imageClass entry for
				// every index chosen here. With 3 unlocked, buttons sit at y = h/6, h/6 + h/9 and
				// h/6 + 2h/9.
				for (int i = 0; i < currentLevelUnlocked; i++) {

						if (GUI.Button (new Rect (Screen.width / 1.9f - Screen.width / 12, Screen.height / 6 + Screen.height / 9 * i, Screen.width / 6, Screen.height / 9), levelStrings [i])) {
							
								//change the level name to the selection
								selectedLevel = i;
								
								//retrieve the name from the level string array
								levelName = levelStrings [i];

								//change the stage of the menu to the slide show state, which loads the level
								meState = menuState.slide;
						}

				//return to main menu state.
				if (levelSelect == false) {

					if (GUI.Button (new Rect (Screen.width / 2.07f - Screen.width / 24, Screen.height / 20, Screen.width / 6, Screen.height / 9), "Return")) {
						
						meState = menuState.main;
					}
				}
				}
		}

	#endregion


	
	#region controlState
		
		private void controlState ()
	{
				if (GUI.Button (new Rect (Screen.width / 2.07f - Screen.width / 24, Screen.height / 20, Screen.width / 6, Screen.height / 9), "Return")) {
						
						meState = menuState.main;
				}

				//displays controls box, in line with the other images displayed
				GUI.Box (new Rect (10, Screen.height / 6, Screen.width - 20, Screen.height - 130), string.Empty, controlsBackground);
	}
	
	#endregion

	#region slideShowState
	
	private void slideShowState ()
	{
		// Returning here stops currentSlide, which now equals the slide count, from indexing
		// imageSlides.
		if (load == true) 
		{
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), loadTexture);

			Application.LoadLevel (levelName);

			return;
				}

				// imageSlides must be non-empty. With lastLevel set, selectedLevel stays 0, so the
				// slides come from imageClass[0].
				GUI.DrawTexture (new Rect (0f, 0f, Screen.width, Screen.height), imageClass [selectedLevel].imageSlides [currentSlide]);

				//if the player is ready to start the level, load the level, or continue onto the next slide
				if (GUI.Button (new Rect (Screen.width / 1.3f, Screen.height / 1.2f, Screen.width / 6, Screen.height / 9), "Next")) {
			
						currentSlide++;

			
						// With 3 slides, clicks move currentSlide to 1, 2, 3, and the third click
						// sets load.
						if (currentSlide >= imageClass [selectedLevel].imageSlides.Length) {

			                              load = true;
						}
			
				}

		}
	
	#endregion

	#region mainState
	
	private void mainState ()
	{
				//play state, which includes level select
				if (GUI.Button (new Rect (Screen.width / 1.7f - Screen.width / 7, Screen.height / 3, Screen.width / 6, Screen.height / 8), "Play")) {
						meState = menuState.play;
				}

				//controls to the game
				if (GUI.Button (new Rect (Screen.width / 1.7f - Screen.width / 7, Screen.height / 2, Screen.width / 6, Screen.height / 8), "Controls")) {
			
						meState = menuState.controls;
				}

				//a way out
				if (GUI.Button (new Rect (Screen.width / 1.7f - Screen.width / 7, Screen.height / 1.5f, Screen.width / 6, Screen.height / 8), "Exit")) {
			
						Application.Quit ();
				}
		}
	
	#endregion
}
