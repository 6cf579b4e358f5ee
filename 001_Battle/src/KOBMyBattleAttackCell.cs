/*
 * Shows one of the player's teams as a list row and starts a fight against the opposing team
 * chosen by teamIndex. SetContent stores the team, row index and teamIndex, resets the row, then
 * sets the fight value, the status and the pet icons. The fight button only appears for the
 * player's own team whose win is -1. OnClickFight sends the group id and the 1-based teamIndex to
 * FightServers.StartFight. Its reply callback builds a FightStartKingPvP from the enemy pets in
 * the reply, this team's pets, the ride equipped for this slot and the names from the current
 * match record, then loads the battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class KOBMyBattleAttackCell : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txtTitle;
    [SerializeField]
    private LanguageLabel txtFight;
    [SerializeField]
    private LanguageLabel txtInfo;
    [SerializeField]
    private Button btnFight;
    [SerializeField]
    private CellItemList cellItemList;

    private FSTeamVo fsTeamVo;
    private int index;
    private int teamIndex;
    /// <summary>
    /// Cleared on each SetContent and filled in the StartFight reply, so later fights for the same
    /// team reuse one list.
    /// </summary>
    private List<User_pet> listUserPet;

    public void SetContent(FSTeamVo _fsTeamVo, int _index, int _teamIndex)
    {
        fsTeamVo = _fsTeamVo;
        index = _index;
        teamIndex = _teamIndex;
        listUserPet = null;

        txtTitle.text = Language.Get(54029, new string[] { (_index + 1).ToString() });
        txtInfo.text = string.Empty;
        btnFight.gameObject.SetActive(false);

        // NO TEAM
        if (fsTeamVo == null)
        {
            txtInfo.text = Language.Get(54021);
            txtFight.text = string.Empty;
            return;
        }

        txtFight.text = Language.Get(54038, new string[] { fsTeamVo.fight.ToString() });

        // MY TEAM
        if (fsTeamVo.uid.Equals(DataPort.user.data.uid.ToString()))
        {
            // Only the player's own team gets a button or status text here; for other teams both
            // stay as reset above.
            if (fsTeamVo.win == -1)
            {
                btnFight.gameObject.SetActive(true);
            }
            else
            {
                txtInfo.text = Language.Get(54043);
            }
        }

        // Pets are shown for own and other teams alike; zero ids are skipped, so [5, 0] gives
        // "p_5:0".
        string petStr = GetPetStr(fsTeamVo.pets);
        cellItemList.setData(petStr, ',');
        cellItemList.CreatedStopSroll();
    }

    private string GetPetStr(List<int> pets)
    {
        int len = pets.Count;
        string petStr = string.Empty;

        for (int i = 0; i < len; i++)
        {
            if (pets[i] != 0)
            {
                petStr = petStr == string.Empty ? "p_" + pets[i] + ":0" : petStr + ",p_" + pets[i] + ":0";
            }
        }

        return petStr;
    }

    public void OnClickFight()
    {
        JsonData jd = new JsonData();
        jd["id"] = DataPort.kingOfBattle.KOB16ToChampionData.myGroupId;
        // The server tid is 1-based: teamIndex 0 is sent as 1.
        jd["tid"] = teamIndex + 1;

        SocketController.api("FightServers.StartFight", jd, (JsonData jsonData) =>
        {
            //==========ENEMY_PET==========           
            FightPlayerVO fightPlayerVO = new FightPlayerVO();
            // The reply is checked for a player key before it is read, so SetData runs only when
            // the key is present.
            var jobj = jsonData as IDictionary;

            if (jobj.Contains("player"))
            {
                JsonData jdPlayer = jsonData["player"];
                fightPlayerVO.SetData(jdPlayer, FightStartTypeEnum.King);
            }

            //==========MY_PET==========
            if (listUserPet == null)
            {
                listUserPet = new List<User_pet>();

                // Each pets entry, zeros included, is looked up, so the list keeps the team's slot
                // order.
                int len = fsTeamVo.pets.Count;
                for (int i = 0; i < len; i++)
                {
                    listUserPet.Add(DataPort.pet.GetUserPetPID(fsTeamVo.pets[i]));
                }
            }

            //==========RIDE==========
            User_ride userRide = DataPort.ride.GetEquipedUserRide(FormationType.KINGOFBATTLE, index + 1);

            // The ride comes from the KINGOFBATTLE formation at this row's 1-based slot; with no
            // equipped ride, rid 0 is passed.
            FightStartKingPvP fightStart = new FightStartKingPvP(listUserPet, userRide == null ? 0 : userRide.rid);

            fightStart.enemy = fightPlayerVO.listUserPets;
            fightStart.IsPvp = true;
            // tidE is the enemy slot taken from teamIndex and tidM is this row's slot taken from
            // index, both 1-based.
            fightStart.tidE = teamIndex + 1;
            fightStart.tidM = index + 1;
            fightStart.mName = DataPort.user.data.name;
            // The enemy name is taken from whichever match record user does not carry the player's
            // uid.
            if (DataPort.kingOfBattle.KOB16record.user1.uid.Equals(DataPort.user.data.uid.ToString()))
                fightStart.eName = DataPort.kingOfBattle.KOB16record.user2.userName;
            else
                fightStart.eName = DataPort.kingOfBattle.KOB16record.user1.userName;
            fightStart.zid = DataPort.kingOfBattle.KOB16ToChampionData.myGroupId;
            GameInfo.LoadBattleScene(fightStart);
        });
    }
}
