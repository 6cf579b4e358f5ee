using UnityEngine;
using DarkTonic.MasterAudio;

namespace M.Common
{
	/// <summary>
	/// Interface and scene sounds. Sits on the "MasterAudio" object (InGameManager adds it) and plays
	/// the clips the screens hand it through Master Audio: single sounds on the UI bus, music as a
	/// playlist.
	/// </summary>
	public class SoundManager : BaseISingleton<SoundManager>
	{
		/// <summary>
		/// Plays clip once as a 2D sound on the UI bus; key names the sound so a later play with the
		/// same key can find it. A null clip plays nothing.
		/// </summary>
		public MasterAudioExtensions.PlaySoundResult PlayKeySound2D(AudioClip clip, string key = null)
		{
			return MasterAudio.Instance.PlayKeySound2D(clip, ConstUtility.MasterAudioBusUI, key);
		}

		/// <summary>
		/// Plays clip as the music of the named playlist controller.
		/// </summary>
		public MasterAudioExtensions.PlaySoundResult PlayKeyList(string playListName, AudioClip clip, string key = null, Transform parent = null, bool? isLoop = null, bool destroyOnLoad = true)
		{
			return MasterAudio.Instance.PlayKeyList(clip, playListName, key, parent, isLoop, destroyOnLoad);
		}
	}
}
