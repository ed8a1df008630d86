/*
 * A pop/push button. toggle flips popped and plays the matching animator state. toggle_center
 * fires toggle_event. Reset, which Unity calls when the component is reset in the editor, clears
 * popped.
 */
using UnityEngine;
using UnityEngine.Events;

public class tacklebox_toggle : MonoBehaviour {

    public bool popped;
    public Animator anim;

    public UnityEvent toggle_event;

	public void Reset()
    {
        popped = false;
    }

    public void toggle()
    {
        if(popped)
        {
            popped = false;
            anim.Play("push");
        }
        else
        {
            popped = true;
            anim.Play("pop");
        }
    }

    public void toggle_center()
    {
        toggle_event.Invoke();
    }
}
