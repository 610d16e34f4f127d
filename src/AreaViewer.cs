/*
 * Draws the outline and class name of every TouchArea as an on-screen overlay, in edit mode as
 * well as play mode. Update lazily builds a small solid-colour texture and gathers the TouchArea
 * objects, calling SetCamera on each. OnGUI then draws four rotated texture strips per area
 * through DrawLine.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AreaViewer : MonoBehaviour
{
	//Line texture
	private Texture2D point;
	
	//All areas
	private TouchArea[] areas;
	
	//Editor
	public bool update;
	
	//Config
	public bool show = true;
	public Color color = Color.green;

	private void Awake ()
	{				
		
	}
	
	private void Update () 
	{
		if( ! point)
		{
			// The texture is built only once, so later changes to color just tint it through
			// GUI.color; its pixels are not rewritten.
			point = new Texture2D(2,2);
			Color [] colorMask = new Color[4];
			for(int i = 0; i < 4; i++)
				colorMask[i] = color;
			point.SetPixels(colorMask);
			point.Apply();				
		}
				
		// Setting update to true forces a fresh scan for TouchArea objects, and the flag is then
		// cleared.
		if(areas == null || update)
		{
			update = false;
			areas = (TouchArea[])FindObjectsOfType(typeof(TouchArea));
			for(int i = 0; i < areas.Length; i++)
				areas[i].SetCamera();
		}
		
		
	}
	
	void OnGUI()
	{
		if(show)
		{
			GUI.color = color;
			for(int i = 0; i < areas.Length; i++)
			{
				Rect area = areas[i].GetArea();
				area.y = Screen.height - area.y;
				if(area.size.magnitude > 0)
				{
					Vector2 A = new Vector2(area.x, area.y);
					Vector2 B = new Vector2(area.x, area.y-area.height);
					DrawLine(A,B,2);
					A = B;
					B.x = area.x+area.width;
					DrawLine(A,B,2);
					A = B;
					B.y = area.y;
					DrawLine(A,B,2);
					A = B;
					B.x = area.x;
					DrawLine(A,B,2);
					area.y -= area.height;
					area.x += Screen.width*0.005f;
					GUI.Label(area, areas[i].GetType().Name);
				}								
			}	
		}
	}
	
	private void DrawLine (Vector2 start, Vector2 end, int width)
	{
		Vector2 delta = end - start;
		// A vertical edge gives an infinite slope, so Atan returns ±90 degrees; a leftward delta
		// adds 180 so the strip points back.
		float rotateDegrees = Mathf.Rad2Deg * Mathf.Atan( delta.y / delta.x );
		if (delta.x < 0)
        	rotateDegrees += 180;        
		int halfWidth = (int)Mathf.Ceil(width / 2);        
		GUIUtility.RotateAroundPivot(rotateDegrees, start);
		GUI.DrawTexture(new Rect(start.x, start.y-halfWidth, delta.magnitude, width), point);
		GUIUtility.RotateAroundPivot(-rotateDegrees, start);
	}
}
