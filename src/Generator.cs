using UnityEngine;

public class Generator : MonoBehaviour
{
	
	public int[,] grille = new int[9, 9];
	public int[,] zeGrid = new int[9, 9];
	public int[] pioche;
	public int[] piochetemp;
	public int refX, refY;
	public int retry;
	public int retrycount;
	public int casesVides;
	public Component data;

	public virtual void Start() {
		pioche = new int[9];
		piochetemp = new int[9];
		retry = 0;
	}

	/// <summary>
	/// Makes at most 60 attempts at a full grid. If every attempt fails it returns silently and no
	/// grid is shown.
	/// </summary>
	public virtual void Calcul(int nbCases) {
		casesVides = nbCases;
		retrycount = 0;
		
		do{
			retrycount ++;
			
			if(retrycount > 60){
				return;
			}
			
			retry = Create ();
		}while(retry == 0);
	}
	
	/// <summary>
	/// Returns 1 on success and 0 when the fill or the blanking needs too many retries. Grids are
	/// indexed [column, row] throughout.
	/// </summary>
	public virtual int Create() {
	
		int i;
		int j = 0;
		int x = 0;
		int box = 0;
		int attempts =0;
	
		retry = 0;
		box = 0;

		// retry was reset above and counts box fills across this whole attempt, so every attempt
		// gets a fresh budget of 99.
		grille = new int[9, 9];
	
		//initialisation
		for (i = 0; i < 9; i ++) {
			for (j = 0; j < 9; j ++) {
					grille[j, i] = 0;
					zeGrid[j, i] = 0;
			}
		}
		
		
		
		box = 0;
		do{
		
			//defini coordonnées des grilles 3x3
			if (box == 0) {
				j = 3;
				i = 3;
			}
			if (box == 1) {
				j = 0;
				i = 3;
			}
			if (box == 2) {
				j = 6;
				i = 3;
			}
			if (box == 3) {
				j = 3;
				i = 0;
			}
			if (box == 4) {
				j = 3;
				i = 6;
			}
			if (box == 5) {
				j = 0;
				i = 0;
			}
			if (box == 6) {
				j = 6;
				i = 0;
			}
			if (box == 7) {
				j = 0;
				i = 6;
			}
			if (box == 8) {
				j = 6;
				i = 6;
			}
		
			//calcul de valeurs dans la grille 3x3
		
			if (attempts > 100) {
				return 0;
			}
		
		
			x = this.CalculCase(j, i);

		attempts ++;
		
			if (x == 2) {			//si trop de tentatives a revenir , rejette!!
				return 0;
			}
		
			if (x == 1) {			//si reussite complete de la 3x3 alors continue
				box += 1;
			}
			if ((x == 1)&&(box == 9 )) {
				x = 3;				//toute la grille est remplie: bravo!
			}
		
		}while(x != 3);
	
		
		attempts = 0;
		
		// Blanks cells until casesVides have been removed. After 100 failed passes it gives up
		// and returns 0, so Calcul starts over with a new full grid.
		do{
			x = this.PuzzleGen(grille);		//met en place la grille a resoudre
			attempts ++;
			if(attempts > 100){
				print ("erreur generale");
				return 0;
			}
			
		}while(x == 0);
	
		// Sent only after a full grid and puzzle exist.
		SendMessage("DisplayNumSelector");
		return 1;
	}	
	
	//charge le tableau pioche[] avec des valeurs numeriques viables
	public virtual bool CalculPioche(int x, int y) {
		
		int i;
		int j;
		int k;
	
		pioche = new int[9];
	
		for (i = 0; i < 9; i++){
			pioche[i] = i + 1;
		}
		
		//verification de remplissage des 9 cases droites et horizontales
		
		for (i = 0; i < 9; i ++) {

			if (grille[i, y] != 0) {
				// Digits 1..9 map to slots 0..8. A used digit's slot is zeroed instead of removed.
				k = grille[i, y] - 1;
				pioche[k] = 0;
			}

			if (grille[x, i] != 0) {
				k = grille[x, i] - 1;
				pioche[k] = 0;
			}
		}
		
		
		//verification de remplissage des regions 3x3
		
		if (x < 3)
			refX = 0;
		else if (x > 5)
			refX = 6;
		else
			refX = 3;

		if (y < 3)
			refY = 0;
		else if (y > 5)
			refY = 6;
		else
			refY = 3;


		for (i = refY; i < refY  + 3; i ++) {
			for (j = refX; j < refX  + 3; j ++) {
				if (grille[j, i] != 0) {
					k = grille[j, i] - 1;
					pioche[k] = 0;
				}
			}
		}
	
		
		//remplissage du tableau temporaire pour valeurs > 0
		
		j = 0;
		piochetemp = new int[9];
		for(i = 0; i < 9; i ++){
			if(pioche[i] != 0){
				piochetemp[j] = pioche[i];
				j ++;
			}
		}
		
		
		
		//remplissage du tableau pioche avec les valeurs valides
		
		if(j == 0){
			// The cell has no legal digit, so the current box cannot be completed.
			return false; //information impossible!
		}
		else{
			pioche = new int[j];
			for (i = 0; i < pioche.Length; i++) {
				pioche[i] = piochetemp[i];
			}
			return true; //valeurs validees
		}
	
	}
	
	
	
	/// <summary>
	/// Refills the 3x3 box whose top-left corner is (x, y). Returns 1 when filled, 0 when a cell
	/// has no candidate (the caller retries the box), and 2 once retry passes 99.
	/// </summary>
	public virtual int CalculCase(int x, int y) {
	
		int i;
		int j;
		int k;
		bool res = false;
		
		retry++;
		
		if(retry > 99){	//vite vite il faut avancer
			return 2;
		}
		
		
		
		//initialisation case
		for (i = y; i < y + 3; i++){
			for (j = x; j < x + 3; j ++) {
				grille[j, i] = 0;
			}
		}
		
		
	for (i = y; i < y + 3; i ++) {
			for (j = x; j < x + 3; j ++) {
				
				res = CalculPioche(j, i);	//va au tableau verifier les cases possibles

				if(res == false){
					return 0;
				}
				
				// The upper bound of Range is exclusive, so k is always a valid index into pioche.
				k = UnityEngine.Random.Range(0, pioche.Length);
			
				grille[j, i] = pioche[k];
			}
	}
	
		return 1; //case 3x3 remplie!
	}
	
	
	
	
	/// <summary>
	/// Works on a copy and leaves grid as the full solution, which is sent as the reference. Each
	/// cell is tried once. A removal stays only if Solve still finishes the grid.
	/// </summary>
	public virtual int PuzzleGen(int[,] grid) {
	
		int i, j, k, n;
		bool res;
		
		int[,] tempGrid = new int[9, 9];
		bool[,] isChecked = new bool[9, 9];
		
		for (i = 0; i < 9; i++) {
			for (j = 0; j < 9; j ++) {
				tempGrid[j, i] = grid[j, i];
				isChecked[j, i] = false;
			}
		}
	
		n = 0;
		k = 0;
	
		//suppression des valeurs aleatoirement
		
		do{
			do{
				
				i = UnityEngine.Random.Range(0, 9);
				j = UnityEngine.Random.Range(0, 9);
				
				// k counts both draws and removals. Past 3000 the attempt is dropped and returns
				// 0.
				k ++;
				if(k > 3000){
					print ("erreur de selection");
					return 0;
				}
				
			}while(isChecked[j, i] == true);
			
			
			
			tempGrid[j, i] = 0;				//supprime la case
			res = Solve(tempGrid);			//verifie si toujours resolu
			
			if (res == true){
				n+=1;						//compteur +1
			}
			else{
				tempGrid[j, i] = grid[j, i];	//remet en place la case
			}
			isChecked[j, i] = true;
			
			k ++;
			if(k > 3000){
				print ("erreur de creation");
				return 0;
			}
		}while(n < casesVides);
		
		
		for (i = 0; i < 9; i++) {
			for (j = 0; j < 9; j ++) {
				zeGrid[j, i] = tempGrid[j, i];
			}
		}
	
		SendMessage("MakeRef", grid);
		SendMessage("DisplayGrid", zeGrid);
		return 1;
	}
	
	
	/// <summary>
	/// Gives the first index of the 3x3 band: 0-2 gives 0, 3-5 gives 3, 6-8 gives 6.
	/// </summary>
	public virtual int CalculMin(int num) {
		if(num < 3){
			return 0;
		}
		else if (num < 6){
			return 3;
		}
		else{
			return 6;
		}
	}
	
	/// <summary>
	/// Checks solvability using only single-candidate placement. A cell with two or more candidates
	/// is never guessed, so only puzzles solvable by that logic pass.
	/// </summary>
	public virtual bool Solve(int[,] puzzle) {
		int i, j;							//indices
		int w, x, y, z;					//index du carré 3x3
		int r, c;							//parcours du carré 3x3
		int l;							//carrés de départ
		int localCount;
		int max;							//verifieur
		bool[,] isChecked = new bool[9, 9];
		int reserve;
		bool[,] correct = new bool[9, 9];
		int[,] zeGrid = new int[9, 9];
		// Size 10 so a digit can index its own slot. Slot 0 always holds 0 and is never counted.
		int[] pioche = new int[10];

		reserve = 0;

		//initialisation des valeurs juste
		for (i = 0; i < 9; i ++) {
			for (j = 0; j < 9; j ++) {
				zeGrid[j, i] = puzzle[j, i];
				isChecked [j, i] = false;

				if (puzzle [j, i] != 0) {
									correct [j, i] = true;
				} else {
					correct [j, i] = false;
				}
			}
		}

		//placement techniques de base
		for (i = 0; i < 9; i ++) {
			for (j = 0; j < 9; j ++) {
				if(puzzle[j, i] == 0){


					//remise à 0 pioche
					for(w = 0; w < 10; w++){
						pioche[w] = w;
					}

					//calcul de valeurs d'origine
					l = CalculMin(j);	//carré de départ en x.
					x = l + 3;			//carre de fin en x.
					y = CalculMin(i);	//carre de depart en y.
					z = y + 3;			//carre de fin en y.


					//horizontale et verticalle			
					for(w = 0; w < 9; w++){
						if(puzzle[j, w] != 0){
							max = puzzle[j, w];
							pioche[max] = 0;
						}
						if(puzzle[w, i] != 0){
							max = puzzle[w, i];
							pioche[max] = 0;
						}
					}
			
					//carré 3x3
					for(r = y; r < z; r ++){
						for(c = l; c < x; c ++){
							if(puzzle[c, r] != 0){
								max = puzzle[c, r];
								pioche[max] = 0;
							}
						}
					}
			



					//recupere les valeurs dispo
					max = 0;
					for(w = 0; w < 10; w++){
						if(pioche[w] != 0){
							max ++;
						}
					}

					//verification du nbre de valeurs disponibles
					if(max > 1){ 	//plus d'une val donc remaining
						reserve ++;
						isChecked[j, i] = true;
					}
				}

			}
		}

		// Each pass fills every cell that has exactly one candidate and drops it from reserve.
		if (reserve == 0) {
						return true;
				} else {
			localCount = 0;

			do{
				//croise tous les indices
				for(i = 0; i < 9; i ++){
					for(j = 0; j < 9; j ++){
						if(zeGrid[j, i] == 0){
				
							//remise à 0 pioche
							for(w = 0; w < 10; w++){
								pioche[w] = w;
							}
							
							//calcul de valeurs d'origine
							l = CalculMin(j);	//carré de départ en x.
							x = l + 3;			//carre de fin en x.
							y = CalculMin(i);	//carre de depart en y.
							z = y + 3;			//carre de fin en y.
							
							
							//horizontale et verticalle			
							for(w = 0; w < 9; w++){
								if(zeGrid[j, w] != 0){
									max = zeGrid[j, w];
									pioche[max] = 0;
								}
								if(zeGrid[w, i] != 0){
									max = zeGrid[w, i];
									pioche[max] = 0;
								}
							}
							
							//carré 3x3
							for(r = y; r < z; r ++){
								for(c = l; c < x; c ++){
									if(zeGrid[c, r] != 0){
										max = zeGrid[c, r];
										pioche[max] = 0;
									}
								}
							}
							
							
							//recupere les valeurs dispo
							max = 0;
							for(w = 0; w < 10; w++){
								if(pioche[w] != 0){
									max ++;
								}
							}
							
							//verification du nbre de valeurs disponibles
							if(max > 1){ 	//plus d'une val donc remaining
								if(isChecked[j, i] == false){
									reserve ++;	//càd remaining que si false
									isChecked[j, i] = true;
								}
							}
							else if(max == 1){ //une seule solution possible
								
								for(w = 0; w < 10; w++){
									if(pioche[w] != 0){
										zeGrid[j, i] = pioche[w];
									}
								}
								if(isChecked[j, i] != false){
									reserve --;
									isChecked[j, i] = false;
								}
							}
						}
						
					}
					
				}
			
			localCount ++;
			// Gives up after 82 passes without finishing.
			if(localCount > 81){
				return false;
			}

			}while(reserve > 0);
				return true;
		}
			
	}

	public virtual void Main(){
	}
}
