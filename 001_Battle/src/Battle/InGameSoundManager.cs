/*
 * Forwards sound requests to MasterAudio through one singleton and returns MasterAudio's result.
 * The role-and-sound overload instead hands off to the FightSoundManager singleton and returns
 * nothing. The array overloads pick one name with GetRandom before playing, so repeated calls can
 * vary between alternatives.
 */
using UnityEngine;
using Battle.Enum;
using UnityEngine.SceneManagement;
using M;
using DarkTonic.MasterAudio;

namespace Battle
{
    public class InGameSoundManager : M.BaseISingleton<InGameSoundManager>
    {
        public InGameSoundManager()
        {

        }

        public PlaySoundResult PlaySound(string name)
        {
            return MasterAudio.PlaySound(name);
        }

        public void PlaySound(string roleName, string soundName)
        {
            M.BaseISingleton<FightSoundManager>.I.PlaySound(roleName, soundName);
        }
        /// <summary>
        /// isChaining is passed through as a named argument, leaving MasterAudio's other parameters
        /// at their defaults.
        /// </summary>
        public PlaySoundResult PlaySound(string name, bool isChaining)
        {
            return MasterAudio.PlaySound(name, isChaining: isChaining);
        }
        public PlaySoundResult PlaySound(string[] names)
        {
            return MasterAudio.PlaySound(M.Common.Util.Random.GetRandom<string>(names));
        }
        public PlaySoundResult PlaySound3DAtVector3(string name, Vector3 position)
        {
            return MasterAudio.PlaySound3DAtVector3(name, position);
        }

        public PlaySoundResult PlaySound3DAtVector3(string[] names, Vector3 position)
        {
            return MasterAudio.PlaySound3DAtVector3(M.Common.Util.Random.GetRandom<string>(names), position);
        }
    }
}
