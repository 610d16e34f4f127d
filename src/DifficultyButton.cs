/*
 * Button that plays the base click sound, then sets the game difficulty to its assigned value.
 */
using UnityEngine;

public class DifficultyButton : Button 
{	
	public GameManager.Difficulty difficulty;

	protected override void OnMouseDown()
	{
		base.OnMouseDown();
		GameManager.instance.SetDifficulty(difficulty);
	}
}
