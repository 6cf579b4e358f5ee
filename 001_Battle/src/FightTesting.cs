using M.Effect;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
public class FightTesting : M.BaseISingleton<FightTesting>
{
    public bool isAll = true;
    public bool useAll;
    public bool useSkillName;
    public bool useFixedMirror;
    public bool useFixedMirrorExit;
    public bool useStatePropertyEvent;
    public bool usePullIn;
    public bool useCreateEffect;
    static public bool UseSkillName
    {
        get
        {
            if (IsValid())
                return I.useSkillName;
            return true;
        }
    }
    static public bool UseFixedMirror
    {
        get
        {
            if (IsValid())
                return I.useFixedMirror;
            return true;
        }
    }
    static public bool UseFixedMirrorExit
    {
        get
        {
            if (IsValid())
                return I.useFixedMirrorExit;
            return true;
        }
    }
    static public bool UseStatePropertyEvent
    {
        get
        {
            if (IsValid())
                return I.useStatePropertyEvent;
            return true;
        }
    }
    static public bool UsePullIn
    {
        get
        {
            if (IsValid())
                return I.usePullIn;
            return true;
        }
    }
    static public bool UseCreateEffect
    {
        get
        {
            if (IsValid())
                return I.useCreateEffect;
            return true;

        }
    }
	void Update()
    {
        if (isAll)
        {
            useSkillName = useAll;
            useFixedMirror = useAll;
            useFixedMirrorExit = useAll;
            useStatePropertyEvent = useAll;
            usePullIn = useAll;
            useCreateEffect = useAll;
        }
    }
}
