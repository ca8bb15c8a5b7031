using UnityEngine;

[System.Serializable]
public class select : MonoBehaviour {

	// Variables
	public int casesvides;
	public int[,] grilleRef = new int[9,9];
	public int[,] zeGrid = new int[9,9];
	public bool[,] isANote = new bool[9,9];	// is there a note ?
	public bool 	isErasing;				// will the erase button erase figures or just notes ?
	public bool completed;					// is the grid full ?
	public Transform cadreRef;				// Lego Block ref for cloning
	public Transform selector;				// Selection square
	public Transform[] numSelect;			// Reserve numbers
	public int number;						// Number in blocs ??
	public int actualz;						// X value of the current selected position
	public int actualy;						// Y value of the current selected position
	public Transform[,] blocgrille = new Transform[10,10];//Stock the blocs to place in the grid
	public Transform diceBlank;				// Lego Block Skinned 000
	public Texture2D[] @base;				// Textures bloc normal
	public Texture2D[] black;				// Textures numéro noir
	public Texture2D[] blue;				// Textures numéro bleu
	public Texture2D[] red;					// Textures numéro rouge
	public Texture2D[] grey;				// Textures numéro gris
	public int	diceCount = 0;				// number of dice already in the grid
	public Texture2D eraserTex;				// Eraser's Texture
	public bool gamePlay = false;			// Only place figures if it's true
	public bool isTraining = false;			// Help will be displayed if it's true

	public int selectedNumber		= 0;	// The number we wanna put
	public int x; public float z, y;		// Coordinates of a selected grid case
	public bool isSelected 		= false;	// There is a number selected within the reserve.
	public bool isChanging 		= false;	// We are in fill in mode

	public Transform modeSViewer;			// Small icon that represent the actual mode (place or replace)
	public bool modeSelected;
	public Texture2D[] modeTexture;			// List of all textures for the selector

	public Transform helperBlock;			// Helper Blocks templates
	public Transform[] helpers 		= new Transform[58];	// Helper Blocks clones
	public bool notes				= false;	// User is in notes mode ?

	public Transform chrono;				// Chrono for cheaaat mooohhh

	public bool cheatLock				= false;
	public GameObject zeGame;				// Parent gameObject

	// Function		
	public virtual void Start() {
		notes = false;
		casesvides		= 48;			// Total number of blocks on the grid at first display.
		selectedNumber 	= 0;			// Number selected by user, in reserve
		gamePlay		= false;		// Gameplay not enabled
		isSelected		= false;
		diceCount		= 0;			// No dice placed
	}

	public virtual void SwitchToNotes (bool status) {
		for(int i = 1; i < 10; i++){
			// Reserve digits turn grey in notes mode and black otherwise; slot 0, the eraser, is
			// left as is.
			if (!status) numSelect[i].renderer.materials[1].mainTexture = black[i];
			else numSelect[i].renderer.materials[1].mainTexture = grey[i];
				
		}
		notes = status;
	}

	public virtual void PutBloc(int j, int i, int number) {
		float o, p;
		// World z and y are the negated column and row, nudged 0.1 toward the centre for indices
		// 0–2 and 6–8 so the 3×3 boxes stand apart; for example j = 7 gives o = -7.1.
		o = j * -1;
		p = i * -1;
		if (j < 3) o += 0.1F;
		if (i < 3) p += 0.1F;
		if (j > 5) o -= 0.1F;
		if (i > 5) p -= 0.1F;
		// Before play, this clones a new tile for each cell; during play the existing tile at
		// [j,i] is only retextured, so it must already exist.
		if (!gamePlay) { // affichage au début
		blocgrille[j,i] = Instantiate (diceBlank, new Vector3(cadreRef.localPosition.x, p, o), Quaternion.identity)as Transform;
		// The body texture is picked by diceCount, the running placement index, so DisplayGrid
		// must increment it after each call and it must stay below the length of @base.
		if (@base[diceCount] != null) blocgrille[j,i].renderer.material.mainTexture = @base[diceCount];
		blocgrille[j,i].renderer.materials[1].mainTexture = black[number];
		} 
		if (gamePlay) {
			if (notes) {
				blocgrille[j,i].renderer.materials[1].mainTexture = grey[number];
				isANote[j,i] = true;
			}
			else {
				blocgrille [j,i].renderer.materials[1].mainTexture = blue[number];
				isANote[j,i] = false;
			}
		blocgrille [j,i].gameObject.tag = "plateau";
		CheckGrid ();
		}
		else if (!gamePlay && number == 0) blocgrille [j,i].gameObject.tag = "plateau"; // les cases vides sauf si play
	} // END PUTBLOC
	
	public virtual void CheckGrid () {
		int i,j,k,l,zeDifficulty;
		bool[,] wrongDice = new bool[9,9];
		l=0;
		for (j = 0 ; j < 9 ; j++) {
			for (i = 0 ; i < 9 ; i++) 
				if (zeGrid [i, j] != 0) l++; // si le block n'est pas effacé, l++
		}
		// Clears cheatLock while the grid is not yet completed, so only a finish that has not
		// already been scored sets it again.
		if (!completed && cheatLock) cheatLock = false;
		// Checking only starts once all 81 cells are non-zero; notes count as filled because they
		// are stored in zeGrid too.
		if (l == 81) { // if grid is completed
			// A grid filled in under 60 seconds on its first completion sets cheatLock, which
			// forces the error count to be reported instead of marking the wrong cells.
			if (chrono.GetComponent<chronometer>().GetTime() < 60 && !completed) cheatLock = true; 
			else if (!completed)cheatLock = false;
			zeDifficulty = zeGame.GetComponent<game>().GetDifficulty();
			completed = true; 	 // grid's completed
			k = 0;			 // k stock the number of errors
			print("grille finie"); 
			for (j = 0 ; j < 9 ; j++) { // searchs for errors and count them
				for (i = 0 ; i < 9 ; i++)
					if (zeGrid [i, j] != grilleRef [i, j]) {
						k++; wrongDice [i, j] = true;
					}
					else wrongDice [i, j] = false;
			}
			if(k == 0) zeGame.GetComponent<game>().EndGrid();
			else { // if there are mistakes in grid, verify if square's count is good
				bool detected 	= false;
				int squareJ	= 0;
				int squareI 	= 0;
				int [] count	= new int[10];
				for (j = 0; j < 10; j++) count[j] = 0;
				// Goes through the nine 3×3 boxes in row-major box order, counting each wrong
				// value per box; any value wrong three or more times in one box sets detected.
				for (l = 0; l < 9; l++){
					for(j = squareJ; j < squareJ+3; j++) {
						// count is indexed by the digit in the cell, so zeGrid values must stay in
						// 0–9.
						for(i = squareI; i < squareI+3; i++) if (wrongDice[i,j]) count[zeGrid[i,j]] ++;
					}
					for (j = 0; j < 10; j++) {
						if (count[j] > 2) detected = true;
						count[j] = 0;
					}
					squareI += 3;
					if (squareI > 6) {
						squareJ += 3;
						squareI = 0;
					}
				}
				// With clustered mistakes, cheatLock, or difficulty above 2, only the count k is
				// shown; otherwise each wrong cell is retextured red with its own number.
				if ( detected || cheatLock || zeDifficulty > 2) zeGame.GetComponent<S_interface>().DisplayErrors(true, k.ToString());
				else {
					zeGame.GetComponent<S_interface>().DisplayErrors(false, "");
					for (j = 0; j < 9; j++){
						for(i = 0; i < 9; i++){
							if (wrongDice[i,j]){
								l = zeGrid[i,j];
								blocgrille[i,j].renderer.materials[1].mainTexture = red[l];			
							}
						}
					}
				}
			}
		} else zeGame.GetComponent<S_interface>().DisplayErrors(false, "");
	} // END CHECKGRID

	public virtual void DisableGameplay () {
		gamePlay = false;
	}
	
	public virtual void EnableGameplay () {
		gamePlay = true;
	}
	
	public virtual void DisplayNumSelector() {
		int k, j;
		j = 0;
		k = 26;
		// Gives the ten reserve tiles body textures from @base starting at index 26, two in a row
		// and then a jump of 9: indices 26, 27, 37, 38, 48, 49, and so on.
		for (int i = 0; i < 10; i++) {
			if (j > 1) {
				j = 0;
				k += 9;
			}
			numSelect[i].renderer.material.mainTexture = @base[k];
			numSelect[i].renderer.materials[1].mainTexture = black[i];
			j++;
			k++;
		}
		// Slot 0 of the reserve is the eraser, so picking it places the value 0.
		numSelect[0].renderer.materials[1].mainTexture = eraserTex;
	} // END DISPLAYNUMSELECTOR
	
	public virtual void MakeRef(int[,] refs) {
		for(int j = 0; j < 9; j++) {
			for (int i = 0; i < 9; i++){
				grilleRef[i,j] = refs[i,j];
			}
		}
	} // END MAKEREF
	
	public virtual void DisplayGrid(int[,] grille) {
		for(int j = 0; j < 9; j++) {
			for (int i = 0; i < 9; i++){
				zeGrid[i,j] 	= grille[i,j]; // save the grid
				PutBloc(i, j, grille[i,j]);
				diceCount++;
			}
		}
		gamePlay = true;
	} // END DISPLAYGRID
	
	public virtual void Reset () {
		gamePlay = false;
		diceCount = 0;
		for (int j = 0; j < 9; j++){
			for (int i = 0; i < 9; i++)
				if (blocgrille[i,j] != null) Destroy(blocgrille[i,j].gameObject);
		}
		// The grid array is rebuilt as 9×9 after the tiles are destroyed, so later indices must
		// stay within 0–8.
		blocgrille = new Transform[9,9];
		SendMessage("DoSwitch", false);
		notes = false;
		x		= 0;
		casesvides 	= 48;
		selectedNumber 	= 0;
		isSelected 	= false;
		completed 	= false;
	} // END RESET
	
	public virtual void ResetSelector () {
		// Sets the selector's y back to 4; the same reset appears in Update.
		Vector3 pos = selector.transform.position;
		pos.y = 4;
		selector.transform.position = pos;
		if (isChanging) {
			x = 0;
			isChanging = false;
		}
		if (isSelected) {
			isSelected = false;
		}
			
	} // END RESETSELECTOR
	
	public virtual void AddNumber(int z, int y, int selectedNumber) {
		zeGrid[z,y] = selectedNumber;
		PutBloc (z, y, selectedNumber);
	} // END ADDNUMBER
	
	public virtual void ShowHelp(object type) {
		// Earlier helper clones are always destroyed first, so repeated calls never stack markers.
		for (int i = 0; i < helpers.Length; i++) if (helpers[i] != null) Destroy (helpers[i].gameObject);

		// Mode 0 marks each reserve number not yet used in the selected cell's row, column or box;
		// aRemove[0] stays false, so the eraser is never marked.
		if (object.Equals(type, 0)) { // specified cell help
			bool[] aRemove = new bool[10];
			int j;
			aRemove [0] = false;
			for(int i = 1; i < 10; i++) aRemove[i] = true;
			for(int i = 0; i < 9; i++) {
				if (zeGrid [actualz, i] != 0) {
					j = zeGrid [actualz, i];
					aRemove[j] = false;
				}
				if (zeGrid [i, actualy] != 0) {
					j = zeGrid [i, actualy];
					aRemove[j] = false;
				}
			}
			int squareJ, squareI, l;
			// Finds the first index of the 3×3 box: 0, 3 or 6.
			if (actualz < 3) squareJ = 0; else if (actualz > 5 ) squareJ = 6; else squareJ = 3;
			if (actualy < 3) squareI = 0; else if (actualy > 5 ) squareI = 6; else squareI = 3;
			for(int i = squareJ; i < squareJ + 3; i++){
				for(int k = squareI; k < squareI + 3; k++)
					if (zeGrid[i,k] != 0) {
						j = zeGrid[i,k];
						aRemove[j] = false;
					}
			}
			l = 0;
			for(int i = 0; i < 10; i++){
				if (aRemove[i]) {
					helpers[l]= Instantiate (helperBlock , numSelect[i].position, Quaternion.identity) as Transform;
					l++;
				}
			}
		} else if (object.Equals(type, 1)) { // number help
			int l = 0;
			for (int j = 0; j < 9; j++) {
				for(int i = 0; i < 9; i++) {
					bool good = true;
					if (zeGrid[i,j] == 0) {
						for(int k = 0; k < 9; k++) {
							if (zeGrid[i,k] == x) good = false;
							if (zeGrid[k,j] == x) good = false;
						}
						int squareJ, squareI;
						if (i < 3) squareJ = 0; else if (i > 5 ) squareJ = 6; else squareJ = 3;
						if (j < 3) squareI = 0; else if (j > 5 ) squareI = 6; else squareI = 3;
						for(int l2 = squareJ; l2 < squareJ + 3; l2++) {
							for(int k = squareI; k < squareI + 3; k++)
								if (zeGrid[l2,k] == x) good = false;
						}
				
						if (good) {
							helpers[l] = Instantiate (helperBlock , blocgrille[i,j].position, Quaternion.identity) as Transform;
							l++;
						}
					}
				}
			}
		}
	} // END SHOWHELP

	public virtual void HideHelp () {
		for (int i = 0; i < helpers.Length; i++) if (helpers[i] != null) Destroy (helpers[i].gameObject);
	} // END HIDEHELP
	
	public virtual void EnableTraining () {
		isTraining = true;
	} // END ENABLETRAINING
	
	public virtual void DisableTraining () {
		isTraining = false;
	} // END DISABLETRAINING

	public virtual void Update() {

		if (gamePlay) {
		for(int i2=0;i2<Input.touchCount;i2++) { // Starts Touch Selector
		if (Input.GetTouch(i2).phase == TouchPhase.Began) {
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(i2).position);
			
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider != null)
				if (hit.collider.tag == "plateau") { // case clicked, make actual coord.
					
					// A hit tile's world z is the negated column, nudged 0.1 toward the centre for
					// the outer bands, so undoing the nudge recovers the index: z = -0.9 gives 1,
					// z = -6.1 gives 6.
					if (!(hit.collider.transform.position.z <= -3)) z = (hit.collider.transform.position.z -.1F)* -1;
					else if (!(hit.collider.transform.position.z >= -6)) z = (hit.collider.transform.position.z +.1F)* -1;
					else z = (hit.collider.transform.position.z * -1);
					
				    	// Same inverse mapping for the row, matching the p offset applied in
				    	// PutBloc.
				    	if (!(hit.collider.transform.position.y <= -3) ) y = (hit.collider.transform.position.y -.1F) * -1;
					else if (!(hit.collider.transform.position.y >= -6) ) y = (hit.collider.transform.position.y + .1F) * -1;
					else y = (hit.collider.transform.position.y * -1);

					if (!isChanging) {
						
						selector.transform.position = hit.collider.transform.position;
						SendMessage("SelectorReset");
						actualz = (int)z; actualy = (int)y;
						if (isTraining) ShowHelp(0);
						isSelected = true;
						modeSViewer.renderer.material.mainTexture = modeTexture[0];
					} else {
						
						// Writing the same number again erases it, so one tap places a number and
						// a second tap clears it.
						if (zeGrid [(int)z, (int)y] != selectedNumber) {
							zeGrid [(int)z, (int)y] = selectedNumber;
							PutBloc ((int)z, (int)y, selectedNumber);
							if (isTraining) ShowHelp(1);
						} else {
							zeGrid [(int)z, (int)y] = 0;
							PutBloc ((int)z, (int)y, 0);
							if (isTraining) ShowHelp(1);
						}
					}
				}
				else if (hit.collider.tag == "reserve") {
					// Reserve tile names are expected to have a nine-character prefix followed by
					// the digit; a name with anything else after it makes int.Parse throw.
					selectedNumber = int.Parse (hit.collider.name.Remove (0, 9));
					if (!isSelected) {
						selector.transform.position = hit.collider.transform.position;
						SendMessage("SelectorReset");
						// Tapping the active number again leaves fill-in mode; tapping another
						// number makes it active and each tapped cell then toggles between that
						// number and 0.
						if (selectedNumber == x) {
							Vector3 pos = selector.transform.position;
							pos.y = 4;
							selector.transform.position = pos;
							x = 0;
							if (isTraining) HideHelp();
							isChanging = false;
							modeSViewer.renderer.material.mainTexture = modeTexture[0];
						}
						else {
							x = selectedNumber;
							if (isTraining) ShowHelp(1);
							isChanging = true;
							modeSViewer.renderer.material.mainTexture = modeTexture[1];
						}
					} else {
						Vector3 pos = selector.transform.position;
						pos.y = 4;
						selector.transform.position = pos;
						if (isTraining) HideHelp();
						zeGrid [actualz, actualy] = selectedNumber;
						PutBloc (actualz, actualy, selectedNumber);
						isSelected = false;
					}
				}
				else if (hit.collider.tag == "bNotes") {
					if (isTraining) HideHelp();
					if (!notes) {
						SendMessage("DoSwitch", true);
						SwitchToNotes(true);
					}
					else {
						SendMessage("DoSwitch", false);
						SwitchToNotes(false);
					}
				}
				else {
					if (isTraining) HideHelp();
					ResetSelector();
				}
			}
			else {
				if (isTraining) HideHelp();
				ResetSelector();
			}
		}	
		} // End Touch Selector
		}
	} // END UPDATE
}
