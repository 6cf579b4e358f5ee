/*
 * Builds the TowerD formation stage: one hero model per deployed pet, each parented under a stand,
 * plus a ride icon slot. loadHero renumbers the formation and makes sure it has a lead. It reuses
 * existing models by pet id and destroys models whose pets have left. Taps on models, which arrive
 * through the static HeroModel.onClickModel event, either pick a new lead or toggle that pet's
 * deployment through TowerDespairFormat.instance.voManage. loadRide and onClickRide do the same
 * job for the single ride slot.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

namespace TowerD
{
    public class TowerDLoadHero : MonoBehaviour
    {
        [SerializeField]
        private HeroModel heroModleRes;
        /// <summary>
        /// One stand per formation position; index i holds the pet whose positionDespair is i + 1.
        /// </summary>
        [SerializeField]
        private GameObject[] standS;
        [SerializeField]
        private GameObject[] standLead;
        /// <summary>
        /// "Add" placeholders for the first three stands, shown while a stand is empty.
        /// </summary>
        [SerializeField]
        private GameObject[] petAdds;
        [SerializeField]
        private GameObject rideAdd;
        [SerializeField]
        private Transform rideIconParen;

        /// <summary>
        /// Models currently on stage; loadHero replaces this list on every call.
        /// </summary>
        protected List<HeroModel> listHeroModel;
        /// <summary>
        /// Click handlers ignore input until server time is at least this far past it.
        /// </summary>
        protected int currTime;

        private CommonCell rideCell;

        private void Start()
        {
            // The event is static, so OnDestroy must remove this handler or the event would keep
            // calling a destroyed object.
            HeroModel.onClickModel += onClickHeroModel;
        }


        private void onClickHeroModel(HeroModel obj) {
            // Taps within fewer than 3 server-time units of currTime are dropped.
            if (Singleton.Instance.curServerTime - currTime < 3) return;
            MasterAudio.PlaySound("Click2");
			// In lead-change mode, the tapped model's pet becomes lead, the stage is rebuilt and
			// the mode is turned off.
			if (TowerDespairFormat.instance.isChangeLead)
            {
                if (listHeroModel != null)
                {
                    for (int i = 0; i < listHeroModel.Count; i++)
                    {
                        if (obj == listHeroModel[i])
                        {
                            TowerDPetVO tbase = TowerDespairFormat.instance.voManage.GetPetBuyID(listHeroModel[i].Data.id);
                            TowerDespairFormat.instance.voManage.setPetLead(tbase);
                            loadHero();
                            TowerDespairFormat.instance.isChangeLead = false;
                            return;
                        }
                    }
                }
            } else {

                // The first tap only opens the pet view. A tap made while the view is already open
                // also takes the tapped pet out of the formation or puts it in.
                if (!TowerDespairFormat.instance.ViewPet.gameObject.activeSelf) {
                    TowerDespairFormat.instance.setViewCurr();
                    return;
                }
                TowerDespairFormat.instance.setViewCurr();
                if (listHeroModel != null) {
                    for (int i = 0; i < listHeroModel.Count; i++) {
                        if (obj == listHeroModel[i]) {
                            TowerDPetVO tbase = TowerDespairFormat.instance.voManage.GetPetBuyID(listHeroModel[i].Data.id);
                            TowerDespairFormat.instance.voManage.setPetFormatUpDown(tbase);
                            return;
                        }
                    }
                }
            }
        }


        public void loadHero(bool isinit = false)
        {
            List<TowerDPetVO> petPositionVO = TowerDespairFormat.instance.voManage.GetListPetPositionVO();
            // A formation of exactly one pet always makes that pet the lead.
            if (petPositionVO.Count == 1)
            {
                petPositionVO[0].isLead = true;
            }
            GameInfo.SortRoleFormation(petPositionVO);
            if (listHeroModel == null)
            {
                listHeroModel = new List<HeroModel>();
            }
            List<HeroModel> listModels = new List<HeroModel>();
            bool isLead = false;
            for (int i = 0; i < petPositionVO.Count; i++)
            {
                // After sorting, positions are renumbered 1..n in sorted order. For example, three
                // pets become positions 1, 2 and 3.
                petPositionVO[i].positionDespair = i + 1;
                if (petPositionVO[i].isLead) isLead = true;
            }
            // If no pet is marked lead, the first pet after sorting becomes lead.
            if (!isLead && petPositionVO.Count > 0) petPositionVO[0].isLead = true;

            for (int i = 0; i < standS.Length; i++)
            {
                int idx = -1;
                // Finds the pet for stand i, if any, to decide whether the stand and its lead
                // marker are visible.
                for (var j2 = 0; j2 < petPositionVO.Count; j2++)
                {
                    if (petPositionVO[j2].positionDespair - 1 == i)
                    {
                        idx = j2;
                    }
                }
                standS[i].gameObject.SetActive(idx == -1 ? false : true);
                if (idx != -1 && petPositionVO[idx].isLead)
                {
                    standLead[i].gameObject.SetActive(true);
                }
                else
                {
                    standLead[i].gameObject.SetActive(false);
                }
            }

            for (int j = 0; j < petPositionVO.Count; j++)
            {
                HeroModel heroModel = null;
                for (int k = 0; k < listHeroModel.Count; k++)
                {
                    // An existing model is reused and taken out of the old list. Whatever stays in
                    // that list afterwards belongs to pets that left the formation. Setting k to
                    // Count ends the search.
                    if (listHeroModel[k].Data.id == petPositionVO[j].pvo.id)
                    {
                        heroModel = this.listHeroModel[k];
                        this.listHeroModel.RemoveAt(k);
                        k = listHeroModel.Count;
                    }
                }

                if (heroModel == null)
                {
                    // A new model gets its FollowObjRes removed. The load callback, which plays
                    // the win sound, is attached only when isinit is false, so the first build
                    // stays silent.
                    heroModel = Instantiate(heroModleRes);

                    FollowObjRes fol2 = heroModel.GetComponent<FollowObjRes>();
                    if (fol2)
                    {
                        Destroy(fol2);
                    }
                    if (!isinit) {
                        heroModel.onLoadModelComplete = OnLoadModelComplete;
                    }
                    heroModel.Data = petPositionVO[j].pvo;
                }
                // Needs standS to have at least as many entries as there are deployed pets,
                // because the index is position - 1.
                standS[petPositionVO[j].positionDespair - 1].gameObject.SetActive(true);
                if (heroModel.transform.parent != standS[petPositionVO[j].positionDespair - 1].transform)
                {
                    heroModel.transform.SetParent(standS[petPositionVO[j].positionDespair - 1].transform, false);
                }
                listModels.Add(heroModel);
            }
            // Models not reused above belong to pets no longer deployed and are destroyed.
            for (int k = 0; k < listHeroModel.Count; k++)
            {
                Destroy(listHeroModel[k].gameObject);
            }
            // Only the first three stands have placeholders. For example, with two pets, stands 0
            // and 1 are active, so only petAdds[2] shows.
            for (int j2 = 0; j2 < 3; j2++)
            {
                petAdds[j2].gameObject.SetActive(!standS[j2].gameObject.activeSelf);
            }
            listHeroModel = listModels;
        }

        private void OnLoadModelComplete(HeroModel obj)
        {
            obj.person.PlayPetWinSound();

        }

        /// <summary>
        /// The ride icon and the add button swap by scaling X between 0 and 1 rather than being
        /// activated or deactivated. The cell is created once, and after that only its data
        /// changes.
        /// </summary>
        public void loadRide()
        {
            var obj = TowerDespairFormat.instance.voManage.GetRideFormat();
            if (obj != null)
            {
                rideIconParen.transform.SetLocalScaleX(1);
                rideAdd.transform.SetLocalScaleX(0);
                if (rideCell == null)
                {
                    rideCell = CommonCell.Create(rideIconParen, obj.pvo.BaseRide);
                    rideCell.onPointerDown = onClickRideCell;
                }
                else
                {
                    rideCell.Data = new CommonCellData(obj.pvo.BaseRide);
                }
            }
            else
            {
                rideAdd.transform.SetLocalScaleX(1);
                if (rideCell != null)
                {
                    // With no deployed ride, the cell is kept but its data is cleared, which
                    // onClickRide checks.
                    rideCell.Data = null;
                }
                rideIconParen.transform.SetLocalScaleX(0);
            }
        }

        public void onClickRide() {
            if (Singleton.Instance.curServerTime - currTime < 2) return;
            MasterAudio.PlaySound("Click2");
            // As with pets, the first tap opens the ride view and a later tap acts.
            if (!TowerDespairFormat.instance.ViewRide.gameObject.activeSelf)
            {
                TowerDespairFormat.instance.setRideView();
                return;
            }

            TowerDespairFormat.instance.setRideView();
            TowerDRideVO obj=null;
            if (rideCell!=null && rideCell.Data != null) {
                // The ride is looked up by its base ride id, because the cell only holds base
                // data.
                obj = TowerDespairFormat.instance.voManage.GetRideBaseID(rideCell.Data.baseId);
            }
            if (obj == null) {
                TowerDespairFormat.instance.setRideView();
            } else {
                TowerDespairFormat.instance.voManage.setRideFormatUpDown(obj);
            }
        }

        public void onClickRideCell(CommonCell cell)
        {
            onClickRide();
        }


        /// <summary>
        /// Releases the ride cell and detaches from the static model click event.
        /// </summary>
        private void OnDestroy()
        {
            if (rideCell != null)
            {
                rideCell.Clear();
            }

            HeroModel.onClickModel -= onClickHeroModel;
        }
    }

}
