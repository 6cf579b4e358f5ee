/*
 * Base class for the components that place pet and mount models on the formation screen; loadHero,
 * loadRide and onClickRide are empty here for subclasses to fill in. setData links the loader to
 * the formation controller and subscribes to the static HeroModel click event, and OnDestroy
 * removes that subscription. A model click first switches to the pet view. If the pet view was
 * already open and the model is not the role, it finds the model in listHeroModel and toggles its
 * pet through the controller's manager.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerUI;
using DarkTonic.MasterAudio;

namespace TowerUI
{
    /// <summary>
    /// 塔界面英雄组神将和坐骑的加载
    /// </summary>
    public class TowerLoadHero : MonoBehaviour
    {
        #region variable
        protected TowerFormation towerFormat;
        protected List<HeroModel> listHeroModel;

        protected int currTime;
        #endregion


        public virtual void setData(TowerFormation _towerFormat)
        {
            towerFormat = _towerFormat;
            // The event is static, so the handler is removed in OnDestroy; a subclass that
            // overrides OnDestroy must call the base version to keep that removal.
            HeroModel.onClickModel += onClickHeroModel;
        }

        /// <summary>
        /// 加载神将
        /// </summary>
        /// <param name="isinit"></param>
        public virtual void loadHero(bool isinit = false)
        {

        }

        /// <summary>
        /// 加载坐骑
        /// </summary>
        public virtual void loadRide()
        {

        }

        #region Click
        private void onClickHeroModel(HeroModel obj)
        {
            // Ignores clicks that come within six curServerTime units of currTime.
            if (Singleton.Instance.curServerTime - currTime < 6)
            {
                return;
            }
            MasterAudio.PlaySound("Click2");
            if (!towerFormat.ViewPet.gameObject.activeSelf)
            {
                towerFormat.setHeroView();
                return;
            }
            else
            {
                towerFormat.setHeroView();
                // The role's own model only switches the view and is never toggled out of the
                // formation.
                if (obj.Data.IsRole() == true)
                {
                    return;
                }
                if (listHeroModel != null)
                {
                    for (int i = 0; i < listHeroModel.Count; i++)
                    {
                        // Finds the clicked model by reference, then looks up its pet by the
                        // model's data id.
                        if (obj == listHeroModel[i])
                        {
                            TowerPetVO vo = towerFormat.voManage.GetPetBuyID(listHeroModel[i].Data.id);
                            towerFormat.voManage.setPetFormatUpDown(vo);
                            return;
                        }
                    }
                }

            }
        }

        public virtual void onClickRide()
        {

        }
        #endregion
        protected virtual void OnDestroy()
        {
            HeroModel.onClickModel -= onClickHeroModel;
        }
    }
}
