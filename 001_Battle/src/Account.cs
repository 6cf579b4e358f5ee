using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An account form (the mobile registration): RefreshContent empties its inputs, so the form
/// starts blank each time it is shown.
/// </summary>
public class Account : MonoBehaviour
{
	[SerializeField] private InputField[] inputs;

	public void RefreshContent()
	{
		for (int i = 0; i < inputs.Length; i++)
		{
			inputs[i].text = string.Empty;
		}
	}
}
