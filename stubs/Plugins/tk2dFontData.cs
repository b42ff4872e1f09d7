// Stand-in for 2D Toolkit's font data asset: the game only keeps references to it.
using UnityEngine;

public class tk2dFontData : MonoBehaviour {
}
