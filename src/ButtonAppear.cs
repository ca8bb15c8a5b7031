/*
 * Fades the renderer's material alpha from Update at two units per second, up or down depending on
 * the up and down flags. The Appear and Disappear coroutines set those flags after a one-second
 * wait.
 */
using UnityEngine;
using System.Collections;

public class ButtonAppear : MonoBehaviour{

    public bool up;
    public bool down;


    public virtual void Start (){
    }



    public virtual void  Update (){

        if (up) {
            float alphaValue = renderer.material.color.a;
            // At this rate, alpha goes from 0 to 1 in about half a second.
            alphaValue += 2 * Time.deltaTime;
            Color col = renderer.material.color;
            col.a = alphaValue;
            renderer.material.color = col;
            // The flag is checked after the write, so the last frame's step can carry alpha a
            // little past 1.
            if (renderer.material.color.a >= 1)
                up = false;
        }
        if (down) {
            float alphaValue = renderer.material.color.a;
            alphaValue -= 2 * Time.deltaTime;
            Color col = renderer.material.color;
            col.a = alphaValue;
            renderer.material.color = col;
            if (renderer.material.color.a <= 0)
                down = false;
        }
    }
    public virtual IEnumerator  Appear (){
        // Clearing down first stops any fade-out before the wait, so the two fades never run
        // together.
        down = false;
        yield return new WaitForSeconds(1);
        up = true;
    }

    public virtual IEnumerator  Disappear (){
        up = false;
        yield return new WaitForSeconds(1);
        down = true;
    }

    public virtual void Main(){
    }
}
