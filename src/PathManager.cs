/*
 * Empty MonoBehaviour; attaching it gives an object no behavior of its own.
 */
using UnityEngine;

public class PathManager : MonoBehaviour
{
}
