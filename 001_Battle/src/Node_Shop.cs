/*
 * Declares a MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class Node_Shop : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
