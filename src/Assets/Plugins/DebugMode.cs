/*
 * Empty Unity component that can be attached to a GameObject.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour
{
}
