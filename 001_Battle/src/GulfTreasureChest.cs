/*
 * A chest placed on the treasure map. Assigning UserChestCommon turns on navMeshAgent, stores the
 * record and redraws the chest. The redraw shows the child in chests that matches cid, hides the
 * whole object when status is 2, and shows the fighting marker when status is 1.
 */
using UnityEngine;
using UnityEngine.AI;

public class GulfTreasureChest : MonoBehaviour
{
    public Transform openPos;
    public Transform openPosLeft;
    public NavMeshAgent navMeshAgent;
    public GameObject[] chests;
    public GameObject fighting;
    private User_chest_common _userChestCommon;

    public User_chest_common UserChestCommon
    {
        get
        {
            return this._userChestCommon;
        }
        set
        {
            this.navMeshAgent.enabled = true;
            this._userChestCommon = value;
            this.UpdateUI();
        }
    }

    private void UpdateUI()
    {
        // The loop covers cid 1 to 4, mapping to chests[0] to chests[3]. A cid of 3 shows only
        // chests[2], and a cid outside 1 to 4 shows none. chests needs at least 4 entries.
        int num = 5;
        for (int i = 1; i < num; i++)
        {
            this.chests[i - 1].SetActive(i == this.UserChestCommon.cid);
        }
        base.gameObject.SetActive(this.UserChestCommon.status != 2);
        this.fighting.SetActive(this.UserChestCommon.status == 1);
    }
}
