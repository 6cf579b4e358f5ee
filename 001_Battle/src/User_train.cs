/*
 * Plain record of a training state, with id as its SimpleSQL primary key; isTraining is an int
 * rather than a bool, and nothing here reads JSON.
 */
using LitJson;
using SimpleSQL;

public class User_train
{
    public User_train()
    {
    }

    [PrimaryKey]
    public int id {
        get;
        set;
    }
    public int pid {
        get;
        set;
    }

    public int intimacyLv
    {
        get;
        set;
    }

    public int isTraining
    {
        get;
        set;
    }
    public int startTime
    {
        get;
        set;
    }
    public int trainET
    {
        get;
        set;
    }
}
