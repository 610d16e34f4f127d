/*
 * Once On is called, the sprite pulses: it fades toward transparent until alpha is under 0.01,
 * then fades back toward white until alpha passes maxColor.
 */
using UnityEngine;

public class SpriteFade : MonoBehaviour
{
    public float speed = 1f;
    
    protected bool showing = false;
    protected bool on = false;
    protected float maxColor = 1f;
    
    public void On()
    {
        GetComponent<SpriteRenderer>().color = Color.white; 
        maxColor = 1f;
        on = true;
    }
    
	void Update () 
    {
        if(!on)
            return;
            
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        if(showing)
        {
            renderer.color =  Color.Lerp(renderer.color, Color.white, Time.deltaTime*speed);
            
            if(renderer.color.a > maxColor)
            {
                showing = false;
            }
        }
        else
        {
            renderer.color =  Color.Lerp(renderer.color, new Color(1,1,1,0), Time.deltaTime*speed);
            
            if(renderer.color.a < 0.01f)
            {
                showing = true;
            }
        }
        // maxColor falls by 0.1 per second, so each fade-in stops earlier and the pulses grow
        // fainter; On resets it to 1.
        maxColor -= Time.deltaTime*0.1f;
	}
}
