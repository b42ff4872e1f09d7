// Stand-in for 2D Toolkit's sprite: keeps the name of the sprite it shows; no sprite collection is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	private string m_SpriteName;

	public void SetSprite(string name) { m_SpriteName = name; }
}
