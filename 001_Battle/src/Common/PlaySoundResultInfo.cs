/*
 * Holds a MasterAudio play result with its casting and end times.
 */
using DarkTonic.MasterAudio;

namespace Common
{
    public class PlaySoundResultInfo
    {
        public float castingTime = -0.01f;
        public float endTime = -0.01f;
        public PlaySoundResult soundResult;
    }
}
