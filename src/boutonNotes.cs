/*
 * Swaps the bouton material's texture between boutonOn and boutonOff, starting on boutonOff when
 * the component starts.
 */
using UnityEngine;

public class boutonNotes : MonoBehaviour {
	public Texture2D boutonOn, boutonOff;
	public Transform bouton;

	public virtual void Start () {
		DoSwitch (false);
	}

	public virtual void DoSwitch(bool status){
		if (status) {
						bouton.renderer.material.mainTexture = boutonOn;
				} else {
						bouton.renderer.material.mainTexture = boutonOff;
				}
	}
	

	public virtual void Main(){
	}
}
