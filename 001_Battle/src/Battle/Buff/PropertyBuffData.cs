/*
 * Stat-changing buff entry that reads a percentage and a flat amount from its JSON. On each tick
 * the base timing lets through, it hands them to two virtual hooks, which subclasses override to
 * apply them. ResolveData parses the values and creates the effect. ImmediatelyProcessData
 * attaches a buff icon to the role, reusing one already shown for the same icon path.
 */
using LitJson;
using M;
using UnityEngine;

namespace Battle.Buff
{
    public class PropertyBuffData : BaseBuff.BaseBuffData
    {
        public float percentageValue;
        public float addValue;
        public override void ResolveData(BaseBuff buff)
        {
            // A key absent from the JSON leaves its field unchanged; the fields start at 0, and a
            // zero value skips the matching hook.
            JsonData jsonData = JsonMapper.ToObject(buffData);
            if (jsonData.Keys.Contains(percentageKey))
            {
                percentageValue = System.Single.Parse(jsonData[percentageKey].ToString());
            }
            if (jsonData.Keys.Contains("d"))
            {
                addValue = System.Single.Parse(jsonData["d"].ToString());
            }
            // For this one buff id, a positive duration becomes a negative flat value; for
            // example, duration 5 gives addValue -5.
            if (duration > 0 && buffId == 3000131)
            {
                addValue = -duration;
            }

            useImmediately = false;
            buff.CreateEffect(this);
        }

        public override bool ProcessData(BaseBuff baseBuff, float deltaTime)
        {
            // A negative deltaTime with time already elapsed returns true at once, so no value is
            // applied again.
            if (deltaTime<0 && currentTime>0)
            {
                return true;
            }
            if (base.ProcessData(baseBuff, deltaTime))
            {
                if (percentageValue != 0)
                {
                    ProcessPercentageValue(baseBuff, deltaTime);
                }
                if (addValue!=0)
                {
                    ProcessAddValue(baseBuff, deltaTime);
                }
                // The icon step runs here only for a negative deltaTime at currentTime 0, and only
                // after the values were applied.
                if (deltaTime < 0 && currentTime == 0)
                {
                    ImmediatelyProcessData(baseBuff, deltaTime);
                }
                return true;
            }
            return false;
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            base.ImmediatelyProcessData(baseBuff, deltaTime);
            if (!string.IsNullOrEmpty(buffIconPath))
            {
                BaseBuff.BaseBuffData buffUIData = GetShowBuffUIData(baseBuff, buffIconPath);
                if (buffUIData == null)
                {
                    var res = LoadManager.GetBundleAsset<GameObject>("fight/eff", buffIconPath);
                    buffIcon = GameObject.Instantiate(res);
                    baseBuff.buffController.roleBase.AddBuffIcon(buffIcon);
                }
                else
                {
                    buffIcon = buffUIData.buffIcon;
                }
            }
        }

        /// <summary>
        /// Returns another entry in the same buff with the same icon path, or this entry if it
        /// already holds an icon; null means the caller must create the icon.
        /// </summary>
        public BaseBuff.BaseBuffData GetShowBuffUIData(BaseBuff baseBuff, string buffIconPath)
        {
            for (int i = 0; i < baseBuff.buffs.Count; i++)
            {
                if (baseBuff.buffs[i] != this)
                {
                    if (baseBuff.buffs[i].buffIconPath == buffIconPath)
                    {
                        return baseBuff.buffs[i];
                    }
                }
                else
                {
                    if (buffIcon)
                    {
                        return baseBuff.buffs[i];
                    }
                }
            }
            return null;
        }

        protected virtual void ProcessPercentageValue(BaseBuff buff,float delTatime)
        {

        }

        protected virtual void ProcessAddValue(BaseBuff buff, float delTatime)
        {

        }
    }
}
