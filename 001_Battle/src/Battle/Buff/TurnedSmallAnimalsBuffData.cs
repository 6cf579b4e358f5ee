/*
 * Entry that reads which animal to become and swaps the role's model for it. ResolveData picks the
 * target and starts the effect. ImmediatelyProcessData builds the animal under the role and points
 * the role's animator, shadow and collider at it.
 */
using LitJson;
using M;
using UnityEngine;

namespace Battle.Buff
{
    public class TurnedSmallAnimalsBuffData : BaseBuff.BaseBuffData
    {
        public string target = string.Empty;
        public override void ResolveData(BaseBuff buff)
        {
            if (!string.IsNullOrEmpty(buffData))
            {
                JsonData jsonData = JsonMapper.ToObject(buffData);
                if (jsonData.Keys.Contains("target"))
                {
                    target = jsonData["target"].ToString();
                }
            }
            // A missing or empty target falls back to Sheep.
            if (string.IsNullOrEmpty(target))
            {
                target = "Sheep";
            }
            buff.CreateEffect(this);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            TurnedSmallAnimalsBuff turnSmall = baseBuff as TurnedSmallAnimalsBuff;
            // If the role is already in this form, there is nothing to rebuild.
            if (turnSmall.animal && turnSmall.animalName == target)
            {
                return;
            }
            turnSmall.animalName = target;
            // A model of a different form is destroyed before the new one is loaded.
            if (turnSmall.animal)
            {
                GameObject.Destroy(turnSmall.animal);
                turnSmall.animal = null;
            }
            var res = LoadManager.GetBundleAsset<GameObject>("fight/eff", target);
            RoleBase roleBase = baseBuff.buffController.roleBase;
            turnSmall.animal = GameObject.Instantiate(res);
            // worldPositionStays is false, so the model takes on the role's transform and sits at
            // its origin.
            turnSmall.animal.transform.SetParent(roleBase.m_transform, false);
            turnSmall.animal.transform.localPosition = Vector3.zero;
            roleBase.animator = turnSmall.animal.GetComponent<Animator>();
            roleBase.animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
            roleBase.shadowTr = baseBuff.SearchTransform(turnSmall.animal, "Shadow");
            if (roleBase.shadowTr != null)
            {
                roleBase.shadowLocalScale = roleBase.shadowTr.localScale;
            }
            roleBase.originalInfo.bodyTrigger.SetActive(false);
            roleBase.originalInfo.hurtTrigger.SetActive(false);
            // The original animator is set to the first frame of Idle before it is hidden, so it
            // shows that pose when it is enabled again.
            roleBase.originalInfo.animator.Play("Idle", 0, 0);
            roleBase.originalInfo.animator.Update(0);
            roleBase.originalInfo.animator.gameObject.SetActive(false);
            // The role's collider takes the offset and size of the animal's BodyTrigger box.
            var collider2D = turnSmall.animal.transform.Find("BodyTrigger").GetComponent<BoxCollider2D>();
            roleBase._collider.offset = collider2D.offset;
            (roleBase._collider as BoxCollider2D).size = collider2D.size;
            roleBase.ResetHurtCollider2d();
            turnSmall.animal.SetActive(true);
            roleBase.SetStutus("Idle", 0);
        }
    }
}
