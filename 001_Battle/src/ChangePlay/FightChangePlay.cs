/*
 * Lets the player swap the controlled role among a roster of self-side roles during a fight, with
 * a cooldown between swaps. A public Change overload picks a target, and the RoleBase overload
 * checks CanChange. It then runs Exit on the outgoing role and Enter on the incoming one; both
 * play animator states and subscribe OnRoleSetState. When each role leaves its Enter or Exit
 * state, the callback marks its slot in roleChangeEnd. Once both slots are set, or Update finds
 * both roles gone, OnChangeEnd unlocks the camera. AddRole must fill listRole before
 * EndLoadProgress hides every role but the current one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;
using Battle;
using M;

using PRO = Property;
using UI = UnityEngine.UI;


namespace ChangePlay
{
    /// <summary>
    /// 切换
    /// </summary>
    public partial class FightChangePlay : BaseISingleton<FightChangePlay>
    {
        /// <summary>
        /// animator state - appear
        /// </summary>
        public const string STATE_ENTER = "Enter";
        /// <summary>
        /// animator state - disapper
        /// </summary>
        public const string STATE_EXIT = "Exit";
        /// <summary>
        /// 切换cd
        /// </summary>
        public const float TIME_CD = 3;

        #region 可切换角色
        public List<RoleBase> listRole; //可切换的角色
        /// <summary>
        /// Index in listRole of the role under control. It starts at 0, so the first added role is
        /// the one left in control when EndLoadProgress runs.
        /// </summary>
        int curId;

        int lastId;
        /// <summary>
        /// Writing stores an absolute recovery time, and reading gives the seconds left, never
        /// below 0. Example: setting 3 at fixedTime 10 gives timeRecovery 13, so a read at 11.5
        /// returns 1.5 and a read at 14 returns 0.
        /// </summary>
        public float cd
        {
            get { return Mathf.Max(timeRecovery - Time.fixedTime, 0); }
            set { timeRecovery = value + Time.fixedTime; }
        }
        float timeRecovery;
        #endregion

        #region 当前状态

        /// <summary>
        /// Set by Enter and Exit, and cleared when their animator states end or the role dies.
        /// CanOnUpdate keeps these two roles' own updates off in the meantime.
        /// </summary>
        RoleBase roleEntering;
        RoleBase roleExiting;
        RoleBase roleCur;

        #region 流程
        /// <summary>
        /// Entry distance per role eid, filled lazily by GetDisEnter.
        /// </summary>
        Dictionary<int, float> disEnter = new Dictionary<int, float>();
        /// <summary>
        /// Slot 0 marks the entering role finished and slot 1 the exiting role. Both are reset to
        /// false when a swap starts.
        /// </summary>
        bool[] roleChangeEnd = new bool[2];
        /// <summary>
        /// True while no swap is running; isChanging reads its negation.
        /// </summary>
        bool changeEnd = true;
        #endregion

        private enum stateCanChange
        {
            No,
            Now,
            WaitChange
        }

        /// <summary>
        /// Returns No while the cooldown runs (unless ignoreTime) or while a swap is in progress.
        /// Otherwise it returns Now when the current role is ready to switch or is already dead,
        /// and the target is alive.
        /// </summary>
        private stateCanChange CanChange(RoleBase r, bool ignoreTime)
        {
            if (cd > 0 && !ignoreTime)
                return stateCanChange.No;

            if (isChanging)
                return stateCanChange.No;

            if (CanChangeNow(roleCur) || !CanWillBeChanged(roleCur))
            {
                if (CanWillBeChanged(r))
                {
                    return stateCanChange.Now;
                }
                return stateCanChange.No;
            }
            return stateCanChange.No;
        }

        private void Change(RoleBase r, bool ignoreTime)
        {
            if (!canChangePlay)
                return;

            var state = CanChange(r, ignoreTime);
            if (state == stateCanChange.No)
                return;

            // The target's index comes from its eid via Pid2id, and picking the current role again
            // does nothing.
            int from = curId;
            int to = Pid2id(r.Data.eid);
            if (from == to)
                return;

            switch (state)
            {
                case stateCanChange.Now:

                    curId = to;
                    lastId = from;
                    // Swaps made with ignoreTime, such as after a death or on return from Aoyi,
                    // leave the cooldown untouched.
                    if (!ignoreTime)
                    {
                        cd = TIME_CD;
                    }

                    // Exit returns early if the outgoing role is not ready, for example when it is
                    // dead. Update then finishes the swap once the incoming role's Enter ends.
                    Exit(listRole[from]);
                    Enter(listRole[curId]);

                    // The flags are reset after Exit and Enter subscribe. Their callbacks were
                    // added after SetStutus, so only later state changes reach them and they land
                    // on the fresh flags.
                    ResetChangeEnd();
                    // roleCur still holds the outgoing role here, so the camera call receives its
                    // transform.
                    ResetCamera();

                    // Enter always sets roleEntering, so roleCur becomes the incoming role.
                    roleCur = roleEntering;

                    break;
                case stateCanChange.WaitChange:
                    // Polls every frame until no swap is running, then moves to the next role
                    // ignoring the cooldown. The subscription is disposed on success or together
                    // with this object.
                    CompositeDisposable dispose = new CompositeDisposable();
                    Observable.EveryUpdate()
                    .Subscribe(x => 
                    {
                        if (isChanging == false)
                        {
                            dispose.Clear();
                            Change(true, true);
                        }
                    })
                    .AddTo(dispose)
                    .AddTo(gameObject);
                    break;
            }

        }

        /// <summary>
        /// Walks listRole circularly from curId, skipping roles CanChangeNow rejects, and stops at
        /// the first ready one or when it comes back to curId. Example: with 3 roles, curId 2 and
        /// next true, it tries 0 then 1; if neither is ready, no swap happens.
        /// </summary>
        public void Change(bool next = true, bool ignoreTime = false)
        {
            if (!canChangePlay)
                return;

            int from = curId;
            int to = curId;
            if (next)
            {
                do
                {
                    to++;
                    if (to >= listRole.Count)
                        to = 0;
                }
                while (from != to && !CanChangeNow(listRole[to]));
            }
            else
            {
                do
                {
                    to--;
                    if (to < 0)
                        to = listRole.Count - 1;
                }
                while (from != to && !CanChangeNow(listRole[to]));
            }

            if (from == to)
                return;

            Change(listRole[to], ignoreTime);
        }

        /// <summary>
        /// Uses the first roster role whose eid matches pid; with no match nothing happens.
        /// </summary>
        public void Change(int pid, bool ignoreTime)
        {
            if (!canChangePlay)
                return;

            for (int i = 0, max = listRole.Count; i < max; i++)
            {
                if (listRole[i].Data.eid == pid)
                {
                    Change(listRole[i], ignoreTime);
                    break;
                }
            }
        }

        /// <summary>
        /// r的控制权只有FightChangePlay
        /// </summary>
        public bool CanOnUpdate(RoleBase r)
        {
            // With the mode inactive, every role updates itself.
            if (!canChangePlay)
                return true;

            return r != roleEntering && r != roleExiting;
        }

        public bool isChanging
        {
            get
            {
                return !changeEnd;
            }
        }
        #endregion

        #region animation
        void Appear(RoleBase r)
        {
            GameInfo.SelfSideStageObjects.AddRole(r);
            r.ResetForceIdle();
        }

        void Disappear(RoleBase r)
        {
            GameInfo.SelfSideStageObjects.Remove(r);
            r.Invalid(true);
        }

        private bool CanChangeNow(RoleBase r)
        {
            // Only an Idle role counts. It must also be alive, have canSetStateInBool set, and
            // have realIsFreeze and realRidicule both false.
            var state = r.curretStuts;
            switch (state)
            {
                case RoleStatus.Idle:
                    return !r.IsDie && r.canSetStateInBool && r.realIsFreeze == false && r.realRidicule == false ;
            }
            return false;
        }

        private bool CanWillBeChanged(RoleBase r)
        {
            return !r.IsDie;
        }

        private void Exit(RoleBase r)
        {
            // Only a ready role plays Exit. Otherwise roleExiting stays null and the outgoing role
            // is not removed here.
            if (!CanChangeNow(r))
                return;

            roleExiting = r;
            roleExiting.steelBody_changeRole = true;
            roleExiting.SetStutus(STATE_EXIT);
            roleExiting.OnSetStatus += OnRoleSetState;
        }

        private void Enter(RoleBase r)
        {
            // Entering the main role for a pending Aoyi moves that flow on to Changing, which
            // UpdateAoyi then waits on.
            if (stateAoyi == StateAoyi.WaitToChange)
                stateAoyi = StateAoyi.Changing;

            roleEntering = r;

            // Must run before Appear and the Enter state, while roleCur still points at the
            // outgoing role.
            SetPosRoleEnter();

            Appear(roleEntering);

            roleEntering.steelBody_changeRole = true;
            roleEntering.SetStutus(STATE_ENTER);
            roleEntering.OnSetStatus += OnRoleSetState;

            // Resumes the incoming role's skills except Mount; the outgoing role's skills are
            // paused when its Exit ends.
            SkillHandle(false, roleEntering);

            GameInfo.SetRoleControl(roleEntering);

            if (!roleEntering.isAfterStartSelet)
            {
                roleEntering.StartSelet(true);
            }
        }

        private void SetPosRoleEnter()
        {
            float dis = GetDisEnter(roleEntering);

            Vector3 pos = roleEntering.m_transform.position;
            // Places the incoming role dis units behind the current one along its facing. Example:
            // current at x 5 facing "right" with dis 2 puts it at x 3; any other facing puts it at
            // x 7.
            pos.x = roleCur.m_transform.position.x - dis * (roleCur.Face == "right" ? 1 : -1);
            roleEntering.m_transform.position = pos;

            roleEntering.SetFace(roleCur.Face);
        }

        private float GetDisEnter(RoleBase r)
        {
            int _pid = r.Data.eid;
            if (disEnter.ContainsKey(_pid))
            {
                return disEnter[_pid];
            }

            // The distance is |averageSpeed.x × length| of the clip named Enter, e.g. 4 × 0.5 = 2.
            // Only found values are cached, so a role without that clip gets 0 and is searched
            // again next time.
            Animator anim = r.animator;
            for (int i = 0, max = anim.runtimeAnimatorController.animationClips.Length; i < max; i++)
            {
                if (anim.runtimeAnimatorController.animationClips[i].name == STATE_ENTER)
                {
                    float dis = anim.runtimeAnimatorController.animationClips[i].averageSpeed.x * anim.runtimeAnimatorController.animationClips[i].length;
                    dis = Mathf.Abs(dis);
                    disEnter.Add(_pid, dis);
                    return dis;
                }
            }

            return 0;
        }

        /// <summary>
        /// Runs when a subscribed role leaves lastState. The end of Enter or Exit unsubscribes and
        /// drops steelBody_changeRole, while the Aoyi case comes from the subscription made in
        /// UpdateAoyi.
        /// </summary>
        void OnRoleSetState(RoleBase r, string lastState, string nextState)
        {
            if (!canChangePlay)
                return;

            if (lastState == STATE_ENTER || lastState == STATE_EXIT)
            {
                r.steelBody_changeRole = false;
                r.OnSetStatus -= OnRoleSetState;
            }

            switch (lastState)
            {
                case STATE_ENTER:
                    roleChangeEnd[0] = true;
                    roleEntering.WhiteBodyTrue(0);
                    roleEntering = null;
                    break;
                case STATE_EXIT:

                    SkillHandle(true, r);

                    roleChangeEnd[1] = true;
                    // Evaluates the animator once more before the role is invalidated and removed
                    // from the stage.
                    roleExiting.animator.Update(0);
                    roleExiting = null;

                    Disappear(r);
                    break;
                case RoleStatus.Aoyi:
                    r.OnSetStatus -= OnRoleSetState;

                    // Read before stateAoyi is set to None, because that setter discards aoyiVo.
                    var last = aoyiVo.lastRole;

                    stateAoyi = StateAoyi.None;
                    Change(last, true);
                    break;
            }

            // Both slots must be true. The check in Update covers swaps where one role never
            // reports.
            if (roleChangeEnd.Contains(false) == false)
            {
                OnChangeEnd();
            }
        }

        private void SkillHandle(bool pause, RoleBase r)
        {
            // Walks the skill dictionary and pauses or resumes every skill except the one keyed
            // Mount.
            using (var iter = r.Data.skills.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    if (iter.Current.Key == "Mount")
                        continue;

                    if (pause)
                    {
                        iter.Current.Value.Pause();
                    }
                    else
                    {
                        iter.Current.Value.Resume();
                    }
                }
            }
            
        }

        private void Update()
        {
            if (!canChangePlay)
                return;

            // A role that dies mid-swap never reports leaving its state, so it is dropped here;
            // once both are gone, the swap finishes.
            if (roleExiting != null && roleExiting.IsDie)
                roleExiting = null;
            
            if (roleEntering != null && roleEntering.IsDie)
                roleEntering = null;

            if (!changeEnd)
            {
                if (roleExiting == null && roleEntering == null)
                    OnChangeEnd();
            }

            if (roleEntering != null)
            {
                Animator anim = roleEntering.animator;
                AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
                // Passes 1 minus the layer-0 normalizedTime to WhiteBodyTrue, so 0.25 gives 0.75
                // and the clip's end gives 0. OnRoleSetState then sets it to 0 outright.
                float val = 1 - info.normalizedTime;
                
                roleEntering.WhiteBodyTrue(val);
            }

            // Advances the Aoyi flow every frame, after the swap bookkeeping above.
            UpdateAoyi();
        }

        private void ResetChangeEnd()
        {
            changeEnd = false;
            roleChangeEnd[0] = false;
            roleChangeEnd[1] = false;
        }

        /// <summary>
        /// Locks the camera for the duration of the swap; OnChangeEnd unlocks it.
        /// </summary>
        private void ResetCamera()
        {
            CameraManager.I.SubShowTarget(roleCur.m_transform);
            CameraManager.I.LockCameraPos();
        }

        private void OnChangeEnd()
        {
            // Guards against the callback and Update both finishing the same swap.
            if (changeEnd)
                return;

            changeEnd = true;
            
            CameraManager.I.UnLockCameraPos();
            // If the current role died, moves to the next ready role without cooldown; if none is
            // ready, nothing happens.
            if (CanWillBeChanged(roleCur) == false)
                Change(true, true);
        }

        #endregion

        #region other
        Dictionary<int, int> _dicId;

        /// <summary>
        /// Maps eid to roster index, caching each mapping on its first lookup.
        /// </summary>
        int Pid2id(int pid)
        {
            if (_dicId == null)
            {
                _dicId = new Dictionary<int, int>();
            }

            if (_dicId.ContainsKey(pid) == false)
            {
                for (int i = 0, max = listRole.Count; i < max; i++)
                {
                    if (listRole[i].Data.eid == pid)
                    {
                        _dicId.Add(pid, i);
                        break;
                    }
                }
            }
            
            return _dicId[pid];
        }

        /// <summary>
        /// Checks only the mode flag, so the setup calls work before the fight starts.
        /// canChangePlay also needs the fight started and not ended.
        /// </summary>
        private bool isChangePlay { get { return GameInfo.fightSType.isChangePlay; } }

        private bool canChangePlay
        {
            get { return GameInfo.fightSType.isChangePlay && !GameInfo.isFightEnd && GameInfo.isStartFight; }
        }

        public void AddRole(RoleBase r)
        {
            if (!isChangePlay)
                return;

            if (listRole == null)
            {
                listRole = new List<RoleBase>();
            }
            listRole.Add(r);
            // Sets cdRestFirst to 0 on every skill of the added role.
            foreach (var item in r.Data.skills)
            {
                item.Value.cdRestFirst = 0;
            }

            // If several roles carry mainRole, the last one added wins.
            if (r.Data.mainRole)
            {
                mainRole = r;
            }
        }

        public void EndLoadProgress()
        {
            if (!isChangePlay)
                return;

            // Hides every roster role except the one at curId and gives control to that one. Roles
            // added afterwards are not hidden by this call.
            for (int i = 0, max = listRole.Count; i < max; i++)
            {
                if (i != curId)
                {
                    Disappear(listRole[i]);
                }
                else
                {
                    roleCur = listRole[i];
                    GameInfo.SetRoleControl(listRole[i]);
                }
            }

            ChangeBottomUI.I.SetData(listRole);
        }
        #endregion

        #region rage
        XorFloat _rage;

        RoleBase mainRole;

        public float rage
        {
            get
            {
                // Reads 0 while there is no main role or it is dead; the stored value is kept for
                // when it counts again.
                if (mainRole != null && CanWillBeChanged(mainRole))
                {
                    return _rage;
                }
                return 0;
            }
            set { _rage = value; }
        }

        public bool isEndFightOnMainRoleDie
        {
            get
            {
                if (!canChangePlay)
                    return true;

                // True only when every roster role is dead, whichever one is the main role; an
                // empty roster also gives true.
                bool allDie = true;
                for (int i = 0, max = listRole.Count; i < max; i++)
                {
                    if (!listRole[i].IsDie)
                    {
                        allDie = false;
                        break;
                    }
                }
                return allDie;
            }
        }
        #endregion
    }
}
