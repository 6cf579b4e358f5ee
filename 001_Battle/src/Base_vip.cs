/*
 * A SimpleSQL row type keyed by id that holds one VIP level's settings. It has needRMB and
 * needspar amounts and many per-level counts and limits, each read as a plain property. Only
 * needRMB, art_cooldown and wishtime are floats and raidsMonster is the only string; every other
 * column is an int, so values read from the table take these types.
 */
using SimpleSQL;


public class Base_vip
{

    public Base_vip(){}
	[PrimaryKey]
	public int id {get; set;}
	public int lv {get; set;}
	/// <summary>
	/// A float, so fractional amounts such as 6.5 are kept rather than truncated.
	/// </summary>
	public float needRMB {get; set;}
	public int needspar {get; set;}
	public int goldenTotal {get; set;}
	public int buyPhyT {get; set;}
	public int addRingT {get; set;}
	public int resetEliteT {get; set;}
	public int addarea1 {get; set;}
	public int addarea2 {get; set;}
	public int addarea3 {get; set;}
	public int dartsTimes {get; set;}
	public int shopTimes {get; set;}
	public int ordshopTimes {get; set;}
	public int challengerTimes {get; set;}
	public int explorerTimes {get; set;}
	public int guildTimes {get; set;}
	public int fsTimes {get; set;}
	public int raidsMaxNum {get; set;}
	public int friendLimit {get; set;}
	public int skillMaxTime {get; set;}
	public int headoff {get; set;}
	public int highLv {get; set;}
	public int conNum {get; set;}
	public int buyHeadOff {get; set;}
	public int touch {get; set;}
	public int pigClean {get; set;}
	public int chestTime {get; set;}
	public int signNum {get; set;}
	public int flowerNum {get; set;}
	public int flowerNum9 {get; set;}
	public int crapsNum {get; set;}
	public int manitoNum {get; set;}
	public string raidsMonster {get; set;}
	public int soulSP {get; set;}
	public int soulMax {get; set;}
	public int skillTimes {get; set;}
	public int goldBoxOpen {get; set;}
	public int thumbs {get; set;}
	public int openlimit {get; set;}
	public float art_cooldown {get; set;}
	public float wishtime {get; set;}
	public int gm_lv {get; set;}
	public int boxnum {get; set;}
}
