/*
 * Button bound to an options manager: it registers itself at start and, when pressed, passes
 * itself and its touch sound to SetLevels.
 */
using UnityEngine;

public class OptionsButton : Button {
	public OptionsManager.OptionTab type;
	public int level;
	public OptionsManager options;
	
	protected override void Start()
	{
		base.Start();
		// Runs after base.Start, and needs options assigned beforehand or this call throws.
		options.Register(this);
	}
	
	protected override void OnMouseDown ()
	{
		options.SetLevels(this, touchSound);
	}
}
