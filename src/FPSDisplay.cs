/*
 * Shows a smoothed frame time and frame rate along the bottom of the screen, scaled to the screen
 * height.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public Color color;
    float deltaTime = 0.0f;
	
	void Update()
	{
		// Each frame moves the average 10% toward the latest frame time, which damps single-frame
		// spikes.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

    void OnGUI()
	{		
		int w = Screen.width, h = Screen.height;		
		GUIStyle style = new GUIStyle();
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 4 / 100;
		Rect rect = new Rect(0, h-style.fontSize, w, h * 2 / 100);
		style.normal.textColor = color;
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
