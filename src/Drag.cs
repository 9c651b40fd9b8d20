using UnityEngine;

/// <summary>
/// Lets a piece be dragged while enabled; it is switched off once the piece is joined or final.
/// </summary>
public class Drag : MonoBehaviour {
}
