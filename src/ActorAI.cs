/*
 * An AIController that adds a public destroy flag and nothing else.
 */
using UnityEngine;

public class ActorAI : AIController {
    public bool destroy = true;
}
