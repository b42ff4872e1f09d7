// Stand-in for 2D Toolkit's text mesh: keeps its text and settings; no mesh is built or drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public tk2dFontData font { get; set; }
	public string text { get; set; } = "";
	public int maxChars { get; set; } = 16;
	public Vector3 scale { get; set; } = Vector3.one;
	public float LineSpacing { get; set; }
}
