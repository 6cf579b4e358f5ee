/*
 * Turns a mission's opening and closing NPC dialogue scripts into per-line lists that a dialogue
 * view can index. Setting userMission copies the mission's NPC ids, info, award and talk strings
 * into an NpcMissionVOData and calls setMission, which rebuilds every list. Each script is split
 * on '|' into lines. Each line is split on '#' into an optional face marker, the speaker-tagged
 * text and an optional expression marker. The speaker tag decides whether the line belongs to the
 * NPC or to the player or one of three lead pets, and name placeholders are filled in from the
 * player and those pets.
 */
using System.Collections.Generic;

public class NpcMissionVO
{
    public string nameNpc = string.Empty;
    public string info = string.Empty;
    public string award = string.Empty;


    /// <summary>
    /// Raw '|'-split lines of the opening script, taken before tags and markers are stripped.
    /// </summary>
    public string[] talks;
    public Base_npc baseNpc;

    /// <summary>
    /// Display name per speaker-tagged line: empty for NPC lines, otherwise the player's or the
    /// pet's name. A line with no recognized tag adds nothing here, so this list can be shorter
    /// than ListTalkDict.
    /// </summary>
    public List<string> ListNameMy;
    public List<string> ListNameMyEnd;

    /// <summary>
    /// Id per speaker-tagged line. NPC lines and {me} lines both record the player's role pid, and
    /// pet lines record the pet id.
    /// </summary>
    public List<int> ListPidMy;
    public List<int> ListPidMyEnd;

    /// <summary>
    /// One single-entry dictionary per line, keyed true when the NPC speaks and false for the
    /// player or a pet. An untagged line adds an empty dictionary.
    /// </summary>
    public List<Dictionary<bool,string>> ListTalkDict;
    /// <summary>
    /// Face suffix such as "_2" per line, keyed like ListTalkDict; empty when the line has no face
    /// marker.
    /// </summary>
    public List<Dictionary<bool, string>> ListFaceDict;
    public List<Dictionary<bool, string>> ListFaceDictEnd;
    /// <summary>
    /// One-character expression code per line, keyed like ListTalkDict; empty when the line has no
    /// expression marker.
    /// </summary>
    public List<Dictionary<bool,string>> ListExpression;
    public List<Dictionary<bool,string>> ListExpressionEnd;

    /// <summary>
    /// Raw lines of the closing script; the closing NPC record and the End lists are built by the
    /// same rules as the opening ones.
    /// </summary>
    public string[] talksEnd;
    public Base_npc baseNpcEnd;
    public List<Dictionary<bool,string>> ListTalkDictEnd;

    /// <summary>
    /// Lead pets of careers 1, 2 and 3. They are looked up once and reused by later setMission
    /// calls, and they supply the {me1}..{me3} speakers and the {user1}..{user3} names.
    /// </summary>
    private Base_pet petA;
    private Base_pet petS;
    private Base_pet petM;

    private NpcMissionVOData npcMissionVOData;

    public NpcMissionVO()
    {

        npcMissionVOData = new NpcMissionVOData();
    }

    private User_mission _userMission;
    /// <summary>
    /// Assigning a mission rebuilds all dialogue lists at once, so the lists reflect the last
    /// mission set here.
    /// </summary>
    public User_mission userMission {
        get {
            return _userMission;
        }
        set {
            _userMission = value;

            this.npcMissionVOData.npc = _userMission.BaseMission.npc;
            this.npcMissionVOData.npcEnd = _userMission.BaseMission.npcEnd;
            this.npcMissionVOData.info = _userMission.BaseMission.info;
            this.npcMissionVOData.award = _userMission.BaseMission.award;
            // All three opening variants are filled from BaseMission.talk, and all three closing
            // variants from talkEnd.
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
        // Pets are looked up only while petA is still null.
        if (petA == null)
        {
            petA = DataPort.pet.ListBase.Find(p => { return p.lead == 1 && p.career == 1; });
            petS = DataPort.pet.ListBase.Find(p => { return p.lead == 1 && p.career == 2; });
            petM = DataPort.pet.ListBase.Find(p => { return p.lead == 1 && p.career == 3; });
        }
        // With no career 2 lead pet, petA takes its place.
        if (petS == null)
        {
            petS = petA;
        }
        // NPC records are fetched by nid for the opening and closing speakers; nameNpc comes from
        // the opening one.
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

        // Career 2 reads talkA, career 3 reads talkM, and any other career reads talk.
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
            Dictionary<bool, string> talkDict = new Dictionary<bool, string>();
            Dictionary<bool, string> faceDict = new Dictionary<bool, string>();
            Dictionary<bool, string> expressionDict = new Dictionary<bool, string>();
            string[] parts = talk[i].ToArray('#', true, false);
            string faceSuffix = string.Empty;
            string text = string.Empty;
            string expression = string.Empty;
            // Three parts are read as face marker, tagged text, then expression marker. The
            // marker's second character is the code, and the text continues from its fourth
            // character. Example: "<2>", "{npc}Hi", "<5> there" give faceSuffix "_2", expression
            // "5" and text "{npc}Hi there".
            if (parts.Length > 2)
            {
                text = parts[1] + parts[2].Substring(3, parts[2].Length - 3);
                faceSuffix = "_" + parts[0].Substring(1, 1);
                expression = parts[2].Substring(1, 1);
            }
            else if(parts.Length > 1)
            {
                // The padding gives the first part at least five characters, so the Substring(0,
                // 5) tag tests can run on a short face marker.
                string paddedFirstPart = parts[0] + "length";
                // With two parts, a tagged first part means the second part is an expression
                // marker plus text. Otherwise the first part is a face marker and the second is
                // the text.
                if (paddedFirstPart.Substring(0, 5).Equals("{npc}") || paddedFirstPart.Substring(0, 4).Equals("{me}") || paddedFirstPart.Substring(0, 5).Equals("{me1}") || paddedFirstPart.Substring(0, 5).Equals("{me2}") || paddedFirstPart.Substring(0, 5).Equals("{me3}"))
                {
                    text = parts[0] + parts[1].Substring(3, parts[1].Length - 3);
                    expression = parts[1].Substring(1, 1);
                }
                else
                {
                    text = parts[1];
                    faceSuffix = "_" + parts[0].Substring(1, 1);
                }
            } else
            {
                // A single part is the whole line, with no face or expression marker.
                text = parts[0];
            }
            // The speaker tag is stripped, then {user}, {user1}, {user2} and {user3} are replaced
            // with the player's name and the career 1, 2 and 3 lead pet names.
            if (text.Substring(0, 5).Equals("{npc}"))
            {
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                // NPC lines use key true in all three dictionaries.
                talkDict.Add(true, text);
                faceDict.Add(true, faceSuffix);
                expressionDict.Add(true, expression);
                ListNameMy.Add(string.Empty);
                ListPidMy.Add(DataPort.user.Role.pid);
            }
            else if (text.Substring(0, 4).Equals("{me}"))
            {
                // The {me} tag is the player, so the lists get the player's name and the role pid.
                ListNameMy.Add(DataPort.user.data.name);
                ListPidMy.Add(DataPort.user.Role.pid);
                text = text.Substring(4, text.Length - 4);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);
                
            } else if (text.Substring(0, 5).Equals("{me1}"))
            {
                // {me1}, {me2} and {me3} speak as the career 1, 2 and 3 lead pets, each recording
                // that pet's name and id.
                ListNameMy.Add(petA.name);
                ListPidMy.Add(petA.id);
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);
            }
            else if (text.Substring(0, 5).Equals("{me2}"))
            {
                ListNameMy.Add(petS.name);
                ListPidMy.Add(petS.id);
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);
            }
            else if (text.Substring(0, 5).Equals("{me3}"))
            {
                ListNameMy.Add(petM.name);
                ListPidMy.Add(petM.id);
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);
            }
            // Every line appends to these three lists, so ListTalkDict, ListFaceDict and
            // ListExpression stay index-aligned with talks.
            ListTalkDict.Add(talkDict);
            ListFaceDict.Add(faceDict);
            ListExpression.Add(expressionDict);
        }
        // talks keeps a copy of the raw split lines before the talk variable is reused for the
        // closing script.
        talks = talk.Clone() as string[];

        ListTalkDictEnd = new List<Dictionary<bool,string>>();
        ListFaceDictEnd = new List<Dictionary<bool, string>>();
        ListExpressionEnd = new List<Dictionary<bool, string>>();
        ListNameMyEnd = new List<string>();
        ListPidMyEnd = new List<int>();

        // The closing script follows the same rules, with career again choosing among talkEnd,
        // talkEndA and talkEndM.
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
            Dictionary<bool, string> talkDict = new Dictionary<bool, string>();
            Dictionary<bool, string> faceDict = new Dictionary<bool, string>();
            Dictionary<bool, string> expressionDict = new Dictionary<bool, string>();
            string[] parts = talk[i].ToArray('#', true, false);
            string faceSuffix = string.Empty;
            string text = string.Empty;
            string expression = string.Empty;
            if (parts.Length > 2)
            {
                text = parts[1] + parts[2].Substring(3, parts[2].Length - 3);
                faceSuffix = "_" + parts[0].Substring(1, 1);
                expression = parts[2].Substring(1, 1);
            }
            else if (parts.Length > 1)
            {
                string paddedFirstPart = parts[0] + "length";
                if (paddedFirstPart.Substring(0, 5).Equals("{npc}") || paddedFirstPart.Substring(0, 4).Equals("{me}") || paddedFirstPart.Substring(0, 5).Equals("{me1}") || paddedFirstPart.Substring(0, 5).Equals("{me2}") || paddedFirstPart.Substring(0, 5).Equals("{me3}"))
                {
                    text = parts[0] + parts[1].Substring(3, parts[1].Length - 3);
                    expression = parts[1].Substring(1, 1);
                }
                else
                {
                    text = parts[1];
                    faceSuffix = "_" + parts[0].Substring(1, 1);
                }
            }
            else
            {
                text = parts[0];
            }
            // Same tag handling as the opening loop, but the results go to the End lists.
            if (text.Substring(0, 5).Equals("{npc}"))
            {
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(true, text);
                faceDict.Add(true, faceSuffix);
                expressionDict.Add(true, expression);
                ListNameMyEnd.Add(string.Empty);
                ListPidMyEnd.Add(DataPort.user.Role.pid);
            }
            else if (text.Substring(0, 4).Equals("{me}"))
            {
                ListNameMyEnd.Add(DataPort.user.data.name);
                ListPidMyEnd.Add(DataPort.user.Role.pid);
                text = text.Substring(4, text.Length - 4);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);

            }
            else if (text.Substring(0, 5).Equals("{me1}"))
            {
                ListNameMyEnd.Add(petA.name);
                ListPidMyEnd.Add(petA.id);
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);
            }
            else if (text.Substring(0, 5).Equals("{me2}"))
            {
                ListNameMyEnd.Add(petS.name);
                ListPidMyEnd.Add(petS.id);
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);
            }
            else if (text.Substring(0, 5).Equals("{me3}"))
            {
                ListNameMyEnd.Add(petM.name);
                ListPidMyEnd.Add(petM.id);
                text = text.Substring(5, text.Length - 5);
                text = text.Replace("{user}", DataPort.user.data.name);
                text = text.Replace("{user1}", petA.name);
                text = text.Replace("{user2}", petS.name);
                text = text.Replace("{user3}", petM.name);
                talkDict.Add(false, text);
                faceDict.Add(false, faceSuffix);
                expressionDict.Add(false, expression);
            }
            ListTalkDictEnd.Add(talkDict);
            ListFaceDictEnd.Add(faceDict);
            ListExpressionEnd.Add(expressionDict);
        }
        // talksEnd holds the raw closing lines themselves rather than a copy.
        talksEnd = talk;
    }
}
