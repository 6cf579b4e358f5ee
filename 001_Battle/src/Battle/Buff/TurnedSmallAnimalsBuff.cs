/*
 * Buff that turns a role into a small animal and back again. It keeps one entry and runs the old
 * entry's removal before adding a new one. The entry builds the animal model, while this class
 * plays the loop effect on creation. On removal, this class destroys the model and restores the
 * role's original animator, collider, shadow and triggers. The animal and its name are shared with
 * the entry, so a repeat of the same form is skipped.
 */
using LitJson;
using M;
using M.Effect;
using System;
using UnityEngine;

namespace Battle.Buff
{
    public class TurnedSmallAnimalsBuff : BaseBuff
    {
        public GameObject animal;
        public string animalName = String.Empty;

        public override bool ProcessBuff(float deltaTime)
        {

            if (base.ProcessBuff(deltaTime))
            {
                buffController.isChangeAnimal = true;
                return true;
            }
            return false;

        }
        public override void CreateEffect(BaseBuffData data)
        {
            TurnedSmallAnimalsBuffData turnedData = data as TurnedSmallAnimalsBuffData;
            // If the role is already in this form, no second loop effect is spawned.
            if (animal && animalName == turnedData.target)
            {
                return;
            }
            if (!string.IsNullOrEmpty(data.effPath))
            {
                string path = data.effPath;
                var res = LoadManager.GetBundleAsset<GameObject>("fight/eff", path);
                // Assets are pooled by the hash of their path, and Create uses the same key to
                // find them.
                EffectManager.I.RegisterAssetPool(path.GetHashCode(), res);
                Vector3 pos = buffController.roleBase.m_transform.position;
                buffEffect = EffectManager.I.Create(path.GetHashCode(), pos, Quaternion.identity, 1f, true);
                EffectController effectController = buffEffect.GetComponent<EffectController>();
                effectController.SetTarget(buffController.roleBase.m_transform, Vector3.zero);
                effectController.SetCheckLoop(true);
                currentBuff = path;
                // Kept for RemoveBuff, which plays this effect at the role's position.
                destroyEffect = data.effPath2;
            }

        }

        public override void RemoveBuff()
        {
            // Destroy only takes effect at the end of the frame, so the restore steps below still
            // run.
            Destroy(this);
            if (!string.IsNullOrEmpty(destroyEffect))
            {
                string path = destroyEffect;
                var res = LoadManager.GetBundleAsset<GameObject>("fight/eff", path);
                if (res != null)
                {
                    EffectManager.I.RegisterAssetPool(path.GetHashCode(), res);
                    Vector3 pos = buffController.roleBase.m_transform.position;
                    GameObject effect = EffectManager.I.Create(path.GetHashCode(), pos, Quaternion.identity, 1f, true);
                }
            }
            if (animal != null)
            {
                animal.SetActive(false);
                Destroy(animal);
            }
            // Each value the animal entry swapped in is put back from the role's saved original
            // info.
            buffController.roleBase.animator = buffController.roleBase.originalInfo.animator;
            var collider2D = buffController.roleBase.originalInfo.bodyTrigger.GetComponent<BoxCollider2D>();
            buffController.roleBase._collider.offset = collider2D.offset;
            (buffController.roleBase._collider as BoxCollider2D).size = collider2D.size;
            buffController.roleBase.shadowTr = buffController.roleBase.originalInfo.shadowTr;
            buffController.roleBase.shadowLocalScale = buffController.roleBase.originalInfo.shadowScale;
            buffController.roleBase.originalInfo.bodyTrigger.SetActive(true);
            buffController.roleBase.originalInfo.hurtTrigger.SetActive(true);
            buffController.roleBase.originalInfo.animator.gameObject.SetActive(true);
            // Rebind resets the re-enabled original animator before its custom state machine
            // behaviours are set up again.
            buffController.roleBase.originalInfo.animator.Rebind();
            buffController.roleBase.InitCustomSMBs();
            buffController.roleBase.ResetHurtCollider2d();
            // The role returns to Idle before aiM.Change runs.
            buffController.roleBase.SetStatusNow("Idle", 0);
            buffController.roleBase.aiM.Change();
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new TurnedSmallAnimalsBuffData();
        }

        public override BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property, object obj)
        {
            if (buffController.roleBase.IsDie)
            {
                return null;
            }
            if (buffs.Count > 0)
            {
                // The old entry runs its removal before it leaves the list.
                buffs[0].RemoveBuffData(this);
                buffs.RemoveAt(0);

            }
            buffType = type;
            BaseBuffData buffData = CreateBuffData();
            buffData.property = property;
            buffData.buffType = type;
            InitBaseData(buffData, eid, owner, data);
            buffs.Add(buffData);
            return buffData;
        }
    }
}
