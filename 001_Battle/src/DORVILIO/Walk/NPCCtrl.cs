/*
 * Drives one scene NPC. Awake loads its base_npc row by npc_name, shows the name in brackets,
 * parses the openNeed JSON, sets the first visibility from the current mission and subscribes to
 * mission changes. Start then runs a loop between the timeRange bounds that plays a random entry
 * of ani_action, where the last entry is treated as a special idle. Visibility is checked again
 * whenever a main mission changes. The handler stays subscribed while the object is inactive, so a
 * hidden NPC can reappear; OnDestroy removes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DORVILIO.Walk.Test;
using UnityEngine.UI;
using LitJson;
using Game.Utils.Extends;

namespace DORVILIO.Walk
{
    public class NPCCtrl : MonoBehaviour, IPointerDownHandler
    {
        public string npc_name = string.Empty;
        public Transform talkTarget;

        public Animator animator;
        public string ani_idle;
        
        public string[] ani_action;
        public Vector2 timeRange;
        public GameObject eventBlock;

        public Text ncpName;
        public NpcAnimation npcAnimation;
        private Base_npc baseNpc;
        public Base_npc BaseNpc { get { return baseNpc; } }

        /// <summary>
        /// True after the last entry of ani_action has been played, until the next pick of that
        /// entry clears it.
        /// </summary>
        private bool isIdle2 = false;
        private int actionNum;

        /// <summary>
        /// Last visibility applied by SetNpcStatus; it starts true, so the first check only calls
        /// SetActive when the NPC must be hidden.
        /// </summary>
        private bool isShowHide = true;
        private User_mission userMission;
        private JsonData jd;
        private float timeNow;
        private float timeAction;

        void Awake()
        {
 
            // With an empty npc_name no row is loaded and baseNpc stays null, so SetNpcStatus
            // leaves the object's state unchanged.
            if (npc_name != string.Empty)
            {
                baseNpc = DB.DBManager.I.DBH.SelectFirstDB<Base_npc>("base_npc",
                    "nid=" + npc_name,
                    string.Empty);
                if (ncpName != null) ncpName.text = "[" + baseNpc.name + "]";
                // jd is parsed only under the same condition that SetNpcStatus checks before
                // reading it, so the switch never runs with jd unset.
                if (!string.IsNullOrEmpty(baseNpc.openNeed) && !baseNpc.openNeed.Equals("none"))
                {
                    jd = JsonMapper.ToObject(baseNpc.openNeed);
                }
            }
            SetNpcStatus();
            // Cached here for the Start loop and Ani, which both use ani_action.Length.
            actionNum = ani_action.Length;
            DataPort.mission.onValueChanged += OnValueChanged;
        }

        Coroutine action;

        void Start()
        {
            if (animator != null)
            {
                action = this.Loop(timeRange.x, timeRange.y, () =>
                {
                    Ani(ani_action[Random.Range(0, actionNum)]);
                    return false;
                });
            }
        }

        void Ani(string ani_name)
        {
            if (animator != null)
            {
                // Picking the last action twice in a row plays nothing the second time and only
                // clears the flag. With actions {A, X}, picks X, X, X play X, skip, then play X.
                if (isIdle2 && ani_name == ani_action[actionNum - 1])
                {
                    isIdle2 = false;
                    return;
                }

                // The last action also triggers npcAnimation.startAction when one is set.
                if (ani_name == ani_action[actionNum - 1])
                {
                    isIdle2 = true;
                    if (npcAnimation != null)
                    {
                        npcAnimation.startAction();
                    }
                }
                animator.PlayInFixedTime(ani_name);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
           
        }

        /// <summary>
        /// Overwrites every slot, so every random pick plays _action. Because the last slot then
        /// holds it too, each pick follows the play-then-skip rule in Ani.
        /// </summary>
        public void ChangePlayType(string _action)
        {
            var count = ani_action.Length;
            for (int i = 0; i < count; i++)
            {
                ani_action[i] = _action;
            }
        }

        /// <summary>
        /// Decides visibility from the current mission's mid compared with the mission IDs in jd.
        /// Each jd key read must hold an integer, or int.Parse throws.
        /// </summary>
        void SetNpcStatus()
        {
            userMission = DataPort.mission.GetCurrDoMission();

            // Without a current mission, or without an open condition, visibility is left as it
            // is.
            if (userMission == null) return;
            if (baseNpc == null ||
                string.IsNullOrEmpty(baseNpc.openNeed) ||
                baseNpc.openNeed.Equals("none")) return;
            var isShow = true;
            switch (baseNpc.openType)
            {
                // Shown only once the current mission is past jd["mission"].
                case 1:
                    isShow = int.Parse(jd["mission"].ToString()) < userMission.mid;
                    break;
                // Hidden while missionH < mid <= missionS and shown otherwise. With missionH 10
                // and missionS 20: mid 15 hides, while mid 5 and mid 25 show.
                case 2:
                    isShow = !(int.Parse(jd["missionH"].ToString()) < userMission.mid &&
                             !(int.Parse(jd["missionS"].ToString()) < userMission.mid));
                    break;
                // At mid equal to missionH the NPC is hidden when status is 1; at mid equal to
                // missionS it is hidden when status is 0. For any other mid the rule from case 2
                // applies.
                case 3:
                    if (int.Parse(jd["missionH"].ToString()) == userMission.mid)
                    {
                        if (userMission.status == 1) isShow = false;
                    }
                    else
                    if (int.Parse(jd["missionS"].ToString()) == userMission.mid)
                    {
                        if(userMission.status == 0) isShow = false;
                    }else
                    isShow = !(int.Parse(jd["missionH"].ToString()) < userMission.mid &&
                             !(int.Parse(jd["missionS"].ToString()) < userMission.mid));
                    break;
                 default:
                    isShow = true;
                    break;

            }
            // SetActive is called only when the result changes.
            if(isShowHide != isShow)
            {
                this.gameObject.SetActive(isShow);
                isShowHide = isShow ;
            }

        }

        private void OnValueChanged(User_mission obj)
        {
            if(obj == null) return;
            // Only changes to main missions (isMain 1) trigger a new visibility check.
            if(obj.BaseMission!= null && obj.BaseMission.isMain == 1)
            {
                 SetNpcStatus();
            }
        }

        void OnDestroy()
        {
            DataPort.mission.onValueChanged -= OnValueChanged;
        }
    }
}
