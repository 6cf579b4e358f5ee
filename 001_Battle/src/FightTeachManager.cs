/*
 * Holds the current fight's tutorial script as a static instance. The constructor publishes itself
 * in I, and SetData picks a script by teach id. The static OnTarget forwards game events to that
 * script, which acts only on the event it expects next. With no instance or no script, OnTarget
 * does nothing, isTeach is false and curStep is -1.
 */
using System.Collections.Generic;

public class FightTeachManager
{
    public static FightTeachManager I;
    public FightTeachManager()
    {
        I = this;
    }

    public FightTeachId id
    {
        get;
        private set;
    }

    public FightTeach teachData
    {
        get;
        private set;
    }

    private bool _isTeach
    {
        get
        {
            return teachData != null;
        }
    }

    /// <summary>
    /// Ids other than the two handled leave the previous script in place.
    /// </summary>
    public void SetData(FightTeachId _id)
    {
        id = _id;

        switch (id)
        {
            case FightTeachId.Fight1011:
                teachData = new FihgtTeach1();
                break;
            case FightTeachId.Fight1021:
                teachData = new FihgtTeach2();
                break;
        }
    }

    public static bool IsValid()
    {
        return I != null;
    }

    public static bool isTeach
    {
        get
        {
            if (IsValid())
            {
                return I._isTeach;
            }
            else
            {
                return false;
            }
        }
    }

    public static void OnTarget(FightTeachType type, object data = null, bool force = false)
    {
        if (IsValid())
        {
            I._OnTarget(type, data, force);
        }
    }

    private void _OnTarget(FightTeachType type, object data = null, bool force = false)
    {
        if (!_isTeach)
        {
            return;
        }
        teachData.OnTarget(type, data, force);
    }

    public int curStep
    {
        get
        {
            if (!_isTeach)
            {
                return -1;
            }
            return teachData.curStep;
        }
    }

    /// <summary>
    /// Reads the script directly, so it needs SetData to have chosen one; Destroy has the same
    /// need.
    /// </summary>
    public List<FightRoleVo> listFriendEnemy
    {
        get
        {
            return teachData.listFriendEnemy;
        }
    }

    public virtual void Destroy()
    {
        teachData.Destroy();
        I = null;
    }
}
