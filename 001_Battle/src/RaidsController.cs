/*
 * Hosts a sweep panel for a User_copy. On UpdateUI it sets the title and calls InitVersion on a
 * panel created from one of two prefabs. The prefab is chosen by the version's sweep type, and
 * OnDestroy destroys the created panel.
 */
using TMPro;
using UnityEngine;

public class RaidsController : UIViewController<User_copy>
{
	[SerializeField]
	private TextMeshProUGUI m_CopyTitleText;

	[SerializeField]
	private Transform rect_trans;

	[SerializeField]
	private GameObject[] obj_pref;

	private RaidsBase _raidBase;

	public override void UpdateUI()
	{
		base.UpdateUI();
		m_CopyTitleText.text = base.Data.baseData.name;
		RaidBase.InitVersion();
	}

	public RaidsBase RaidBase
	{
		get
		{
			// Created once and cached. Old uses obj_pref[0] and New uses obj_pref[1], and the
			// result is parented under rect_trans at its local layout.
			if (_raidBase == null)
			{
				GameObject gameObject = null;
				switch (VersionInit.Instance.versionVo.normalSweepType)
				{
				case VersionEnum.NormalCopySweepType.Old:
					gameObject = obj_pref[0];
					break;
				case VersionEnum.NormalCopySweepType.New:
					gameObject = obj_pref[1];
					break;
				}
				gameObject = UnityEngine.Object.Instantiate(gameObject);
				_raidBase = gameObject.GetComponent<RaidsBase>();
				_raidBase.transform.SetParent(rect_trans, worldPositionStays: false);
			}
			return _raidBase;
		}
	}

	public void ToBack()
	{
		if ((bool)Panel_ReadyFight.single)
		{
			Panel_ReadyFight.single.setHeroVisible(true);
		}
		DataPort.raids.raidsRefushTime = DataPort.raids.userRaids.recoveryET;
		DataPort.raids.raidsNowTime = Time.realtimeSinceStartup;
		MainController.CloseUI("Raids");
	}

	private void OnDestroy()
	{
		if (_raidBase != null)
		{
			UnityEngine.Object.Destroy(_raidBase.gameObject);
		}
	}
}
