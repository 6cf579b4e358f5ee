using System.Collections.Generic;

/// <summary>
/// Turns a mission's opening and closing talk scripts into parallel per-line lists: text, speaker
/// name, pid, face suffix and expression, each keyed by true for NPC lines and false for player or
/// companion lines.
/// </summary>
public class NpcMissionVO
{
    public string nameNpc = string.Empty;
    public string info = string.Empty;
    public string award = string.Empty;


    public string[] talks;
    public Base_npc baseNpc;

    public List<string> ListNameMy;
    public List<string> ListNameMyEnd;

    public List<int> ListPidMy;
    public List<int> ListPidMyEnd;

    public List<Dictionary<bool,string>> ListTalkDict;
    public List<Dictionary<bool, string>> ListFaceDict;
    public List<Dictionary<bool, string>> ListFaceDictEnd;
    public List<Dictionary<bool,string>> ListExpression;
    public List<Dictionary<bool,string>> ListExpressionEnd;

    public string[] talksEnd;
    public Base_npc baseNpcEnd;
    public List<Dictionary<bool,string>> ListTalkDictEnd;

    private Base_pet petA;
    private Base_pet petS;
    private Base_pet petM;

    private NpcMissionVOData npcMissionVOData;

    public NpcMissionVO()
    {

        npcMissionVOData = new NpcMissionVOData();
    }

    private User_mission _userMission;
    public User_mission userMission {
        get {
            return _userMission;
        }
        // Copies the mission fields and then rebuilds every list at once. The A and M variants get
        // the same script as the base talk.
        set {
            _userMission = value;

            this.npcMissionVOData.npc = _userMission.BaseMission.npc;
            this.npcMissionVOData.npcEnd = _userMission.BaseMission.npcEnd;
            this.npcMissionVOData.info = _userMission.BaseMission.info;
            this.npcMissionVOData.award = _userMission.BaseMission.award;
            this.npcMissionVOData.talk = _userMission.BaseMission.talk;
            this.npcMissionVOData.talkA = _userMission.BaseMission.talk;
            this.npcMissionVOData.talkM = _userMission.BaseMission.talk;
            this.npcMissionVOData.talkEnd = _userMission.BaseMission.talkEnd;
            this.npcMissionVOData.talkEndA = _userMission.BaseMission.talkEnd;
            this.npcMissionVOData.talkEndM = _userMission.BaseMission.talkEnd;

            setMission();
        }
    }

    private void setMission()
    {
        // The lead pets for careers 1, 2 and 3 are looked up only once. A missing career 2 pet
        // falls back to career 1. petM has no fallback, so the name replacements below need it to
        // exist.
        if (petA == null)
        {
            petA = DataPort.pet.ListBase.Find(p => { return p.lead == 1 && p.career == 1; });
            petS = DataPort.pet.ListBase.Find(p => { return p.lead == 1 && p.career == 2; });
            petM = DataPort.pet.ListBase.Find(p => { return p.lead == 1 && p.career == 3; });
        }
        if (petS == null)
        {
            petS = petA;
        }
        baseNpc = DB.DBManager.I.DBH.SelectFirstDB<Base_npc>("base_npc", "nid=" + npcMissionVOData.npc);
        baseNpcEnd = DB.DBManager.I.DBH.SelectFirstDB<Base_npc>("base_npc", "nid=" + npcMissionVOData.npcEnd);

        nameNpc = baseNpc.name;
        info = npcMissionVOData.info;
        award = npcMissionVOData.award;

        ListTalkDict = new List<Dictionary<bool,string>>();
        ListFaceDict = new List<Dictionary<bool, string>>();
        ListExpression = new List<Dictionary<bool, string>>();
        ListExpressionEnd = new List<Dictionary<bool, string>>();
        ListNameMy = new List<string>();
        ListPidMy = new List<int>();

        // The script used depends on the player's career: 2 picks talkA, 3 picks talkM, and
        // anything else keeps talk.
        string[] talk = npcMissionVOData.talk.ToArray('|', true, false);

        if (DataPort.user.Role.BasePet.career == 2)
        {
            talk = npcMissionVOData.talkA.ToArray('|', true, false);
        }
        else if (DataPort.user.Role.BasePet.career == 3)
        {
            talk = npcMissionVOData.talkM.ToArray('|', true, false);
        }

        for (int i = 0; i < talk.Length; i++)
        {
            Dictionary<bool, string> dict = new Dictionary<bool, string>();
            Dictionary<bool, string> dict1 = new Dictionary<bool, string>();
            Dictionary<bool, string> dict2 = new Dictionary<bool, string>();
            // A '#' split of three parts or more means face, speaker tag, then expression. The
            // expression part's first three characters are cut off, and its second character is
            // kept as the expression code. E.g. in "x1y" the code is "1".
            string[] str = talk[i].ToArray('#', true, false);
            string str1 = string.Empty;
            string str2 = string.Empty;
            string str3 = string.Empty;
            if (str.Length > 2)
            {
                str2 = str[1] + str[2].Substring(3, str[2].Length - 3);
                str1 = "_" + str[0].Substring(1, 1);
                str3 = str[2].Substring(1, 1);
            }
            else if(str.Length > 1)
            {
                // "length" is appended so that Substring(0, 5) cannot run past the end of a short
                // first part.
                string strLen = str[0] + "length";
                if (strLen.Substring(0, 5).Equals("{npc}") || strLen.Substring(0, 4).Equals("{me}") || strLen.Substring(0, 5).Equals("{me1}") || strLen.Substring(0, 5).Equals("{me2}") || strLen.Substring(0, 5).Equals("{me3}"))
                {
                    str2 = str[0] + str[1].Substring(3, str[1].Length - 3);
                    str3 = str[1].Substring(1, 1);
                }
                else
                {
                    str2 = str[1];
                    str1 = "_" + str[0].Substring(1, 1);
                }
            } else
            {
                str2 = str[0];
            }
            // Every line must be at least five characters long after parsing, or Substring throws.
            // A line with no recognised tag adds empty dictionaries and no name or pid, so the
            // name and pid lists can be shorter than the talk lists.
            if (str2.Substring(0, 5).Equals("{npc}"))
            {
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(true, str2);
                dict1.Add(true, str1);
                dict2.Add(true, str3);
                ListNameMy.Add(string.Empty);
                ListPidMy.Add(DataPort.user.Role.pid);
            }
            else if (str2.Substring(0, 4).Equals("{me}"))
            {
                ListNameMy.Add(DataPort.user.data.name);
                ListPidMy.Add(DataPort.user.Role.pid);
                str2 = str2.Substring(4, str2.Length - 4);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);
                
            } else if (str2.Substring(0, 5).Equals("{me1}"))
            {
                ListNameMy.Add(petA.name);
                ListPidMy.Add(petA.id);
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);
            }
            else if (str2.Substring(0, 5).Equals("{me2}"))
            {
                ListNameMy.Add(petS.name);
                ListPidMy.Add(petS.id);
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);
            }
            else if (str2.Substring(0, 5).Equals("{me3}"))
            {
                ListNameMy.Add(petM.name);
                ListPidMy.Add(petM.id);
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);
            }
            ListTalkDict.Add(dict);
            ListFaceDict.Add(dict1);
            ListExpression.Add(dict2);
        }
        // The start dialogue keeps a copy of the raw lines, because talk is reused for the end
        // dialogue below.
        talks = talk.Clone() as string[];

        ListTalkDictEnd = new List<Dictionary<bool,string>>();
        ListFaceDictEnd = new List<Dictionary<bool, string>>();
        ListExpressionEnd = new List<Dictionary<bool, string>>();
        ListNameMyEnd = new List<string>();
        ListPidMyEnd = new List<int>();

        // The end dialogue is parsed with the same rules as the start dialogue.
        talk = npcMissionVOData.talkEnd.ToArray('|', true, false);
        if (DataPort.user.Role.BasePet.career == 2)
        {
            talk = npcMissionVOData.talkEndA.ToArray('|', true, false);
        }
        else if (DataPort.user.Role.BasePet.career == 3)
        {
            talk = npcMissionVOData.talkEndM.ToArray('|', true, false);
        }

        for (int i = 0; i < talk.Length; i++)
        {
            Dictionary<bool, string> dict = new Dictionary<bool, string>();
            Dictionary<bool, string> dict1 = new Dictionary<bool, string>();
            Dictionary<bool, string> dict2 = new Dictionary<bool, string>();
            string[] str = talk[i].ToArray('#', true, false);
            string str1 = string.Empty;
            string str2 = string.Empty;
            string str3 = string.Empty;
            if (str.Length > 2)
            {
                str2 = str[1] + str[2].Substring(3, str[2].Length - 3);
                str1 = "_" + str[0].Substring(1, 1);
                str3 = str[2].Substring(1, 1);
            }
            else if (str.Length > 1)
            {
                string strLen = str[0] + "length";
                if (strLen.Substring(0, 5).Equals("{npc}") || strLen.Substring(0, 4).Equals("{me}") || strLen.Substring(0, 5).Equals("{me1}") || strLen.Substring(0, 5).Equals("{me2}") || strLen.Substring(0, 5).Equals("{me3}"))
                {
                    str2 = str[0] + str[1].Substring(3, str[1].Length - 3);
                    str3 = str[1].Substring(1, 1);
                }
                else
                {
                    str2 = str[1];
                    str1 = "_" + str[0].Substring(1, 1);
                }
            }
            else
            {
                str2 = str[0];
            }
            if (str2.Substring(0, 5).Equals("{npc}"))
            {
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(true, str2);
                dict1.Add(true, str1);
                dict2.Add(true, str3);
                ListNameMyEnd.Add(string.Empty);
                ListPidMyEnd.Add(DataPort.user.Role.pid);
            }
            else if (str2.Substring(0, 4).Equals("{me}"))
            {
                ListNameMyEnd.Add(DataPort.user.data.name);
                ListPidMyEnd.Add(DataPort.user.Role.pid);
                str2 = str2.Substring(4, str2.Length - 4);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);

            }
            else if (str2.Substring(0, 5).Equals("{me1}"))
            {
                ListNameMyEnd.Add(petA.name);
                ListPidMyEnd.Add(petA.id);
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);
            }
            else if (str2.Substring(0, 5).Equals("{me2}"))
            {
                ListNameMyEnd.Add(petS.name);
                ListPidMyEnd.Add(petS.id);
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);
            }
            else if (str2.Substring(0, 5).Equals("{me3}"))
            {
                ListNameMyEnd.Add(petM.name);
                ListPidMyEnd.Add(petM.id);
                str2 = str2.Substring(5, str2.Length - 5);
                str2 = str2.Replace("{user}", DataPort.user.data.name);
                str2 = str2.Replace("{user1}", petA.name);
                str2 = str2.Replace("{user2}", petS.name);
                str2 = str2.Replace("{user3}", petM.name);
                dict.Add(false, str2);
                dict1.Add(false, str1);
                dict2.Add(false, str3);
            }
            ListTalkDictEnd.Add(dict);
            ListFaceDictEnd.Add(dict1);
            ListExpressionEnd.Add(dict2);
        }
        talksEnd = talk;
    }
}
