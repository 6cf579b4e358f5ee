/*
 * Copies the eventBlock object of each NPCCtrl set in the inspector into a static list during
 * Awake, so the static SetBlockActive can switch all of them on or off from anywhere. Every
 * instance shares the list: each Awake replaces it and each OnDestroy empties it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORVILIO.Walk
{
    public class NPCBlock : MonoBehaviour
    {
        public NPCCtrl[] npcshit;

        static List<GameObject> npcblocks;

        public static void SetBlockActive(bool isActive)
        {
            // Returns without effect until some instance has run Awake.
            if (npcblocks == null) return;
            if (npcblocks.Count > 0) {
                foreach (var npc in npcblocks) {
                    npc.SetActive(isActive);
                }
            }
        }

        void Awake()
        { 
            npcblocks = new List<GameObject>();
            var count = npcshit.Length;
            for (var i = 0; i < count; i++)
            {
                npcblocks.Add(npcshit[i].eventBlock);
            }
        }

        void OnDestroy()
        {
            if (npcblocks != null)
            {
                npcblocks.Clear();
            }
        }

        void Start()
        {

        }

 
    }
}
