/// <summary>
/// Values through 30 are explicit; King and KingPvp count on as 31 and 32, so a new member goes
/// after them.
/// </summary>
[System.Serializable]
public enum ResultBtnState
{
    ToTownNoData = 0, //回城（不发协议）
    ToTown = 1, //回城（发协议）
    ToCopy = 2, //回挑战界面
    NextCopy = 3, //下一个挑战界面
    Share = 4, //再来一场
    ReFight = 5, //重试
    ToLadder = 6, //天梯界面
    Equip = 7,
    Card = 8,
    Hero = 9,
    Rune=10,
    God=11,
    Pet=12,
    Shop=13,
    Grey=14,
    Bay=15,
    Tower=16,
    Wild=17,
    Mine=18,
    ActiveCopy=19,
    ActiveList=20,
    Maid=21,
    NextTower=22,
    ReTower=23,
    ReFightBossGuild=24,
    BossGuild=25,
    Guild=26,//公会
    GuildFight=27,//公会战界面
    Monster=28,//神兽秘境
    BossWorld=29,//世界Boss
    Despair=30,//绝境矿脉
    /// <summary>
    /// Implicit value 31, one after Despair = 30.
    /// </summary>
    King,     //跨服王者竞技
    KingPvp,  //重新挑战跨服王者竞技

}
