/*
 * Turns its object every frame to face the main camera's position.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	private Transform mTransform;

	private void Awake()
	{
		this.mTransform = transform;
	}

	private void Update()
	{
		this.mTransform.LookAt(Camera.main.transform.position);
	}
}
