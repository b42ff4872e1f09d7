/*
 * Unity component holding only a private boolean field set to false.
 */
using UnityEngine;

public class TitleBack : MonoBehaviour {
	bool	trg = false;
}
