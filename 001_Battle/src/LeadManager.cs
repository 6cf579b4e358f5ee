/*
 * Lets roles on one side move in formation around a leader role. CheckLead makes the first flagged
 * role on each side the leader and points every other role's LeadManager at it. Each follower in
 * Team mode asks the leader's GetPosInLeader for a slot, turns that slot into an x offset based on
 * the leader's delayed facing, and moves there. It leaves Team mode once it finds a target near
 * the leader.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeadManager : MonoBehaviour
{
	const float LEAD_DIS = 2f;
	const float LEAD_POS = 3f;
	const float LEAD_POS2 = 1.5f;
	const float LEAD_MAX = 8f;
	const float LEAD_MAX_RATIO = 0.6f;
	const float LEAD_ATK = 4f;

	const float TIME_FACE = 1f;

	private List<LeadManager> _listBack = new List<LeadManager>();
	private List<LeadManager> _listFront = new List<LeadManager>();
	private SideStageObject listFriendSide;

	private bool isLeader;
	private RoleBase leaderRole;
	private string leaderFaceLast;
	private string leaderFaceJudge;

	private RoleBase _curRole;
	private RoleBase curRole {
		get {
			if (_curRole == null) {
				_curRole = GetComponent<RoleBase> ();
			}
			return _curRole;
		}
	}
	private LeadManager _leader;
	/// <summary>
	/// The component is cached once and cleared when SetLead assigns a leaderRole, so the current
	/// leader's LeadManager is looked up again.
	/// </summary>
	private LeadManager leader {
		get {
			if ((leaderRole != null) && (_leader == null)) {
				_leader = leaderRole.GetComponent<LeadManager> ();
			}
			return _leader;
		}
	}

	private LeadType curLeadType;

	public bool isCanLead {
		get {
			return isLeader;
		}
	}

	public bool isCanFollow {
		get {
			return !isLeader && (leaderRole != null) && !curRole.IsDie && !curRole.IsInDie && leader.isCanLead;
		}
	}

	/// <summary>
	/// Close-range followers (career 1) get slots 1, 2, 3 and so on; all others get -1, -2, -3.
	/// Stale members are pruned before indexing, so the second valid close follower gets 2. A
	/// follower that cannot follow gets 0.
	/// </summary>
	private int GetPosInLeader (LeadManager follow) {
		if (!follow.isCanFollow) {
			return 0;
		}
		List<LeadManager> llm;
		LeadManager lm;
		int mi;
		if (follow.curRole.career == 1) {
			//close
			llm = _listFront;
			mi = 1;
		} else {
			//far
			llm = _listBack;
			mi = -1;
		}
		if (!llm.Contains (follow)) {
			llm.Add (follow);
		}
		for (int i = 0, len = llm.Count; i < len; i++) {
			lm = llm [i];
			// Removing at i shifts later items down, so i and len step back to recheck the same
			// index.
			if (!lm.isCanFollow) {
				llm.Remove (lm);
				i--;
				len--;
			}
		}
		return (llm.IndexOf (follow) + 1) * mi;
	}

	/// <summary>
	/// Team takes effect only if FindSelectForFollow leaves the finder in Follow mode; otherwise
	/// curLeadType keeps its previous value.
	/// </summary>
	private void StartType (LeadType type) {
		switch (type) {
		case LeadType.Team:
			curRole.findAtkArm.FindSelectForFollow ();
			if (curRole.findAtkArm.curFindType == FindAtkArmType.Follow) {
				curLeadType = type;
			}
			break;
		default:
			curLeadType = type;
			break;
		}
	}

	public bool BefortAction () {
		if (!isCanFollow) {
			return true;
		}
		switch (curLeadType) {
		case LeadType.Team:
			// Only horizontal distance counts. Beyond LEAD_MAX (8), Team mode restarts and false
			// is returned with probability 0.6; every other path returns true.
			float dis = Mathf.Abs (curRole.m_transform.position.x - leaderRole.m_transform.position.x);
			if (dis > LEAD_MAX) {
				//check random
				if (Random.Range (0f, 1f) < LEAD_MAX_RATIO) {
					//move to ahead
					StartType (LeadType.Team);
					return false;
				}
			}
			break;
		}
		return true;
	}

	public void SetLead (bool _isLeader, RoleBase _leader) {
		isLeader = _isLeader;
		leaderRole = _leader;
		this._leader = null;
		// A follower that has a leader copies the leader's facing into both face fields at once,
		// skipping the delay.
		if (!isLeader && leaderRole) {
			ResetJudge (true);
		}
	}

	void ResetJudge (bool faceJudgeNow = false) {
		leaderFaceLast = leaderRole.Face;
		//start judge
		if (faceJudgeNow) {
			leaderFaceJudge = leaderFaceLast;
		} else {
			CancelInvoke ("UpdateFaceJudge");
			// The judged facing lags the real one by 1 to 1.5 seconds, and each new turn restarts
			// the timer, so a leader turning back and forth does not flip its followers at once.
			Invoke ("UpdateFaceJudge", TIME_FACE + Random.Range (0f, 0.5f));
		}
	}

	void UpdateFaceJudge () {
		leaderFaceJudge = leaderFaceLast;
	}

	void Update () {
		if (isLeader) {
			return;
		}
		//check leader
		if (!leaderRole || (leader == null)) {
			switch (curLeadType) {
			case LeadType.Team:
				StartType (LeadType.None);
				break;
			}
			return;
		}

		// Clearing leaderRole makes isCanFollow false, so this frame returns below and the next
		// frame takes the no-leader branch and drops Team mode.
		if (leaderRole.IsDie || leaderRole.IsInDie) {
			leaderRole = null;
		}

		if (!isCanFollow) {
			return;
		}

		//check face change
		if (leaderRole.Face != leaderFaceLast) {
			ResetJudge ();
		}

		switch (curLeadType) {
		case LeadType.Team:
			//team
			float leadX = leaderRole.m_transform.position.x;
			float selfX = curRole.m_transform.position.x;
			float posX = 0f;
			int posIndex = leader.GetPosInLeader (this);
			// The offset is 3 plus 1.5 for each slot past the first, carrying the slot's sign:
			// slot 2 gives 4.5 and slot -1 gives -3. When facing right the offset is added to the
			// leader's x; otherwise it is subtracted.
			posX = (LEAD_POS + ((Mathf.Abs (posIndex) - 1) * LEAD_POS2)) * posIndex / Mathf.Abs (posIndex);
			posX = leaderFaceJudge == "right" ? leadX + posX : leadX - posX;
			//if out of targetDis
			if (Mathf.Abs (posX - selfX) > LEAD_DIS) {
				curRole.MoveTo (posX);
			} else {
				//find atk
				curRole.findAtkArm.FindSelectForFollowAtk (leaderRole);
				if (curRole.findAtkArm.curArm != null) {
					StartType (LeadType.None);
				}
			}
			break;
		}

		//check self arm
		if (curRole.pAarm == null) {
			StartType (LeadType.Team);
		}
	}

	public string Log (bool print = false) {
		string str = string.Empty;

		str += "curLeadType:" + curLeadType;

		if (print) {
			Debug.Log (str);
		}

		return str;
	}

	void OnDestroy () {
		listFriendSide = null;
		leaderRole = null;
		_curRole = null;
		_leader = null;
		_listBack = null;
		_listFront = null;
	}

	public static void CheckLead () {
		System.Action<List<RoleBase>> call = (List<RoleBase> l) => {
			//get leader
			RoleBase leader = null;
			for (int i = 0, len = l.Count; i < len; i++) {
				RoleBase rb = l [i];
				// Only the first flagged role becomes leader; any further flagged role is skipped
				// by both loops. With none flagged, every follower gets a null leader and SetLead
				// skips ResetJudge.
				if (rb.Data.leader) {
					leader = rb;
					if (leader.leader != null) {
						leader.leader.SetLead (true, null);
					}
					break;
				}
			}

			//set leader
			for (int i = 0, len = l.Count; i < len; i++) {
				RoleBase rb = l [i];
				if (!rb.Data.leader && (rb.leader != null)) {
					rb.leader.SetLead (false, leader);
				}
			}
		};
		call (GameInfo.SelfSideStageObjects.RoleList);
		call (GameInfo.OpponentStageObjects.RoleList);
	}
}
