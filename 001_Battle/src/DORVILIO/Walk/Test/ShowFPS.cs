/*
 * Shows the average frame rate, scaled by timeScale, once every updateInterval seconds.
 */
using UnityEngine;
namespace DORVILIO.Walk.Test
{
	public class ShowFPS : MonoBehaviour
	{
		public UnityEngine.UI.Text fps;

		public float updateInterval = 0.5f;

		private float accum = 0;
		private int frames = 0;
		private float timeleft;

		void Start()
		{
			timeleft = updateInterval;
		}

		void Update()
		{
			timeleft -= Time.deltaTime;
			accum += Time.timeScale / Time.deltaTime;
			++frames;
			if (timeleft <= 0.0)
			{
				if (fps != null)
				{
					fps.text = (accum / frames).ToString("f2") + "fps";
				}
				// timeleft is zero or below here, so the overshoot is added: 0.5 minus -0.02 gives
				// 0.52.
				timeleft = updateInterval - timeleft;
				accum = 0;
				frames = 0;
			}
		}
	}
}
