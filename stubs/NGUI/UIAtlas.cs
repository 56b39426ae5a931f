// Replacement for NGUI's UIAtlas (UI package): a sprite atlas asset; only its type is used.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
