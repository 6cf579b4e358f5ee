/// <summary>
/// Holds one ranking row, filled from a rankList entry by GameGuessController.
/// </summary>
public class GameGuessListCellVo {

    public int playerNo;

    public string name;

    public int time;

    public int awards;

}
