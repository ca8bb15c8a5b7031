// MODULE S_INTERFACE 
// contient toutes les fonctions en rapport avec l'affichage

using UnityEngine;

public class S_interface : MonoBehaviour{

	//high-scores !
	public string[] highScores;
	public string[] top3Scores;
	public string newScore;
	public string oldScore;
	public string pseudo;

	//autres variables :
	
	public Transform pseudoController;
	public Transform pauseController;
	public Transform finController;
	public Transform okController;
	public Transform generalController;
	public Transform errorController;
	public Transform errorText;
	public Transform nbError;
	public Transform objectFin;
	public Transform objectPseudo;
	/// <summary>
	/// SetLanguage reads each language array at indices 0 to 5, so both need at least six textures.
	/// </summary>
	public Texture2D[] englishReserve;
	public Texture2D[] frenchReserve;
	public Texture2D texFin1;
	public Texture2D texFin2;
	public Texture2D texFin3;
	
	public Transform finColliControl1;
	public Transform finColliControl2;
	public Texture2D texPseudo1;
	public Texture2D texPseudo2;
	
	public Transform pauseFond;
	public Transform menuPart1;
	public Transform menuPart2;
	public Transform menuPart3;
	
	public Transform bgTransf;
	public Texture2D[] bgList;
	
	/// <summary>
	/// ShowIGMenu gives this depth to generalController whenever it opens the menu. ChangeRatio
	/// sets it to 0 or -0.87.
	/// </summary>
	public float generalZ;
	
	public Transform IGQuitControl;
	public Transform modeController;
	
	public float camSize;
	

	/// <summary>
	/// Any system language other than French falls back to the English set.
	/// </summary>
	public virtual void Start (){	
		if (Application.systemLanguage == SystemLanguage.French) 
			SetLanguage (0);
		else 
			SetLanguage (1);


		//patch pour ipad
		float height = Screen.height;
		float width = Screen.width;
		// Both sizes are floats, so the ratio is not truncated. For example, 1200 high by 768 wide
		// gives 6.25 and type 2, while 768 high by 1200 wide gives 2.56 and type 1.
		camSize = (height / width) * 4;

		// A ratio of exactly 2.5 falls to type 0, and exactly 2.6 still counts as type 1.
		if ((camSize > 2.5f)&&(camSize <= 2.6f)){
			ChangeRatio(1);
		}
		else if(camSize > 2.6f){

			ChangeRatio(2);
		}
		else{
			ChangeRatio(0);
		}
	}
		
	public virtual void Update() {
	}
		
	public virtual void SetLanguage(int type) {
		if (type == 0) { //francais
			// The end-screen and pseudo textures are stored here and only applied by ShowIGMenu,
			// so a language change shows on the next menu opening. The pause background is applied
			// at once.
			texFin1 = frenchReserve[3];
			texFin2 = frenchReserve[0];
			texFin3 = frenchReserve[4];
			texPseudo1 = frenchReserve[1];
			texPseudo2 = frenchReserve[2];
			pauseFond.renderer.material.mainTexture = frenchReserve[5];
			
			((TextMesh) errorText.GetComponent (typeof(TextMesh))).text = "erreurs:";
		} else {
			texFin1 = englishReserve[3];
			texFin2 = englishReserve[0];
			texFin3 = englishReserve[4];
			texPseudo1 = englishReserve[1];
			texPseudo2 = englishReserve[2];
			
			pauseFond.renderer.material.mainTexture = englishReserve[5];
			
			((TextMesh) errorText.GetComponent (typeof(TextMesh))).text = "errors:";
		}
	}
	
	//affiche error cross + nb d'erreurs
		public virtual void DisplayErrors(bool yes, string number){
		// When hiding, the error count text is left as it was and only the depth changes.
		if (yes) {
			((TextMesh) nbError.GetComponent (typeof(TextMesh))).text = number;
			Vector3 zee = errorController.position;
			zee.z = 0;
			errorController.position = zee;
		} else {
			
			Vector3 zee = errorController.position;
			zee.z = -60;
			errorController.position = zee;
		}
	}

	//affiche menu avec choix entre pause, pseudo et fin
	public virtual void ShowIGMenu(int type, bool isError) {

		// The whole menu first moves to generalZ, undoing the depth of 60 set by HideIGMenu. The
		// chosen panel then goes to z 0 and the other panels to z 20.
		Vector3 ze = generalController.localPosition;
		ze.z = generalZ;
		generalController.localPosition = ze;
		
		if (type == 0) {			//pause
			Vector3 zee = pseudoController.localPosition;
			zee.z = 20;
			pseudoController.localPosition = zee;
			
			zee = finController.localPosition;
			zee.z = 20;
			finController.localPosition = zee;
			
			zee = pauseController.localPosition;
			zee.z = 0;
			pauseController.localPosition = zee;

		} else if (type == 1) {		//pseudo
			Vector3 zee = pauseController.localPosition;
			zee.z = 20;
			pauseController.localPosition = zee;
			
			zee = finController.localPosition;
			zee.z = 20;
			finController.localPosition = zee;

			// For the pseudo panel, isError selects texPseudo2; otherwise texPseudo1 is used.
			if (isError == true)
				objectPseudo.renderer.material.mainTexture = texPseudo2;
			else
				objectPseudo.renderer.material.mainTexture = texPseudo1;
			
			zee = pseudoController.localPosition;
			zee.z = 0;
			pseudoController.localPosition = zee;
			
		} else if (type == 2) {		//fin
			Vector3 zee = pauseController.localPosition;
			zee.z = 20;
			pauseController.localPosition = zee;
			
			zee = pseudoController.localPosition;
			zee.z = 20;
			pseudoController.localPosition = zee;

			if (isError == true)
				objectFin.renderer.material.mainTexture = texFin2;
			else
				objectFin.renderer.material.mainTexture = texFin1;
			
			// The end screen puts the first collider controller at z 0; type 3 swaps it for the
			// second.
			zee = finColliControl1.localPosition;
			zee.z = 0;
			finColliControl1.localPosition = zee;
			
			zee = finColliControl2.localPosition;
			zee.z = 20;
			finColliControl2.localPosition = zee;
			
			zee = finController.localPosition;
			zee.z = 0;
			finController.localPosition = zee;
		}
		else if (type == 3) {
			Vector3 zee = pauseController.localPosition;
			zee.z = 20;
			pauseController.localPosition = zee;
			
			zee = pseudoController.localPosition;
			zee.z = 20;
			pseudoController.localPosition = zee;
			

				objectFin.renderer.material.mainTexture = texFin3;
			
			zee = finColliControl1.localPosition;
			zee.z = 20;
			finColliControl1.localPosition = zee;
			
			zee = finColliControl2.localPosition;
			zee.z = 0;
			finColliControl2.localPosition = zee;
			
			zee = finController.localPosition;
			zee.z = 0;
			finController.localPosition = zee;
		}
	}
	
	//affiche ok signe ou pas
	public virtual void ShowOkSign(bool yes){
		if (yes) {
			Vector3 zee = okController.localPosition;
			zee.z = 0;
			okController.localPosition = zee;

		} else {
			Vector3 zee = okController.localPosition;
			zee.z = 20;
			okController.localPosition = zee;
		}
	}
	
	//retire menu
	public virtual void HideIGMenu() {
	
		// Moves the whole menu group to z 60; ShowIGMenu brings it back to generalZ.
		Vector3 zee = generalController.localPosition;
		zee.z = 60;
		generalController.localPosition = zee;

	}


	/// <summary>
	/// Type 0 puts all three menu parts at z -60, type 1 spreads them to separate depths, and other
	/// values change nothing.
	/// </summary>
	public virtual void MenuType(int type){
		if (type == 0) {
			Vector3 zee = menuPart1.localPosition;
			zee.z = -60;
			menuPart1.localPosition = zee;
			
			zee = menuPart2.localPosition;
			zee.z = -60;
			menuPart2.localPosition = zee;
			
			zee = menuPart3.localPosition;
			zee.z = -60;
			menuPart3.localPosition = zee;

		} else if (type == 1) {
			Vector3 zee = menuPart1.localPosition;
			zee.z = -66;
			menuPart1.localPosition = zee;
			
			zee = menuPart2.localPosition;
			zee.z = -80;
			menuPart2.localPosition = zee;
			
			zee = menuPart3.localPosition;
			zee.z = -58.246f;
			menuPart3.localPosition = zee;
		}
	}

	public virtual void ChooseBg() {
		int choice;
		
		// The integer Random.Range excludes its upper bound, so any index of bgList can be picked
		// and none past the end.
		choice = UnityEngine.Random.Range(0, bgList.Length);
		bgTransf.renderer.material.mainTexture = bgList[choice];
	}

	/// <summary>
	/// Types 1 and 2 run the same steps. Only type 0 leaves generalController's x and y untouched
	/// and sets generalZ to 0.
	/// </summary>
	public virtual void ChangeRatio(int type){
		//type : 0-base/ 1-ratio entre 2.5 et 2.6/ 2-ratio au-dela de 2.6
		
		if (type == 0) {
			Vector3 zee = modeController.localPosition;
			zee.z = 0;
			modeController.localPosition = zee;
			
			zee = IGQuitControl.localPosition;
			zee.z = 0;
			IGQuitControl.localPosition = zee;

			// The new generalZ only takes effect on the next ShowIGMenu call.
			generalZ = 0;
			
		} 
		else if (type == 1) {

	
			Vector3 zee = modeController.localPosition;
			zee.z = -60;
			modeController.localPosition = zee;
			
			zee = IGQuitControl.localPosition;
			zee.z = -12.4f;
			IGQuitControl.localPosition = zee;
			generalZ = -0.87f;

			// x and y are written in two separate steps, each rereading the current position, so z
			// stays unchanged.
			Vector3 ze = generalController.localPosition;
			ze.x = 72.4f;
			generalController.localPosition = ze;

			ze = generalController.localPosition;
			ze.y = -0.07f;
			generalController.localPosition = ze;
		}
		else if (type == 2) {

			Vector3 zee = modeController.localPosition;
			zee.z = -60;
			modeController.localPosition = zee;

			zee = IGQuitControl.localPosition;
			zee.z = -12.4f;
			IGQuitControl.localPosition = zee;
			
		
			generalZ = -0.87f;

			Vector3 ze = generalController.localPosition;
			ze.x = 72.4f;
			generalController.localPosition = ze;

			ze = generalController.localPosition;
			ze.y = -0.07f;
			generalController.localPosition = ze;
		}
	
	}



		public virtual void Main(){
	}
}
