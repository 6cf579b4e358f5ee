/// <summary>
/// An IPort with no state; both construction and Destroy do nothing.
/// </summary>
public class Port_LuckyGame : IPort
{


    public Port_LuckyGame()
    {
    }


    public void Destroy()
    {
    }


}
