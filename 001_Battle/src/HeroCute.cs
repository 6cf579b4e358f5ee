/*
 * Unity component that only holds one serialized Image reference, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;


public class HeroCute : MonoBehaviour {
	[SerializeField] private Image cute;
}
