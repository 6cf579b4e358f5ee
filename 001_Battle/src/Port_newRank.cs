/*
 * Holds one rank record, created on the first Load and updated in place afterwards. OnValueChange
 * receives the record after every load, and Destroy drops both the record and the listener.
 */
using System;
using LitJson;
using DB;
public class Port_newRank : IPort
{
    public User_newRank userNewRank;
    public Action<User_newRank> OnValueChange;
    public Port_newRank()
    { }

    public void Load( JsonData jdata )
    {
        if ( userNewRank == null )
        {
            userNewRank = new User_newRank();
        }
        userNewRank.SetData( jdata );
        if ( OnValueChange != null )
            OnValueChange( userNewRank );
    }

    public void Destroy()
	{
        userNewRank = null;
        OnValueChange = null;
    }
}
