/*
 * Runs the menus and game flow from touch input: Start chooses language textures and camera
 * settings from the screen's shape, and Update raycasts every new touch and dispatches on the hit
 * collider's tag and name. The screen state lives in menuType (10 for the main menu, 1 for the
 * difficulty screen, 80 to 89 in a grid). LaunchMenu takes that state and returns the updated
 * value, and difficulty holds the chosen level or 90 for none. Starting a grid clears timerStart
 * so the tail of Update restarts the chronometer. EndGrid stops it and records the time outside
 * training, and OnApplicationPause adds time spent away.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;


[Serializable]
public class game : MonoBehaviour {
	
	public Texture2D menuBG;
	
	/// <summary>
	/// For the main and difficulty buttons, the ...1 arrays hold each button's normal texture and
	/// the ...2 arrays its highlighted one, index for index with the button arrays.
	/// </summary>
	public Texture2D[] menuMain1;
	public Texture2D[] menuMain2;
	/// <summary>
	/// SetLanguage reads these reserves up to index 17, so each needs at least 18 entries.
	/// </summary>
	public Texture2D[] frenchReserve;
	public Texture2D[] englishReserve;
	public Texture2D[] inGame1;
	public Texture2D[] inGame2;
	
	public Texture2D[] menuDiff1;
	public Texture2D[] menuDiff2;
	
	public Transform creditsCont;
	public bool hasToAppear;
	
	
	//Boutons menus
	[HideInInspector]
	public Transform camControl;
	public Transform[] menuBoutons;
	public Transform[] menu0Boutons;
	public Transform[] menu1Boutons;
	public Transform[] menu2Boutons;
	public Transform[] inGameBoutons;
	/// <summary>
	/// Maps the selected difficulty index 0 to 4 to the value handed to Generator.Calcul when a
	/// grid is built.
	/// </summary>
	public int[] difficulties;
	
	//CM variables
	[HideInInspector]
	public int difficulty;
	
	/// <summary>
	/// This class only ever sets 4; EndGrid returns early for 1 to 3 without stopping the
	/// chronometer.
	/// </summary>
	public int gameType;
	public Transform menuPause;
	public bool isPaused;
	public bool hasPaused;
	/// <summary>
	/// Set when the main menu's type 2 entry is chosen; training grids raise the chronometer and
	/// help button and never record the time.
	/// </summary>
	public bool isTraining;
	
	/// <summary>
	/// Cleared for good once the player dismisses the help, through the "beginner" PlayerPrefs key
	/// that Start reads.
	/// </summary>
	public bool beginnerHelp = true;
	public Transform bHelpTransform;
	public Transform bHelpFond;
	[HideInInspector]
	public bool enteringName;
	
	public Transform chrono;
	public Transform chronoControl;
	[HideInInspector]
	public bool timerStart;
	/// <summary>
	/// Reset to 0 when a grid starts; EndGrid copies it into zeTime first, so it is the value left
	/// for gameTypes 1 to 3.
	/// </summary>
	public float dummyTime;
	
	public Transform modeSViewer;
	public bool modeSelected;
	
	/// <summary>
	/// Codes for menuType: 10 main menu, 1 difficulty screen, 80 to 89 in a grid (LaunchMenu
	/// returns 84); 0 and 2 only route back to 10.
	/// </summary>
	[HideInInspector]
	public int menuType;
	public bool inMenus;
	/// <summary>
	/// Last tapped menu entry, passed to LaunchMenu as its type; Start sets it to 90.
	/// </summary>
	public int menuSelect;
	public int inGameSelect;
	public GameObject zeGame;
	public Light menuLight;
	/// <summary>
	/// Shared loop counter used by several methods, including MakeAppear on both sides of its
	/// yield; every loop resets it before use.
	/// </summary>
	public int i;
	public int index;
	public int x;
	public int y;
	public int z;
	public int actualy;
	public int actualz;
	public bool isChanging;
	public bool isSelected;
	public int selectedNumber;
	public Transform selector;
	public Transform mMenuColContr;
	public Transform mP1ColContr;
	public Transform m1RColContr;
	public Transform boutonHelpControl;
	public float zeTime;
	public float zeTime1;
	public float zeTime2;
	public Transform zeCamera;
	
	
	/// <summary>
	/// Screen height over width times 4, computed once in Start to pick the camera setup.
	/// </summary>
	public float camSize;
	public string pauseTime;
	public bool progPaused;
	/// <summary>
	/// Camera local position used while a grid is shown; BackToMenu puts defaultPos back.
	/// </summary>
	public Vector3 camPos;
	public Vector3 defaultPos;
	
	/// <summary>
	/// Local z values that bring the help bubble and help button into view in a grid; z -600 on the
	/// bubble is its hidden position.
	/// </summary>
	public float bhelpPos;
	public float boutonhelpPos;

	/// <summary>
	/// Transform.localPosition returns a struct copy, so each helper reads it, changes one axis and
	/// writes the whole vector back; a field of the returned copy cannot be assigned directly.
	/// </summary>
	private static void SetLocalX(Transform target, float value){
		Vector3 pos = target.localPosition;
		pos.x = value;
		target.localPosition = pos;
	}
	
	private static void SetLocalY(Transform target, float value){
		Vector3 pos = target.localPosition;
		pos.y = value;
		target.localPosition = pos;
	}
	
	private static void SetLocalZ(Transform target, float value){
		Vector3 pos = target.localPosition;
		pos.z = value;
		target.localPosition = pos;
	}
	
	private static void SetPositionZ(Transform target, float value){
		Vector3 pos = target.position;
		pos.z = value;
		target.position = pos;
	}
	
	/// <summary>
	/// Reading renderer.material gives the renderer its own material instance, so the alpha change
	/// touches only this object.
	/// </summary>
	private static void SetAlpha(Transform target, float value){
		Color col = target.renderer.material.color;
		col.a = value;
		target.renderer.material.color = col;
	}

	public void  Start (){
		Application.runInBackground = true;
		// SetLanguage must run before the texture loops below, which copy entries of menuMain1 and
		// menuDiff1 that it replaces.
		if(Application.systemLanguage == SystemLanguage.French) SetLanguage(0);
		else SetLanguage(1);
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		defaultPos.x = 57;
		defaultPos.y = 0;
		defaultPos.z = 0;
		
		float height = Screen.height;
		float width = Screen.width;
		// A 1920 by 1080 landscape screen gives 1080/1920*4 = 2.25 and takes the last branch with
		// field of view 28. A 1024 by 768 screen gives 3.0 and takes the 2.6 branch with 35.
		camSize = height/width*4;
		
		//CM règle la bulle de names
		SetLocalX(bHelpTransform, 77.5f);
		bhelpPos = -0.2f;
		boutonhelpPos = -12.4f;
		// Only ratios above 2.5 and up to 2.6 get field of view 33; both taller branches also
		// shift the help button and the grid camera position.
		if(camSize>2.5f && camSize<=2.6f){
			SetLocalY(boutonHelpControl, 6.2f);
			zeCamera.GetComponent<Camera>().fieldOfView = 33;
			camPos.x = 60.76f;
			camPos.y = 0.07f;
			camPos.z = -0.9f;
		}
		
		else if(camSize>2.6f){
			SetLocalY(boutonHelpControl, 6.2f);
			zeCamera.GetComponent<Camera>().fieldOfView = 35;
			camPos.x = 60.76f;
			camPos.y = 0.07f;
			camPos.z = -0.9f;
		}
		else{
			SetLocalX(bHelpTransform, 76.5f);
			bhelpPos = 0;
			boutonhelpPos = 0;
			zeCamera.GetComponent<Camera>().fieldOfView = 28;
			camPos.x = 57;
			camPos.y = 0;
			camPos.z = 0;
		}
		
		// Sentinels: 10 marks the main menu, and 90 marks nothing selected for menuSelect,
		// difficulty and inGameSelect.
		menuType = 10;
		menuSelect = 90;
		difficulty = 90;
		inGameSelect = 90;
		modeSelected = false;
		
		isChanging = false;
		isSelected = false;
		
		// Parks the help bubble at z -600, the hidden position Update checks before showing it.
		SetLocalZ(bHelpTransform, -600);
		
		
		// Main buttons start fully transparent with their normal texture; the ButtonAppear
		// coroutines started below fade them in.
		for(i = 0; i < menuBoutons.Length; i++){
			if(menuBoutons[i] != null){
				SetAlpha(menuBoutons[i], 0);
				menuBoutons[i].renderer.material.mainTexture = menuMain1[i];
			}
		}
		for(i = 0; i < menu1Boutons.Length; i++){
			SetAlpha(menu1Boutons[i], 0);
			menu1Boutons[i].renderer.material.mainTexture = menuDiff1[i];
		}
		
		for(i = 0; i < inGameBoutons.Length; i++){
			inGameBoutons[i].renderer.material.mainTexture = inGame1[i];
		}
		for(i = 0; i < menuBoutons.Length; i++){
			StartCoroutine(menuBoutons[i].gameObject.GetComponent<ButtonAppear>().Appear());
		}
		
		// Any stored value other than "false", including no value at all, leaves the help enabled.
		if(PlayerPrefs.GetString("beginner")=="false") beginnerHelp = false;
		inMenus = true;
	}
	
	/// <summary>
	/// Type 0 loads French textures and any other value English, writing reserve entries into the
	/// live texture arrays. menuMain1[0], menuDiff1[5] and menuDiff2[5] keep their inspector
	/// values. Only the credits panel and help background are retextured at once; buttons take the
	/// new entries when their textures are next assigned.
	/// </summary>
	public void SetLanguage(int type) {
		if(type == 0){
			menuMain1[1] = frenchReserve[0];
			menuMain1[2] = frenchReserve[1];
			menuMain1[3] = frenchReserve[2];
			menuMain1[4] = frenchReserve[15];
			
			
			inGame1[0] = frenchReserve[2];
			inGame2[0] = frenchReserve[2];
			
			menuDiff1[0] = frenchReserve[3];
			menuDiff1[1] = frenchReserve[4];
			menuDiff1[2] = frenchReserve[5];
			menuDiff1[3] = frenchReserve[6];
			menuDiff1[4] = frenchReserve[7];
			menuDiff1[6] = frenchReserve[13];
			menuDiff1[7] = frenchReserve[14];
			
			menuDiff2[0] = frenchReserve[8];
			menuDiff2[1] = frenchReserve[9];
			menuDiff2[2] = frenchReserve[10];
			menuDiff2[3] = frenchReserve[11];
			menuDiff2[4] = frenchReserve[12];
			menuDiff2[6] = frenchReserve[13];
			menuDiff2[7] = frenchReserve[14];
			
			creditsCont.renderer.material.mainTexture = frenchReserve[16];
			bHelpFond.renderer.material.mainTexture = frenchReserve[17];
			
		}
		else{
			menuMain1[1] = englishReserve[0];
			menuMain1[2] = englishReserve[1];
			menuMain1[3] = englishReserve[2];
			menuMain1[4] = englishReserve[15];
			
			inGame1[0] = englishReserve[2];
			inGame2[0] = englishReserve[2];
			
			menuDiff1[0] = englishReserve[3];
			menuDiff1[1] = englishReserve[4];
			menuDiff1[2] = englishReserve[5];
			menuDiff1[3] = englishReserve[6];
			menuDiff1[4] = englishReserve[7];
			menuDiff1[6] = englishReserve[13];
			menuDiff1[7] = englishReserve[14];
			
			menuDiff2[0] = englishReserve[8];
			menuDiff2[1] = englishReserve[9];
			menuDiff2[2] = englishReserve[10];
			menuDiff2[3] = englishReserve[11];
			menuDiff2[4] = englishReserve[12];
			menuDiff2[6] = englishReserve[13];
			menuDiff2[7] = englishReserve[14];
			
			creditsCont.renderer.material.mainTexture = englishReserve[16];
			bHelpFond.renderer.material.mainTexture = englishReserve[17];
			
		}
		
		
	}
	
	
	/// <summary>
	/// Pausing stores the wall-clock time as text. Resuming converts both stamps to seconds and
	/// adds the difference to the chronometer, so time spent away counts. The resume branch runs
	/// only after a recorded pause.
	/// </summary>
	public void OnApplicationPause (bool paused) {
		if(paused){
			progPaused = true;
			pauseTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
		}
		
		else if(!paused && progPaused){
			String currentTimeString = DateTime.Now.ToString(CultureInfo.InvariantCulture);
			// Both times are written in the invariant culture, "MM/dd/yyyy HH:mm:ss". The string is
			// split on space into date and time, the date on "/", and the time on ":". The date
			// fields give the number of days from today.
			String[] firstStringTab = pauseTime.Split(' ');
			String[] firstStringDay = firstStringTab[0].Split('/');
			String[] firstStringTime = firstStringTab[1].Split(':');
			// Both day offsets are measured against DateTime.Today at resume. Paused at 23:59:50
			// and resumed at 00:00:10 the next day, the first stamp is 86390 - 86400 = -10 and the
			// second is 10, so 20 seconds are added.
			int firstStringTimeSeconds = int.Parse(firstStringTime[2]) + int.Parse(firstStringTime[1]) * 60 + int.Parse(firstStringTime[0]) * 3600 + (new DateTime(int.Parse(firstStringDay[2]), int.Parse(firstStringDay[0]), int.Parse(firstStringDay[1])) - DateTime.Today).Days*86400;
			
			String[] secondStringTab = currentTimeString.Split(' ');
			String[] secondStringDay = secondStringTab[0].Split('/');
			String[] secondStringTime = secondStringTab[1].Split(':');
			int secondStringTimeSeconds = int.Parse(secondStringTime[2]) + int.Parse(secondStringTime[1]) * 60 + int.Parse(secondStringTime[0]) * 3600 + (new DateTime(int.Parse(secondStringDay[2]), int.Parse(secondStringDay[0]), int.Parse(secondStringDay[1])) - DateTime.Today).Days*86400;
			int sumToAdd = secondStringTimeSeconds - firstStringTimeSeconds;
			chrono.GetComponent<chronometer>().AddTime(sumToAdd);
			progPaused = false;
		}
	}
	
	
	/// <summary>
	/// Returns the given screen's buttons to their normal textures. For menuType 10, only a button
	/// showing its highlighted texture is swapped back. On the difficulty screen and in a grid,
	/// menu1Boutons[6] is also pushed back to z 90, its position while no difficulty is chosen.
	/// </summary>
	public void ResetMenuElements(bool inMenus, int menuType){
		if(menuType == 10){
			for(i = 0; i < menuBoutons.Length; i++){
				if(menuBoutons[i].renderer.material.mainTexture == menuMain2[i])
				menuBoutons[i].renderer.material.mainTexture = menuMain1[i];
			}
		}
		else if(menuType == 0){
			return;
		}
		
		else if(menuType == 1){
			for(i = 0; i < menu1Boutons.Length; i++){
				menu1Boutons[i].renderer.material.mainTexture = menuDiff1[i];
			}
			SetLocalZ(menu1Boutons[6], 90);
		}
		
		else if(menuType == 2){
			//Pour entrer le nom, rien en particulier je pense.
			return;
		}
		else if(menuType>79 && menuType < 90){
			for(i = 0; i < inGameBoutons.Length; i++){
				inGameBoutons[i].renderer.material.mainTexture = inGame1[i];
			}
			SetLocalZ(menu1Boutons[6], 90);
		}
	}
	
	
	/// <summary>
	/// Acts on a tapped entry for the current screen and returns the menuType that follows, which
	/// callers assign back. From the main menu, type 2 returns 1 with isTraining set, type 1 also
	/// returns 1, and other types come back unchanged; unhandled combinations return 0.
	/// </summary>
	public int LaunchMenu(int type, int menuType){
		int j;
		if(menuType == 10){
			// mMenuColContr goes to z 600 and the other two to 0; every path back to menuType 10
			// reverses these three values.
			SetLocalZ(mMenuColContr, 600);
			SetLocalZ(mP1ColContr, 0);
			SetLocalZ(m1RColContr, 0);

			for(j = 0; j < menuBoutons.Length; j++){
				StartCoroutine(menuBoutons[j].gameObject.GetComponent<ButtonAppear>().Disappear());
			}
			if(type == 2) zeGame.GetComponent<S_interface>().MenuType(1);
			else if(type == 1) zeGame.GetComponent<S_interface>().MenuType(0);
			
			camControl.transform.animation.Play("avance");
			
			for(j = 0; j < menu1Boutons.Length; j++){
				StartCoroutine(menu1Boutons[j].gameObject.GetComponent<ButtonAppear>().Appear());
			}
			if(type == 2){
				isTraining = true;
				return 1;
			}
			else{
				isTraining = false;
				return type;
			}
		}
		else if(menuType == 0){
			return 10;
		}
		else if(menuType == 1){
			for(j = 0; j < menu1Boutons.Length; j++){
				StartCoroutine(menu1Boutons[j].gameObject.GetComponent<ButtonAppear>().Disappear());
			}
			// Type 5 leaves the difficulty screen: it clears the selection to 90, hides the times,
			// plays the camera back and brings the main buttons in again.
			if(type == 5){
				ResetMenuElements(false, 1);
				difficulty = 90;
				zeGame.GetComponent<database>().HideTextTime(0);
				//Recule sur camCont et coupe le jeu. Retour au menu principal.
				camControl.transform.animation.Play("recule");
				for(j = 0; j < menuBoutons.Length; j++){
					StartCoroutine(menuBoutons[j].gameObject.GetComponent<ButtonAppear>().Appear());
				}
				SetLocalZ(mMenuColContr, 0);
				SetLocalZ(mP1ColContr, 600);
				SetLocalZ(m1RColContr, 600);
				zeCamera.GetComponent<AdsController>().HideAd();
				return 10;
			}
			else if(type == 6){
				// Starting a grid requires difficulty to be a chosen index 0 to 4, since it
				// indexes difficulties.
				zeGame.GetComponent<Generator>().Calcul(difficulties[difficulty]);
				zeGame.GetComponent<S_interface>().ChooseBg();
				gameType= 4;
				// Training raises the chronometer and puts the help button at boutonhelpPos;
				// otherwise the help button goes to z -20 and the chronometer to z 0.
				if(isTraining){
					zeGame.GetComponent<select>().EnableTraining();
					//Monte le compteur de temps
					SetPositionZ(chronoControl, -20);
					SetLocalZ(boutonHelpControl, boutonhelpPos);
				}
				else{
					zeGame.GetComponent<select>().DisableTraining();
					SetPositionZ(chronoControl, 0);
					SetLocalZ(boutonHelpControl, -20);
				}
				menuLight.intensity = 0;
				zeGame.GetComponent<S_interface>().MenuType(0);
				zeCamera.GetComponent<AdsController>().HideAd();
				// The grid view uses the camPos chosen in Start; BackToMenu restores defaultPos.
				zeCamera.localPosition = camPos;
				camControl.transform.animation.Play("recule2");
				ResetMenuElements(false, 1);
				zeGame.GetComponent<database>().HideTextTime(0);
				dummyTime = 0;
				hasPaused = false;
				isPaused = false;
				SetLocalZ(mMenuColContr, 0);
				SetLocalZ(mP1ColContr, 600);
				SetLocalZ(m1RColContr, 600);
				// Leaving inMenus lets the tail of Update run, which shows the beginner help and
				// starts the chronometer while timerStart is false.
				inMenus = false;
				return 84;
			}
		}
		else if(menuType == 2){
			return 10;
		}
		else if(menuType>79 && menuType < 90){
			// In a grid only type 0 is handled, leading back to the main menu.
			if(type == 0){
				BackToMenu();
				SetLocalZ(mMenuColContr, 0);
				SetLocalZ(mP1ColContr, 600);
				SetLocalZ(m1RColContr, 600);
				return 10;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Lowers each difficulty button's alpha by 200 × deltaTime / 20 per pass. The outer loop makes
	/// four passes over the same array, so one call removes 40 × deltaTime, about 0.67 at 60 frames
	/// per second.
	/// </summary>
	public void MakeDisappear(){
		Transform[] zeBoutons;
		for(i = 0; i < 4; i++){
			zeBoutons = menu1Boutons;
			if(i==1) zeBoutons = menu1Boutons;
			for(int j = 0; j< zeBoutons.Length; j++){
				SetAlpha(zeBoutons[j], zeBoutons[j].renderer.material.color.a - 200 * Time.deltaTime/20);
			}
		}
	}
	
	public void Update (){
		
		// Only touches in their Began phase count, each raycast from the main camera; the first
		// matching branch below handles the hit.
		for(int c = 0; c < Input.touchCount; c++){
			if(Input.GetTouch(c).phase == TouchPhase.Began){
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(c).position);
				if(Physics.Raycast(ray, out hit)){
					// The igMenuBase quit button exits at once, before the general menu branch can
					// treat it as an entry.
					if(inMenus && hit.collider.tag == "igMenuBase" && hit.collider.name == "MenuQuit") Application.Quit();
					else if(inMenus && hit.collider.tag == "igMenu1S"){
						// On the difficulty screen this clears the previous highlight before a new
						// one is set.
						ResetMenuElements(inMenus, menuType);
						String[] leDiffTemps = new String[12];
						
						
						
						// Tapping the already chosen difficulty deselects it: its normal texture
						// returns, difficulty goes back to 90, element 6 returns to z 90, and the
						// database gets twelve empty time strings.
						if(difficulty==System.Array.IndexOf(menu1Boutons, hit.transform)){
							menu1Boutons[difficulty].renderer.material.mainTexture = menuDiff1[difficulty];
							difficulty = 90;
							SetLocalZ(menu1Boutons[6], 90);
							for(int k = 0; k < leDiffTemps.Length; k++) leDiffTemps[k] = String.Empty;
							zeGame.GetComponent<database>().DummyDiff(difficulty);
							zeGame.GetComponent<database>().UpdateTextTime(0, leDiffTemps, 99, difficulty);
						}
						else{
							// Collider names map to difficulties 0 to 4. The tapped button gets
							// its highlighted texture, element 6 moves to z 58.2, and the online
							// times for that level are fetched into leDiffTemps.
							if(hit.collider.name == "Debu") difficulty = 0;
							if(hit.collider.name == "Facile") difficulty = 1;
							if(hit.collider.name == "Norm") difficulty = 2;
							if(hit.collider.name == "Diff") difficulty = 3;
							if(hit.collider.name == "Comp") difficulty = 4; 
							menu1Boutons[difficulty].renderer.material.mainTexture = menuDiff2[difficulty];
							if(!isTraining){
								SetLocalZ(menu1Boutons[6], 58.2f);
							}
							else{
								SetLocalZ(menu1Boutons[6], 58.2f);
							}
							for(int k = 0; k < leDiffTemps.Length; k++) leDiffTemps[k] = String.Empty;
							StartCoroutine(zeGame.GetComponent<database>().GetOnlineTime(difficulty, leDiffTemps, 0));
						}
						
					}
					else if(inMenus && hit.collider.tag != "igDecor" && hit.collider.name != "MenuCred" && hit.collider.name != "credits_collider"){
						if(hit.collider.name=="MenuHasa") menuSelect = 1;
						if(hit.collider.name=="MenuEntr") menuSelect = 2;
						if(hit.collider.name=="MenuQuit") menuSelect = 3;
						if(hit.collider.name=="MenuCred") SetPositionZ(creditsCont, 60);
						if(hit.collider.name=="credits_collider") SetPositionZ(creditsCont, 70);
						if(hit.collider.name=="Debu") menuSelect = 0;
						if(hit.collider.name=="Facile") menuSelect = 1;
						if(hit.collider.name=="Norm") menuSelect = 2;
						if(hit.collider.name=="Diff") menuSelect = 3;
						if(hit.collider.name=="Comp") menuSelect = 4;
						if(hit.collider.name=="Retour") menuSelect = 5;
						if(hit.collider.name=="Avancer") menuSelect = 6;
						menuType = LaunchMenu(menuSelect, menuType);
					}
					else if(inMenus && hit.collider.tag != "igDecor"){
						if(hit.collider.name=="MenuCred") SetPositionZ(creditsCont, 60);
						else if(hit.collider.name=="credits_collider") SetPositionZ(creditsCont, 70);
					}
					else if(!inMenus){
						if(hit.collider.name == "MenuQuit" && !isPaused){
							zeGame.GetComponent<S_interface>().ShowIGMenu(0, false);
							hasPaused = true;
							isPaused = true;
						}
						else if(hit.collider.name == "MenuQuit" && isPaused){
							zeGame.GetComponent<S_interface>().HideIGMenu();
							isPaused = false;
						}
						else if(hit.collider.tag == "igPause"){
							if(hit.collider.name == "_con5"){
								zeGame.GetComponent<S_interface>().HideIGMenu();
								isPaused = false;
							}
							else if(hit.collider.name == "_qui4"){
								zeGame.GetComponent<S_interface>().HideIGMenu();
								isPaused = false;
								BackToMenu();
							}
						}
						// A second chain, checked after the pause handling, covers name entry,
						// end-of-grid choices and help.
						if(hit.collider.name == "pseudo_collider"){
							enteringName = true;
							zeGame.GetComponent<database>().EditName(true);
						}
						else if(hit.collider.name == "notNow_collider"){
							enteringName = false;
							zeGame.GetComponent<database>().EditName(false);
							zeGame.GetComponent<S_interface>().ShowIGMenu(2, true);
						}
						else if(hit.collider.name == "ok_collider"){
							enteringName = false;
							StartCoroutine(zeGame.GetComponent<database>().ConfirmName());
						}
						else if(hit.collider.name == "backToMenu"){
							zeGame.GetComponent<S_interface>().HideIGMenu();
							BackToMenu();
						}
						else if(hit.collider.name == "nextGrid"){
							zeGame.GetComponent<select>().Reset();
							zeGame.GetComponent<select>().ResetSelector();
							zeGame.GetComponent<Generator>().Calcul(difficulties[difficulty]);
							zeGame.GetComponent<S_interface>().HideIGMenu();
							gameType = 4;
							menuLight.intensity = 0;
							zeGame.GetComponent<database>().HideTextTime(1);
							chrono.GetComponent<chronometer>().StopChrono();
							timerStart = false;
							hasPaused = false;
							isPaused = false;
							zeCamera.GetComponent<AdsController>().HideAd();
							inMenus = false;
						}
						else if(hit.collider.name == "retryCo") StartCoroutine(zeGame.GetComponent<database>().RecordTime(zeTime, difficulty));
						else if(hit.collider.name == "MenuHelp"){
							SetLocalZ(bHelpTransform, bhelpPos);
						}
						else if(hit.collider.name == "beginnerHelpCollider"){
							beginnerHelp = false;
							SetLocalZ(bHelpTransform, -600);
							PlayerPrefs.SetString("beginner", "false");
							PlayerPrefs.Save();
						}
						else if(hit.collider.name == "fin2Back"){
							zeGame.GetComponent<S_interface>().HideIGMenu();
							BackToMenu();
						}
						else if(hit.collider.name == "fin2Cont"){
							zeGame.GetComponent<select>().Reset();
							zeGame.GetComponent<select>().ResetSelector();
							zeGame.GetComponent<Generator>().Calcul(difficulties[difficulty]);
							zeGame.GetComponent<S_interface>().HideIGMenu();
							gameType = 4;
							menuLight.intensity = 0;
							zeGame.GetComponent<database>().HideTextTime(1);
							chrono.GetComponent<chronometer>().StopChrono();
							timerStart = false;
							hasPaused = false;
							isPaused = false;
							zeCamera.GetComponent<AdsController>().HideAd();
							inMenus = false;
						}
					}
				}
			}
		}
		
		// Nothing below runs while a menu is showing.
		if(inMenus) return;
		
		// In training with help enabled, the bubble appears once the camera animation stops, and
		// only if it still sits at the hidden z -600.
		if(!(camControl.transform.animation.isPlaying) && isTraining && beginnerHelp){
			if(bHelpTransform.localPosition.z == -600) SetLocalZ(bHelpTransform, bhelpPos);
		}
		
		// Runs once per grid start: clears the chronometer text, records Time.time in zeTime1 and
		// starts the chronometer coroutine. timerStart stays true until EndGrid, BackToMenu or a
		// restart clears it.
		if(timerStart == false){
			print("prout");
			chrono.GetComponent<TextMesh>().text = String.Empty;
			zeTime1 = Time.time;
			StartCoroutine(chrono.GetComponent<chronometer>().StartChrono(2));
			timerStart = true;
		}
	}
	
	/// <summary>
	/// Fades out whichever of the main and difficulty button sets is not the target, waits one
	/// second, then fades the target in; menuType must be 10, 0, 1 or 2 to pick a target. Each fade
	/// is a single step, about 200 × (1/60) / 100 ≈ 0.033 at 60 frames per second. A set is skipped
	/// when its first button's alpha is already at the limit.
	/// </summary>
	public IEnumerator MakeAppear(int menuType){
		Transform[] tempBoutons = null;
		if(menuType==10) tempBoutons = menuBoutons;
		else if(menuType==0) tempBoutons = menu0Boutons;
		else if(menuType==1) tempBoutons = menu1Boutons;
		else if(menuType==2) tempBoutons = menu1Boutons;
		
		
		if(tempBoutons!=menuBoutons) if(menuBoutons[0].renderer.material.color.a>0)
			for(i=0; i<menuBoutons.Length; i++) SetAlpha(menuBoutons[i], menuBoutons[i].renderer.material.color.a - 200 * Time.deltaTime/100);
		if(tempBoutons!=menu1Boutons) if(menu1Boutons[0].renderer.material.color.a>0)
			for(i=0; i<menu1Boutons.Length; i++) SetAlpha(menu1Boutons[i], menu1Boutons[i].renderer.material.color.a - 70 * Time.deltaTime/100);
		yield return new WaitForSeconds(1);
		if(tempBoutons[0].renderer.material.color.a<1)
			for(i=0; i<tempBoutons.Length; i++) SetAlpha(tempBoutons[i], tempBoutons[i].renderer.material.color.a + 200 * Time.deltaTime/100);
	}
	
	
	/// <summary>
	/// Ends the current grid and leaves its time in zeTime; for gameType 1 to 3 that is only
	/// dummyTime.
	/// </summary>
	public void EndGrid(){
		//CM variables de stockage
		zeTime = dummyTime;
		
		
		if(gameType==1){
			
			return;
		}
		if(gameType==2){
			
			return;
		}
		if(gameType==3){
			
			return;
		}
		if(gameType==4){
			chrono.GetComponent<chronometer>().StopChrono();
			zeTime = chrono.GetComponent<chronometer>().GetTime();
			timerStart = false;
			zeGame.GetComponent<select>().DisableGameplay();
			// Training shows in-game menu 3 and records nothing.
			if(isTraining){
				zeGame.GetComponent<database>().HideTextTime(1);
				zeGame.GetComponent<S_interface>().ShowIGMenu(3, false);
				return;
			}
			// Only whole seconds are recorded, so 83.7 becomes 83, stored under the current
			// difficulty.
			zeTime = Mathf.Floor(zeTime);
			StartCoroutine(zeGame.GetComponent<database>().RecordTime(zeTime, difficulty));
		}
	}
	
	public int GetDifficulty(){
		return difficulty;
	}
	
	/// <summary>
	/// Stops the chronometer, clears the grid and the selection, and restores the main menu's
	/// light, camera position, animation and buttons. menuType is set to 10 here too, so callers in
	/// Update need no return value.
	/// </summary>
	public void BackToMenu(){
		chrono.GetComponent<chronometer>().StopChrono();
		timerStart = false;
		zeGame.GetComponent<S_interface>().HideIGMenu();
		zeGame.GetComponent<database>().HideTextTime(1);
		zeGame.GetComponent<select>().Reset();
		zeGame.GetComponent<select>().ResetSelector();
		difficulty = 90;
		menuLight.intensity = 0.68f;
		menuType = 10;
		menuSelect = 0;
		zeCamera.localPosition = defaultPos;
		camControl.transform.animation.Play("recule");
		for(i = 0; i < menuBoutons.Length; i++){
			StartCoroutine(menuBoutons[i].gameObject.GetComponent<ButtonAppear>().Appear());
		}
		inMenus = true;
		// The ad is shown here; starting or restarting a grid and leaving the difficulty screen
		// hide it.
		zeCamera.GetComponent<AdsController>().ShowAd();
	}

	
}
