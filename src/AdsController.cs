/*
 * Wraps an Android Java object created by class name in Awake, and calls its showAd or hideAd only
 * when adIsShowing says the call changes the recorded state.
 */
using UnityEngine;

public class AdsController : MonoBehaviour{

    static AdsController s_Controller = null;
    static AndroidJavaObject jo = null; 
    public bool adIsShowing = false;

    public virtual void  Awake (){

        // Starting as showing means a ShowAd before any HideAd makes no Java call.
        adIsShowing = true;
        s_Controller = this;

        jo = new AndroidJavaObject("com.unity.googleplayplugin.playads");
    }

    public virtual void  HideAd (){
        if(( adIsShowing ) && (jo != null)) {
            jo.Call("hideAd");
            adIsShowing = false;
        }
    }

    public virtual void  ShowAd (){

        if ((!adIsShowing)&&(jo != null)){
            jo.Call("showAd");
            adIsShowing = true;
        }

    }

}
