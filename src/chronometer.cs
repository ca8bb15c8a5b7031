/*
 * Shows elapsed time as mm:ss on a TextMesh. StartChrono waits, then records the start time and
 * turns on counting in Update. StopChrono clears the text, and GetTime returns the last computed
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class chronometer : MonoBehaviour{

	public float dummyTime;
	public Transform chrono;
	public bool timerStart;
	public float zeTime;

	public virtual void Start () {
	}
		
	public virtual void Update () {

		if (timerStart) {
			dummyTime = Time.time - zeTime;
			
			// For example, 125.7 seconds gives minute 2 and second 5, shown as 02:05.
			float minute = Mathf.Floor (dummyTime / 60);
			float second = Mathf.Floor (dummyTime % 60);

			string minuteText = null;
			string secondText = null;
			
			//creation du timer
			if (minute < 10) {
				minuteText = "0" + minute.ToString();
			} else
				minuteText = minute.ToString();
			
			if (second < 10) {
				secondText = "0" + second.ToString();
			} else
				secondText = second.ToString();
				
			
			((TextMesh) chrono.GetComponent (typeof(TextMesh))).text = minuteText + ":" + secondText;
		}
	}

	//fonctions
	public virtual IEnumerator StartChrono (float waiting){
		yield return new WaitForSeconds (waiting);
		print ("chronoStarted");
		zeTime = Time.time;
		timerStart = true;
	}

	public virtual void StopChrono(){
		timerStart = false;
		
			((TextMesh) chrono.GetComponent (typeof(TextMesh))).text = string.Empty;
	}

	/// <summary>
	/// dummyTime only updates while running, so after StopChrono this keeps the last value.
	/// </summary>
	public virtual float GetTime(){
		return dummyTime;
	}
	
	public virtual void AddTime(int adding){
		// Moving the start time back by the given seconds raises the displayed time by that
		// amount.
		zeTime -= adding;
	}

	public virtual void Main(){
	}
}
