/*
 * Bundles a ranking entry with its pet list so the pair can be passed through the UI pipeline to
 * LadderPlayerInfoController.
 */
using System.Collections.Generic;
using Rank;

public class LadderPlayerInfoVo
{
    public RankingVo rvo;
    public List<User_pet> pets;

    public void setData(RankingVo rvo,List<User_pet> pets)
    {
        this.rvo = rvo;
        this.pets = pets; 
    }

    void OnDestroy()
    {
        this.remove();
    }
    /// <summary>
    /// Drops both references; the objects themselves are not modified.
    /// </summary>
    public void remove()
    {
        rvo = null;
        pets = null;
    }
}
