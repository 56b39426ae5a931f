/*
 * Empty Unity component with no members of its own.
 */
using UnityEngine;

public class Move : GameMonoBehaviour {
}
