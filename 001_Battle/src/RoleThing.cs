/*
 * A bare role that only caches its transform in Awake and, while valid, removes itself each Update
 * once the fight is closing; InitData stores its data and, when LayerManager is valid, has it set
 * the layer.
 */
using UnityEngine;
using Battle.Commom;
using Battle;

public class RoleThing : RoleBase {

    public RoleThing()
    {
    }

    protected override void Awake()
    {
        m_transform = transform;
    }

    protected override void Start()
    {
    }

    protected override void Update()
    {
        if (!valid) return;

        if (GameInfo.isReadyToCloseFight)
        {
            removeEnemy();
        }
    }

    protected override void FixedUpdate()
    {
    }


    public override void InitData(FightRoleVo roleVo)
    {
        _data = roleVo;

        if ( LayerM.LayerManager.valid)
        {
            LayerM.LayerManager.I.SetLayer(this);
        }
        
    }
}
