/*
 * A level button that plays its text effect when its level equals the game's selected level and
 * resets the effect otherwise. A click stores its level as the selection and makes every
 * SelectLevelButton in the scene re-check, so the matching buttons light up and the rest reset.
 */
using UnityEngine;

public class SelectLevelButton : Button {

    protected EffectManager text;

    public int level = 1;

    protected override void Start () {
        base.Start ();
        text = GetComponent <EffectManager> ();
        CheckSelect ();
    }

    protected override void OnMouseDown () {
        base.OnMouseDown ();
        GameManager.instance.SetSelectedLevel (level);
        SelectLevelButton[] buttons = FindObjectsOfType <SelectLevelButton> ();
        foreach (SelectLevelButton button in buttons) {
            button.CheckSelect ();
        }
    }

    public void CheckSelect () {
        if (level == GameManager.instance.GetSelectedLevel ()) {
            text.PlayAnimation (0f);
        } else {
            text.ResetAnimation ();
        }
    }
}
