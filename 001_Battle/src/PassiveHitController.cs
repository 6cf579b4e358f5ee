/*
 * Links a role to the ProjectileController on the same object. Init adds default Projectile data
 * when none is serialized, moves the first hit effect to the Eff layer, then initializes the
 * projectile. Each later enable initializes it again.
 */
using UnityEngine;
using Battle ;
public class PassiveHitController : MonoBehaviour
{
     
     public RoleBase rb ;
     ProjectileController pro;

     [SerializeField] Projectile pData;

     public void Init(RoleBase _rb)
     {
          rb = _rb;
          pro = GetComponent<ProjectileController>();


          if (pData == null){
               pData = new Projectile();
          }
          
          if (pData.hitEffects.Length > 0 && pData.hitEffects[0] != null)
			{
				pData.hitEffects[0].layer = LayerMask.NameToLayer("Eff");
			}
          pro.pData = pData;
          pro.owner = rb; 
          pro.Initialize();
     }
     public void OnEnable() {
          if(pro)
               pro.Initialize();
     }
}
