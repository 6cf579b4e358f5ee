/*
 * An empty component with no members; being present on a GameObject is all it carries.
 */
using Spine.Unity;
using UnityEngine;


	public class FindGameObjectMark : MonoBehaviour
	{
	}
