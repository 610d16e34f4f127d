/*
 * A button that, after the base click handling, shows, hides or toggles target according to
 * options; Switch flips the current activeSelf.
 */
using UnityEngine;

public class ShowButton : Button {

    public enum ShowOptions { Show, Hide, Switch }

    public GameObject target = null;
    public ShowOptions options;
    
    protected override void OnMouseDown () {
        base.OnMouseDown ();

        bool show = target.activeSelf;
        switch (options) {
            case ShowOptions.Show: show = true; break;
            case ShowOptions.Hide: show = false; break;
            case ShowOptions.Switch: show = !show; break;
        }

        target.SetActive (show);
    }
}
