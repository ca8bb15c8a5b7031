/*
 * Holds a 9x9 sudoku-style board as dice objects: zeGrid is the current grid, grilleRef the
 * expected answer and blocgrille the dice transforms, all indexed [j,i]. DisplayGrid copies a
 * starting grid and builds every die through PutBloc, after which gamePlay is true and Update
 * reads mouse clicks. A number can be placed by clicking a cell and then a reserve number
 * (isSelected), or by arming a number first and then clicking cells repeatedly (isChanging, with
 * the number kept in x). Each placement goes through PutBloc, which recolours the die and calls
 * CheckGrid; a full grid matching grilleRef calls EndGrid on zeGame's game component. Reset
 * destroys the dice and clears the input state.
 */
using UnityEngine;

[System.Serializable]
public class oldSelect : MonoBehaviour
{
	public int casesvides;
	public int[,] grilleRef = new int[9,9];
	public int[,] zeGrid = new int[9,9];
	/// <summary>
	/// Set per cell by PutBloc during play: true when the value was placed in notes mode and is
	/// shown in grey.
	/// </summary>
	public bool[,] isANote = new bool[9, 9];

	public bool isErasing;
	
	public Transform selector;
    /// <summary>
    /// Ten reserve dice, indexed by number 0 to 9, matching the indices of the black and grey
    /// texture arrays.
    /// </summary>
    public Transform[] numSelect;
    
	public int number;
	/// <summary>
	/// Grid indices of the cell picked in cell-first mode, written when a cell is clicked and used
	/// when a number is clicked next.
	/// </summary>
	public int actualz;
	public int actualy;
	
	public Transform[,] blocgrille = new Transform[10,10];
	public Transform diceBlank;
	/// <summary>
	/// PutBloc uses entry diceCount, so each of the 81 board dice gets its own base texture, and
	/// DisplayNumSelector reads entries from 26 up.
	/// </summary>
	public Texture2D[] @base;
    public Texture2D[] black;
    public Texture2D[] blue;
    public Texture2D[] red;
    public Texture2D[] grey;    
    
    public int diceCount;
    
    public bool gamePlay;
    public int selectedNumber;
    /// <summary>
    /// Number armed in number-first mode; 0 means none is armed.
    /// </summary>
    public int x;
	public float z;
	public float y;
	public bool isSelected;
	public bool isChanging;
	public bool notes;
	
	public GameObject zeGame;

	// mise en place des donnees de depart

    public void Start()
    {
        notes = false;
        casesvides = 48;
        selectedNumber = 0;
        gamePlay = false;
        isSelected = false;
        diceCount = 0;
        
    }
    
    /// <summary>
    /// Greys every reserve number while notes mode is on and restores black otherwise; the notes
    /// flag it sets decides in PutBloc whether a placement counts as a note.
    /// </summary>
    public void SwitchToNotes(bool status)
    {
        int i;
        for(i = 0; i < 10; i++)
        {
            if(status == false)
            {
                numSelect[i].renderer.materials[1].mainTexture = black[i];
            }
            else
            {
                numSelect[i].renderer.materials[1].mainTexture = grey[i];
            }
            
        }
        notes = status;
    }
    
    // Fonction servant a mettre les grand dès sur le plateau

	public void PutBloc( int j, int i, int number)
	{
		float a; 
		float b;
		// Positions are the grid indices negated, pushed 0.1 outward for the first and last three
		// rows and columns to leave a gap between boxes: j = 0 gives 0.1, j = 4 gives -4, and j =
		// 8 gives -8.1.
		a = j*-1f;
		b = i*-1f;
		
		if(j < 3)
			a = a+0.1f;
		if(i < 3)
			b = b+0.1f;
		
		if(j > 5)
			a = a-0.1f;
		if(i > 5)
			b = b-0.1f;
			
		// Before play starts the die is created; after that it already exists and is only
		// recoloured.
		if(gamePlay == false)
		{
			// Placed at Vector3(0, b, a), so world z carries j and world y carries i, which Update
			// reverses on a click.
			blocgrille[j,i] = (Transform)Instantiate(diceBlank, new Vector3(0, b, a), Quaternion.identity); 
			if(@base[diceCount] != null)
			    blocgrille[j,i].renderer.material.mainTexture = @base[diceCount];
			print(number);
            blocgrille[j,i].renderer.materials[1].mainTexture = black[number];
        }
        
        if(gamePlay == true)
        {
            if(notes == true)
            {
                blocgrille[j,i].renderer.materials[1].mainTexture = grey[number];
                isANote[j, i] = true;
            }
            else
            {
                blocgrille[j,i].renderer.materials[1].mainTexture = blue[number];
                isANote[j, i] = false;
            }
            // Dice placed during play get the plateau tag, so they can be clicked and changed
            // again.
            blocgrille[j,i].gameObject.tag = "plateau";
        }
        else if(gamePlay == false && number == 0)
        {
            // Among the starting dice, only empty cells with value 0 are given the plateau tag
            // here.
            blocgrille[j,i].gameObject.tag = "plateau";
        }
		// Runs after every placement, including each die built by DisplayGrid.
		CheckGrid();
	}
	
    // Fonction qui verifie si la grill est bonne
    
	public void CheckGrid()
    {
        // These locals hide the fields x and y, so the armed number in the field x is not touched.
        int x;
        int y;
        int color;
        
        int b;
        int c;
        
        b = 0;
        for(x=0; x < 9; x++)
        {
            for(y=0; y < 9; y++)
            {
                // Counts non-zero cells; the grid is compared with grilleRef only when all 81 are
                // filled.
                if(zeGrid[y,x] != 0)
                    b = b+1;
            }
        }
        
        if(b == 81)
        {
            c = 0;
            print("grille finie");
            for(x=0; x < 9; x++)
            {
                for(y=0; y < 9; y++)
                {
                    // Every cell that differs from the reference is shown with the red texture of
                    // its own value; for example, a 7 where the reference has 3 gets red[7].
                    if(zeGrid[y,x] != grilleRef[y,x])
                    {
                        c = c+1;        
                        color = zeGrid[y,x];
                        blocgrille[y,x].renderer.materials[1].mainTexture = red[color];
                    }
                }
            }
            
            if(c == 0)
            {
                // Only a full grid with no mismatch ends the game.
                zeGame.GetComponent<game>().EndGrid();
            }
        }
    }
    

    
	// Display defini la grille visible.
	
	public void DisplayNumSelector()
	{
        int i;
        int tempcount;
        int offset;

        // Reserve dice take base textures in pairs, with a jump of 9 after each pair: indices 26,
        // 27, 37, 38, 48, 49, 59, 60, 70 and 71 for numbers 0 to 9.
        tempcount = 0;
        offset = 26;
        for(i=0; i < 10; i++)
        {
            if(tempcount > 1)
            {
                tempcount = 0;
                offset = offset + 9;
            }
            numSelect[i].renderer.material.mainTexture = @base[offset];
            numSelect[i].renderer.materials[1].mainTexture = black[i];
            tempcount = tempcount+1;
            offset = offset+1;
        }
	}
	
	
	/// <summary>
	/// Copies the expected answer cell by cell into grilleRef; refs must be at least 9x9.
	/// </summary>
	public void MakeRef(int[,] refs)
	{
	   int i;
	   int j;
	   
	   for(i=0; i < 9; i++)
        {
            for(j=0; j < 9; j++)
            {
                grilleRef[j,i] = refs[j,i];
            }
        }   
    }
	public void DisplayGrid(int[,] grille)
	{
	    int i;
	    int j;
	    
	    for(i=0; i < 9; i++)
        {
            for(j=0; j < 9; j++)
            {
                // zeGrid is filled before PutBloc so that CheckGrid sees the cell, and diceCount
                // steps through one base texture per die.
                zeGrid[j,i] = grille[j,i];
                PutBloc(j, i, grille[j,i]);
                diceCount = diceCount+1;
            }
        }
        // Setting gamePlay only after the loop makes every PutBloc call above take the creation
        // path.
        gamePlay = true;
    }
    
    public void Reset()
    {
        gamePlay = false;
        diceCount = 0;
        
        int i;
	    int j;
	    
	    for(i=0; i < 9; i++)
        {
            for(j=0; j < 9; j++)
            {
                // The null check skips cells that were never built, such as before the first grid.
                if(blocgrille[j,i] != null)
                    Destroy(blocgrille[j,i].gameObject);
            }
        }
        // Turns notes mode off both on the components receiving DoSwitch and in the notes flag.
        SendMessage("DoSwitch", false);
        notes = false;
        x = 0;
        ResetSelector();
    }
    
    public void ResetSelector ()
    {
        // Parks the selector at height 4, the same spot used whenever a selection or an armed
        // number is dropped.
        Vector3 pos = selector.transform.position;
        pos.y = 4;
        selector.transform.position = pos;
        
        if(isChanging == true)
        {
            x = 0;
            isChanging = false; 
        }
        
        if(isSelected == true)
        {
            isSelected = false;
        }
    }
    
	// Mise a jour et verification des touches / clics

	public void Update()
	{
        if(gamePlay == true)
        {
		    // Space sends Reset to this object's components, which clears the board.
		    if(Input.GetKeyUp("space"))
		    {
		        print("appui sur espace");
                SendMessage("Reset");
                
            }

		    if(Input.GetMouseButtonDown(0))
		    {
                RaycastHit hit;  
			    Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
			    if (Physics.Raycast (ray, out hit))
			    {
			        if( hit.collider != null )
			        {
			            // Plateau cells, reserve numbers and the notes button are handled; any
			            // other tag, or no hit at all, drops the selection and the armed number
			            // through ResetSelector.
			            if (hit.collider.tag == "plateau")
			            {
			                
			                // Undoes PutBloc's 0.1 offsets and sign, so z becomes the cell's first
			                // index j and y its second index i; for example, a die at z = -8.1
			                // gives 8 and one at -4 gives 4.
			                if(hit.collider.transform.position.z > -3)
			                    z = (hit.collider.transform.position.z-0.1f)*-1;			
			                else if(hit.collider.transform.position.z < -6)
			                    z = (hit.collider.transform.position.z+0.1f)*-1;
			                else
			                    z = hit.collider.transform.position.z*-1;
			                
			                if(hit.collider.transform.position.y > -3)
			                    y = (hit.collider.transform.position.y-0.1f)*-1;			
			                else if(hit.collider.transform.position.y < -6)
			                    y = (hit.collider.transform.position.y+0.1f)*-1;
			                else
			                    y = hit.collider.transform.position.y*-1;
                            // In cell-first mode the cell is remembered until a number is clicked;
                            // in number-first mode the armed number is written straight in.
                            if(isChanging == false)
                            {
               			        selector.transform.position = hit.collider.transform.position;
               		            SendMessage("SelectorReset");
               		            actualz = (int)z;
               		            actualy = (int)y;
               		            isSelected = true;
               		            
			                }
			                else
			                {
			                    zeGrid[(int)z, (int)y] = selectedNumber;
			                    PutBloc((int)z, (int)y, selectedNumber);
			                }
		                }
		                
		                
		                else if (hit.collider.tag == "reserve")
			            {
			                // The reserve die's name must hold its number after the first nine
			                // characters, or int.Parse throws.
			                selectedNumber = int.Parse(hit.collider.name.Remove(0,9));
			                if(!isSelected)
			                {
                   			    selector.transform.position = hit.collider.transform.position;
                		        SendMessage("SelectorReset");
                		        // Clicking the armed number again disarms it: clicking 5 arms 5,
                		        // each cell click then writes 5, and clicking 5 again sets x back
                		        // to 0.
                		        if(selectedNumber == x)
                		        {
                		            Vector3 pos = selector.transform.position;
                		            pos.y = 4;
                		            selector.transform.position = pos;
               		                x = 0;
               		                isChanging = false;
               		            }
               		            else
               		            {
                		            x = selectedNumber;
                		            isChanging = true;
                		        }
               	        
			                }
			                else
			                {
			                    // A cell was picked first, so the number goes into that cell and
			                    // the selection ends.
			                    Vector3 pos = selector.transform.position;
			                    pos.y = 4;
			                    selector.transform.position = pos;
			                    zeGrid[actualz, actualy] = selectedNumber;
			                    PutBloc(actualz, actualy, selectedNumber);
			                    
			                    isSelected = false;
			                }
		    	        }
		    	        else if (hit.collider.tag == "bNotes")
			            {
			                // The notes button toggles notes mode and passes the new state to
			                // DoSwitch on this object's components.
			                if(notes == false)
			                {
			                    SendMessage("DoSwitch", true);
                   			    SwitchToNotes(true);
                   			    
		    	            }
		    	            else
		    	            {
                   			    SendMessage("DoSwitch", false);
                   			    SwitchToNotes(false);
		    	            }
		    	        }
		    	        else
		    	            ResetSelector();
		            }
			    }
			    else
			        ResetSelector();
		    }
		}
	}
}
