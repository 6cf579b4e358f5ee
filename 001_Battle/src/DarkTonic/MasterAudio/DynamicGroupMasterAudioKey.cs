using UnityEngine;

namespace DarkTonic.MasterAudio
{
	/// <summary>
	/// Put on a role's animator: key is the suffix of the sound groups of that role, added to the
	/// sound names of its states and hits (e.g. "Step" with key "B" plays "StepB").
	/// </summary>
	public class DynamicGroupMasterAudioKey : MonoBehaviour
	{
		public string key;
	}
}
