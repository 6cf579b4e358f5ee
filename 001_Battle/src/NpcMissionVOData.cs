/// <summary>
/// Plain holder for one mission's NPC ids, info, award and the opening and closing dialogue
/// strings.
/// </summary>
public class NpcMissionVOData{
    public int npc;
    public int npcEnd;
    public string info;
    public string award;

    public string talk;
    public string talkA;
    public string talkM;
    public string talkEnd;
    public string talkEndA;
    public string talkEndM;
}
