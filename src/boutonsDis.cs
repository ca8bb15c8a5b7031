/*
 * Holds menu button references and a menuType index that Start resets to 0.
 */
using UnityEngine;

public class boutonsDis : MonoBehaviour {
	public Transform[] menuBoutons;
	public int menuType;
	public int i;

	public virtual void Start () {
		menuType = 0;
	}

	public virtual void Main(){
	}
}
