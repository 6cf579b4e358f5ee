using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Older sound helper of the scene: plays the effect sounds of the UI by Master Audio group name.
/// Its object also hosts coroutines of plain classes (Responder).
/// </summary>
public class SoundManage : MonoBehaviour
{
	public const string NAME_EF_CLICK = "Click";

	public static SoundManage single;

	void Awake()
	{
		single = this;
	}

	void OnDestroy()
	{
		if (single == this)
		{
			single = null;
		}
	}

	public void PlaySoundEF(string name)
	{
		MasterAudio.PlaySound(name);
	}
}
