/*
 * Numbered jump destinations, valued 1 through 32 with no gaps; new entries should keep their
 * numbers fixed, since other data may store them as integers.
 */
namespace GetWayTo
{
    public enum GoToType
    {
        /// <summary>
        /// No member has the value 0, so default(GoToType) matches no named destination.
        /// </summary>
        Shop = 1,
        Vip = 2,
        Copy = 3,
        ActivityCopy = 4,
        LadderShop = 5,
        SignIn = 6,
        CardHero = 7,
        CardEquip = 8,
        Maid = 9,
        Pig = 10,
        Magic = 11,
        Tower = 12,
        Kill = 13,
        Gulf = 14,
        Monster = 15,
        MonsterChange = 16,
        CardPokedex = 17,
        GuildShop = 18,
        GuildFight = 19,
        WorldBoss = 20,
        Rune = 21,
        CardEquippet = 22,
        Despair = 23,
        ShopFighter=24,    //角斗士
        ShopChallenger=25,//挑战者
        ShopExplorer=26,// 探险家
        ShopKing=27,//王者勋章
        KingBattle=28, //王者竞技
        Ladder=29,//天梯竞技
        GuildBoss=30,//公会boss
        ArtifactWish=31,//祭神台
        Golbin=32, //哥布林铁匠铺
    }
}
