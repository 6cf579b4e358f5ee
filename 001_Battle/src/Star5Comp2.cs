using UnityEngine;

/// <summary>
/// A row of five stars; setNum lights the first num of them.
/// </summary>
public class Star5Comp2 : MonoBehaviour
{
	[SerializeField] private GameObject[] stars;

	public void setNum(int num)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < num);
		}
	}
}
