/*
 * Drives the fight clock text every 20 frames while a fight is running and not paused. In teaching
 * mode it counts up from FightPause.runTime. Otherwise it counts down from the stage time and
 * starts the animator once 30 seconds or less remain. After run time reaches the stage time,
 * outside teaching and demo fights, it invokes FightUI.LadderOut.
 */
using Battle;
using M;
using UnityEngine;
using UnityEngine.UI;

public class FightTime : MonoBehaviour
{
	[SerializeField] private Text txtTime;

	private int gameTime => GameInfo.fightSType.fightStartType.time;

	private Animator _ar;
	[HideInInspector]
	public FightUI fightui;

	private Vector2 posTimeCopy = new Vector2(237.2f, -153.8f);
	private Vector2 posTimeLadder = new Vector2(476, -118.6f);


	public void Init()
	{
		txtTime.text = string.Empty;
		_ar = gameObject.GetComponent<Animator>();
		// The animator is frozen here and only gets speed 1 as the low-time warning in Update.
		_ar.speed = 0;
	}

	private int tmp;
	private void Update()
	{
		if (!GameInfo.isStartFight || FightPause.isPause)
		{
			return;
		}

		// tmp counts unpaused frames so the text is formatted once per 20 frames rather than every
		// frame.
		tmp++;
		if (tmp == 20)
		{
			tmp = 0;
			if (FightTeachManager.isTeach)
			{
				txtTime.text = Func.dateFormat("xx:xx", FightPause.runTime);
			}
			else
			{
				if (FightPause.runTime <= gameTime)
				{
					txtTime.text = Func.dateFormat("xx:xx", gameTime - FightPause.runTime);
				}

				if (gameTime - FightPause.runTime <= 30 && _ar)
				{
					_ar.speed = 1;
				}
			}
		}

		// This check runs on every unpaused frame, so LadderOut is invoked on each frame after
		// time runs out, not just once.
		if (FightPause.runTime >= gameTime && !FightTeachManager.isTeach && !GameInfo.fightSType.isDemo)
		{
			fightui.LadderOut();
		}
	}

	private void OnDestroy()
	{
		fightui = null;
	}
}
