/*
 * Holds scene references for the credits sequence; it has no behaviour of its own.
 */
using UnityEngine;

// クレジット演出
public class CreditsManager : MonoBehaviour
{
	public Animation CameraAnimation = null;
	public SpiralWalk[] Walks = null;
	public GameObject[] Whites = null;
	public GameObject[] Blacks = null;
}
