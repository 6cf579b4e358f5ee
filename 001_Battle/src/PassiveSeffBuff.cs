/*
 * Shows and drives a role's permanent and skill-count passives. init stores the role and reads its
 * passvieVo. It spawns the seff effect under the role, keeps the seff buff, and prepares the
 * pSkill effect for the current count; it then spawns the rage effect object. Each frame, Update
 * passes the role to the kept seff buff. EndSkill hides and forgets the skill effects, and Remove
 * destroys the seff effect and this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassiveSeffBuff : MonoBehaviour {
    PassiveVo mypassive;
    SeffBuff sbuff;
    PSkill pskill;

    RoleBase role;
    GameObject eff;

	public void init(RoleBase _role)
    {
        role = _role; 
        if (role.Data.passvieVo != null)
        {
            PSeff(role.Data.passvieVo);
            PSkill(role.Data.passvieVo);
        }

        // The rage effect is set up even when the role has no passvieVo.
        Rage();
    }
    #region - 永久被动
    public void PSeff(PassiveVo mypassive)
    {
        if (mypassive.pSeff != null)
        {
            if (mypassive.pSeff.effname != null)
            {
                var effGad = LoadManager.GetBundleAsset<GameObject>("fight/roleref", mypassive.pSeff.effname);
                eff = Instantiate(effGad);
                eff.transform.SetParent(role.transform);
                eff.transform.localPosition = new Vector3(0, 0, 0);
            }
            if (mypassive.pSeff.sbuff != null)
            {
                sbuff = mypassive.pSeff.sbuff;
            }
            if (sbuff != null)
            {
                sbuff.AddBuff(role);
            }
        }
    }
    #endregion

    #region - 技能被动
    public void PSkill(PassiveVo mypassive)
    {
        if(mypassive.pSkill != null)
        {
            pskill = mypassive.pSkill;
            // This local hides the eff field, so Remove does not destroy skill effects.
            GameObject eff = null;
            if (pskill.effName != null)
            {
                // Each count gets its own effect name: a base of "fx" with current 2 gives "fx2".
                string effName = pskill.effName + pskill.current;
                // Cached instances are looked up only once the cache holds at least Once entries;
                // otherwise a new instance is loaded and cached.
                if (pskill.Listeff.Count >= pskill.Once)
                {
                    foreach (KeyValuePair<string, GameObject> keyValuePair in pskill.Listeff)
                    {
                        if (keyValuePair.Key == effName)
                        {
                            eff = keyValuePair.Value;
                            eff.SetActive(true);
                            break;
                        }
                    }
                }
                if (eff == null)
                {
                    
                    var effGad = LoadManager.GetBundleAsset<GameObject>("fight/roleref", effName);

                    eff = Instantiate(effGad);
                    eff.transform.SetParent(role.transform);
                    eff.layer = LayerMask.NameToLayer("Eff");
                    eff.transform.localPosition = new Vector3(0, 0, 0);

                    pskill.Listeff.Add(effName, eff);
                }
                
            }
        }
    }

    public void Rage()
    {
        if(role.PassiveManger.Rage != null)
        {
            PassiveVo rage = role.PassiveManger.Rage;
            GameObject effBJ = Instantiate(rage.AtkEff, role.transform.position, Quaternion.identity) ;
            effBJ.AddComponent<PassiveSkill>().InitPassive(role, rage, PassiveEffType.Atk);
            effBJ.transform.SetParent(GameObject.FindWithTag("EffObject").transform);
        }
    }

   
    /// <summary>
    /// Needs pskill to have been set by PSkill. The hidden objects are not destroyed, and clearing
    /// the cache means later counts load fresh instances.
    /// </summary>
    public void EndSkill()
    {
        foreach (KeyValuePair<string, GameObject> keyValuePair in pskill.Listeff)
        {
            keyValuePair.Value.SetActive(false);
        }
        pskill.Listeff.Clear();
    }
    #endregion

    private void Update()
    {
        if (role == null)
            return;

        // Called every frame, because SeffBuff measures its own intervals on each AddBuff call.
        if (sbuff != null)
        {
            sbuff.AddBuff(role);
        }
        
    }

    public void Remove()
    {
        if(eff != null)
        {
            Destroy(eff);
            eff = null;
        }
        Destroy(this);
    }
}
