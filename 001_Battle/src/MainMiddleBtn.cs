/*
 * Turns on at most one object in particles, chosen from MissionListController.MainMissionStatus().
 * It refreshes on Start, on OnEnable and on every user or mission data change. Subscriptions made
 * in Awake are removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMiddleBtn : MonoBehaviour
{
	[SerializeField]
	private GameObject[] particles;

	private Image currimg;

	private void Awake()
	{
		base.gameObject.SetActive(true);
		DataPort.mission.onValueChanged += new Action<User_mission>(this.Mission_onValueChanged);
		DataPort.user.onValueChanged += new Action<User>(this.User_onValueChanged);
	}

	private void Start()
	{
		this.updataUI();
	}

	private void User_onValueChanged(User obj)
	{
		this.updataUI();
	}

	private void Mission_onValueChanged(User_mission obj)
	{
		this.updataUI();
	}

	private void OnEnable()
	{
		this.updataUI();
	}

	private void updataUI()
	{
		int index = MissionListController.MainMissionStatus();
		// Status 2, 3 and 4 select particles 0, 1 and 2. Status 0, 1 and 5, and any unlisted
		// value, pass -1, which matches no index and turns them all off.
		if (index == 0 || index == 1 || index == 5)
		{
			this.setImg(-1);
		}
		else if (index == 2)
		{
			this.setImg(0);
		}
		else if (index == 3)
		{
			this.setImg(1);
		}
		else if (index == 4)
		{
			this.setImg(2);
		}
		else
		{
			this.setImg(-1);
		}
	}

	private void setImg(int index)
	{
		// Every object is set explicitly each time, so switching status never leaves the previous
		// effect on.
		for (int i = 0; i < this.particles.Length; i++)
		{
			if (i == index)
			{
				this.particles[i].gameObject.SetActive(true);
			}
			else
			{
				this.particles[i].gameObject.SetActive(false);
			}
		}
	}

	private void OnDestroy()
	{
		DataPort.mission.onValueChanged -= new Action<User_mission>(this.Mission_onValueChanged);
		DataPort.user.onValueChanged -= new Action<User>(this.User_onValueChanged);
	}
}
