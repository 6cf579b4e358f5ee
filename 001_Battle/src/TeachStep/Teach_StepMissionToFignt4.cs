namespace TeachStep
{
    /// <summary>
    /// Takes the mission 4: the same steps as Teach_StepMissionToFight, from the main city to the NPC
    /// to accept it, then on to the fight.
    /// </summary>
    public class Teach_StepMissionToFignt4 : Teach_StepMissionToFight
    {
    }
}
