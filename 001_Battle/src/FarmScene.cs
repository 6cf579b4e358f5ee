using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The plots of the farm scene: plot i holds farmid i + 1 and shows its plant while a seed grows in
/// it. The scene shows the player's own plots, or those of the friend being visited.
/// </summary>
public class FarmScene : MonoBehaviour
{
	public static FarmScene instance;

	[SerializeField] private Transform[] lands;                     //地块
	[SerializeField] private GameObject[] plants;                   //地块上的作物

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		setFarmLands(DataPort.farm.GetAllUserFarm());
	}

	//显示一组地块
	public void setFarmLands(List<User_farm> _farms)
	{
		for (int i = 0; i < plants.Length; i++)
		{
			User_farm farm = DataPort.farm.GetUserFarmLandId(i + 1, _farms);
			plants[i].SetActive(farm != null && farm.seedid != 0);
		}
	}

	//刷新自己的一块地
	public void refreshUserLand(int _index)
	{
		User_farm farm = DataPort.farm.GetUserFarmLandId(_index + 1);
		plants[_index].SetActive(farm != null && farm.seedid != 0);
	}

	public Transform GetLand(int _index)
	{
		return lands[_index];
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
