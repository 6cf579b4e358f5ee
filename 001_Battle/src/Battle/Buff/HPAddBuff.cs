/*
 * Manages the effect for data that adds hp at intervals; HPAddBuffData calls CreateEffect on every
 * resolve, so this method decides whether a new effect appears. Data with a duration of 0 or less
 * is one-shot: its effect is created on every call and never stored. Timed data reuses the stored
 * looping effect unless none exists or its path differs from currentBuff.
 */
using LitJson;
using M.Effect;
using UnityEngine;
namespace Battle.Buff
{
    /// <summary>
    /// 回血BUFF
    /// </summary>
    public class HPAddBuff : BaseBuff
    {
        public HPAddBuff()
            : base()
        {
        }

        public override void CreateEffect(BaseBuffData data)
        {
            bool isOneBuff = false;
            HPAddBuffData realData = data as HPAddBuffData;

            if (realData.duration > 0)
            {

            }
            else
            {
                isOneBuff = true;
            }
            bool isGenerate = false; //一个buff特效是否产生生成
            if (!isOneBuff)
            {
                if (buffEffect == null) //buff特效为空的话那么就产生
                {
                    isGenerate = true;
                }
                else if (!string.IsNullOrEmpty(currentBuff) && data.effPath != currentBuff)//自身的框buff存在的话,且与之前不相同,那么就会让其产生
                {
                    // Before a replacement is made, the old effect's lifetime is set to 0. If an
                    // effect exists but currentBuff is empty, nothing new is spawned.
                    isGenerate = true;
                    EffectController ec = buffEffect.GetComponent<EffectController>();
                    if (ec != null)
                    {
                        ec.SetLifeTime(0);
                    }
                }
            }

            // One-shot data always reaches this point, timed data only when isGenerate is set, and
            // an empty effPath means no effect in either case.
            if (isGenerate || isOneBuff)
            {
                if (!string.IsNullOrEmpty(data.effPath))
                {
                    string path = data.effPath;
                    GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/eff", path);
                    EffectManager.I.RegisterAssetPool(path.GetHashCode(), prefab);

                    Vector3 eff_pos = buffController.roleBase.m_transform.position;
                    GameObject effect = EffectManager.I.Create(path.GetHashCode(), eff_pos, Quaternion.identity, 1, true);
                    var ec = effect.GetComponent<EffectController>();
                    ec.SetTarget(buffController.roleBase.m_transform, Vector3.zero);
                    // Only timed data keeps its effect as buffEffect with loop checking. Example:
                    // duration 5 called twice with the same path spawns one effect, while duration
                    // 0 spawns one per call.
                    if (!isOneBuff)
                    {
                        ec.SetCheckLoop(true);
                        currentBuff = path;
                        destroyEffect = data.effPath2;
                        buffEffect = effect;
                    }
                }
            }
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new HPAddBuffData();
        }
    }
}
