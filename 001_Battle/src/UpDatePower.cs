using UnityEngine;

/// <summary>
/// 战力变化提示. Kept on the main city object; when the fight power rises, the power-up tip
/// shows the gain since powerOld (the tip moves powerOld on). While the open-function tip is up,
/// it shows the gain itself when it closes.
/// </summary>
public class UpDatePower : MonoBehaviour
{
	/// <summary>
	/// Fight power the last tip counted from.
	/// </summary>
	public static int powerOld;

	void Start()
	{
		powerOld = User_pet.UserFightPower;
		DataPort.pet.onUpdateUserFightPower += OnUpdateUserFightPower;
	}

	void OnDestroy()
	{
		DataPort.pet.onUpdateUserFightPower -= OnUpdateUserFightPower;
	}

	void OnUpdateUserFightPower()
	{
		int power = User_pet.UserFightPower;
		if (power <= powerOld)
		{
			// A drop moves the baseline down, so only later gains are shown.
			powerOld = power;
			return;
		}
		if (TipOpenFunc.instance == null)
		{
			DataPort.tip.ViewPowerUp(null, null);
		}
	}

	public static void AddCompAction(GameObject go)
	{
		if (go.GetComponent<UpDatePower>() == null)
		{
			go.AddComponent<UpDatePower>();
		}
	}
}
