/*
 * Fades this sprite to transparent after a delay and then destroys the parent object. The
 * coroutine only sets started once delay seconds have passed. Update then eases the color toward
 * zero alpha and destroys parent when alpha drops below 0.05. Without a parent the sprite simply
 * fades.
 */
using UnityEngine;
using System.Collections;

public class AlphaAndDestroy : MonoBehaviour
{
    public GameObject parent = null;
    public float delay = 2.0f;
    public float speed = 2.0f;

    protected SpriteRenderer sprite;
    protected Color destination;
    protected bool started;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        destination = sprite.color;
        destination.a = 0.0f;
        StartCoroutine("IStart");
    }

    protected IEnumerator IStart()
    {
        yield return new WaitForSeconds(delay);

        started = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (started)
        {
            sprite.color = Color.Lerp(sprite.color, destination, Time.deltaTime * 2.0f);

            if (sprite.color.a < 0.05f && parent)
            {
                Destroy(parent);
            }
        }
    }
}
