/*
 * Drives the menu screens and the in-game back button by raycasting from the mouse each frame and
 * swapping each hovered button's texture from its "1" array to the matching "2" array. menuType
 * picks the screen (10 is the main menu, 3 the difficulty menu), and inMenus switches between menu
 * and in-game handling. menuSelect and inGameSelect hold the hovered index, with 90 meaning none.
 * A click starts a game by handing either a file path to a database component or a difficulty
 * value to a Generator component on zeGame, then stamps the start time and dims the light. EndGrid
 * and BackToMenu later undo this and return to the main menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class oldGame : MonoBehaviour
{
	public Texture2D menuBG;
	/// <summary>
	/// Textures are matched to buttons by index, so each texture array must be at least as long as
	/// the button array it skins; the "1" arrays are the idle look and the "2" arrays the hovered
	/// look.
	/// </summary>
	public Texture2D[] menuMain1;
	public Texture2D[] menuMain2;
	public Texture2D[] inGame1;
	public Texture2D[] inGame2;
	public Texture2D[] menuDiff1;
	public Texture2D[] menuDiff2;
	
	public Transform camControl;
	public Transform[] menuBoutons;
	public Transform[] menu0Boutons;
	public Transform[] menu1Boutons;
	public Transform[] menu2Boutons;
	public Transform[] menu3Boutons;
	public Transform[] inGameBoutons;	
	/// <summary>
	/// Indexed by the difficulty button picked, so it needs an entry for every difficulty button
	/// index other than the back button.
	/// </summary>
	public int[] difficulties;

	/// <summary>
	/// Set to 2 for a game loaded from file and 4 for a generated one; EndGrid acts by itself only
	/// on 4.
	/// </summary>
	public int gameType;
	public int menuType;
	public bool inMenus;
	/// <summary>
	/// Index of the hovered button; 90 means nothing is hovered, and no click handler below acts on
	/// it.
	/// </summary>
	public int menuSelect;
	public int inGameSelect;
	
	public GameObject zeGame;
	
	public Light menuLight;
	
	public bool noSelect;
	/// <summary>
	/// Shared loop counter reused by the loops of this class instead of a local.
	/// </summary>
	public int i;
	public int index;
	
	/// <summary>
	/// zeTime1 is stamped when a game starts, zeTime2 when the grid is finished, and zeTime holds
	/// their difference in seconds.
	/// </summary>
	public float zeTime;
	public float zeTime1;
	public float zeTime2;
	
// Debut du script

public void Start()
{
	// Opens on the main menu with nothing hovered.
	menuType = 10;
	menuSelect = 90;
	inGameSelect = 90;
	noSelect = false;
	inMenus = true;
	
	for (i = 0; i < menuBoutons.Length; i++)
		menuBoutons[i].renderer.material.mainTexture = menuMain1[i];
		
	// Difficulty buttons start fully transparent because their material colour's alpha is set to
	// 0.
	for (i = 0; i < menu3Boutons.Length; i++)
	{
	    menu3Boutons[i].renderer.material.mainTexture = menuDiff1[i];
	    Color a = menu3Boutons[i].renderer.material.color;
	    a.a = 0;
	    menu3Boutons[i].renderer.material.color = a;
	}
		
	for (i = 0; i < inGameBoutons.Length; i++)
		inGameBoutons[i].renderer.material.mainTexture = inGame1[i];
}

// Utile

public void Update()
{
    RaycastHit hit;  
	Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	
	if(inMenus == true)
	{
	   // MenuType == 10 == Menu Principal
	   if(menuType == 10)
	   {
	       // Hovering a main-menu button highlights it and restores every other one, so only one
	       // is lit at a time.
	       if (Physics.Raycast (ray, out hit))
	        {
	            if( hit.collider != null )
	            {
	                index = System.Array.IndexOf(menuBoutons,hit.collider.transform);
	                if(index < menuBoutons.Length && index > -1)
	                {
	                    menuBoutons[index].renderer.material.mainTexture = menuMain2[index];
	                    menuSelect = index;
	                    for (i = 0; i < menuBoutons.Length; i++)
		                    if(i != index)
		                        menuBoutons[i].renderer.material.mainTexture = menuMain1[i];
	                }
	            }
	            else
	            {
	                noSelect = false;
	                menuSelect = 90;
	                if(noSelect == false)
	                {
	                    for (i = 0; i < menuBoutons.Length; i++)
		                    menuBoutons[i].renderer.material.mainTexture = menuMain1[i];
		                noSelect = true;
	               }
	            }
	        }
	        else
	        {
	            // With nothing under the mouse, buttons showing the hovered texture go back to
	            // idle, but menuSelect keeps its last value, so a click after leaving a button
	            // still acts on that button.
	            for (i = 0; i < menuBoutons.Length; i++)
		            if(menuBoutons[i].renderer.material.mainTexture == menuMain2[i])
		                menuBoutons[i].renderer.material.mainTexture = menuMain1[i];
	        
	        }
	        if(Input.GetMouseButtonUp(0))
            {
                switch(menuSelect)
                {
                    // Cases 0 and 2 are accepted but do nothing; BackToMenu sets menuSelect to 0,
                    // so a click right after returning lands here with no effect.
                    case 0:
                        break;
                        
                    case 1:
                        // Loads a grid from file through the database component; the time stamp
                        // below starts the clock that EndGrid reads.
                        gameType = 2;
                        zeGame.GetComponent<database>().Charger( 1, "./gamedata/1V.txt" ); 
                        menuLight.intensity = 0;
                        camControl.transform.animation.Play ("recule2");
                        zeTime1 = Time.time;
	                    inMenus = false;
	                    break;
                    
                    case 2:
                        break;
                        
                    case 3:
                        // Moves the camera forward, notifies this object's components through
                        // MenuChose, and opens the difficulty screen with the selection cleared so
                        // the old main-menu index is not read as a difficulty index.
                        camControl.transform.animation.Play ("avance");
                        SendMessage ("MenuChose", menuSelect);
                        menuType = 3;
                        menuSelect = 90;
                        break;
                }
            }
        }
        // Affiche les difficultes
        else if(menuType == 3)
        {
           // Same hover logic as the main menu, applied to the difficulty buttons and their
           // textures.
           if (Physics.Raycast (ray, out hit))
	        {
	            if( hit.collider != null )
	            {
	                index = System.Array.IndexOf(menu3Boutons,hit.collider.transform);
	                if(index < menu3Boutons.Length && index > -1)
	                {
	                    menu3Boutons[index].renderer.material.mainTexture = menuDiff2[index];
	                    menuSelect = index;
	                    for (i = 0; i < menu3Boutons.Length; i++)
		                    if(i != index)
		                        menu3Boutons[i].renderer.material.mainTexture = menuDiff1[i];
	                }
	            }
	            else
	            {
	                noSelect = false;
	                menuSelect = 90;
	                if(noSelect == false)
	                {
	                    for (i = 0; i < menu3Boutons.Length; i++)
		                    menu3Boutons[i].renderer.material.mainTexture = menuDiff1[i];
		                noSelect = true;
	               }
	            }
	        }
	        
	        if(Input.GetMouseButtonUp(0))
            {
                // Index 6 of menu3Boutons is the back button; every other index picks a
                // difficulty, and 90 (nothing hovered yet) does nothing.
                if(menuSelect == 6)
                {
                    camControl.transform.animation.Play ("recule");
                    SendMessage ("MenuChose", 0);
                    menuType = 10;
                }
                else if(menuSelect != 90)
                {
                    // Asks the Generator component for a grid built from the value stored at this
                    // button's index, then starts the game the same way as the file path, but with
                    // gameType 4.
                    zeGame.GetComponent<Generator>().Calcul( difficulties[ menuSelect ] );
                    gameType = 4;
                    menuLight.intensity = 0;
                    camControl.transform.animation.Play ("recule2");
                    zeTime1 = Time.time;
	                inMenus = false;
	            }
	       }
	    
	    }
	}
	else
	{
	    // The click is tested before this frame's raycast, so it acts on the hover state left by
	    // the previous frame.
	    if(Input.GetMouseButtonUp(0))
	    {
	        if(inGameSelect == 0)
	            StartCoroutine(BackToMenu());
	    }   
            
	    if (Physics.Raycast (ray, out hit))
	    {
	        if( hit.collider != null )
	        {
	            // Only inGameBoutons[0] reacts; hitting anything else or nothing shows its idle
	            // texture and clears inGameSelect to 90.
	            if( hit.collider.transform == inGameBoutons[0] )
	            {
	                inGameBoutons[0].renderer.material.mainTexture = inGame2[0];
                    inGameSelect = 0;
	            }
	            else
	            {
	                inGameBoutons[0].renderer.material.mainTexture = inGame1[0];
                    inGameSelect = 90;
                }
	        }
	        else
	        {
	            inGameBoutons[0].renderer.material.mainTexture = inGame1[0];
                inGameSelect = 90;
            }
	    }
	    else
	    {
	        inGameBoutons[0].renderer.material.mainTexture = inGame1[0];
            inGameSelect = 90;
        }
	}
}

public void EndGrid()
{
    // Elapsed time runs from zeTime1, which was set when the game left the menus.
    zeTime2 = Time.time;
    zeTime = zeTime2 - zeTime1;
    
    // Types 1 to 3 only record the time and return; only type 4 reports it and goes back to the
    // menu by itself.
    if(gameType == 1)
        return;
        
    if(gameType == 2)
        return;
        
    if(gameType == 3)
        return;
        
    if(gameType == 4)
    {
        print("bravo ! Vous avez fini la grille en " + zeTime + " secondes.");
        StartCoroutine(BackToMenu());
    }
}

public IEnumerator BackToMenu ()
{
    // Clears the board and the selector through the select component before the camera moves back.
    zeGame.GetComponent<select>().Reset();
    zeGame.GetComponent<select>().ResetSelector();
    // Restores the menu light that was dimmed to 0 when the game started.
    menuLight.intensity = 0.68f;
	SendMessage ("MenuChose", 0);
	menuType = 10;
	menuSelect = 0;
	camControl.transform.animation.Play ("recule");
	// Menu input resumes only after one second, leaving the camera's "recule" animation time to
	// play; until then Update keeps running its in-game branch.
	yield return new WaitForSeconds(1);
	inMenus = true;
}
}
