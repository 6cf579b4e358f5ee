/*
 * Declares a MonoBehaviour whose Start and Update are empty.
 */
using UnityEngine;

public class RedNodeBehaviour_Click : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
