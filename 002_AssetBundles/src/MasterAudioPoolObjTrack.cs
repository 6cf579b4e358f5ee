using UnityEngine;

/// <summary>
/// Sits on the root of the Master Audio object pool (MasterAudioExtensions.MasterAudioPool). When
/// the root is destroyed the pool is forgotten, so the next play makes a new root and no pooled
/// copy that went with it is handed out again.
/// </summary>
public class MasterAudioPoolObjTrack : MonoBehaviour
{
    void OnDestroy()
    {
        if (MasterAudioExtensions.MasterAudioPool == transform)
        {
            MasterAudioExtensions.MasterAudioPool = null;
            MasterAudioExtensions.dynamicGameObjectDict.Clear();
        }
    }
}
