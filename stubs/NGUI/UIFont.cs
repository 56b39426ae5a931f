// Replacement for NGUI's UIFont (UI package): a font asset; only its type is used.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
