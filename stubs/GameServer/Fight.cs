// Stand-in for the game's zone server: which fight an end call (Copy.endFight) ends.
namespace GameServer
{
	public partial class Zone
	{
		/// <summary>The fight that Copy.goFight opened (its token FT, on its stage); or, with none open, the role's first
		/// fight, which the game starts without Copy.goFight (after the role choice, or at login while the tutorial is
		/// before it) and so ends with FT 0: the first stage (newPlayer.firstCopy) while it is not passed.</summary>
		bool Fought(Player pl, CopyState c, string ft)
		{
			if (pl.fightToken != 0)
			{
				return ft == pl.fightToken.ToString() && pl.fightCid == c.copyID;
			}
			return ft == "0" && c.copyID == Initial("firstCopy") && c.isPass == 0;
		}
	}
}
