/*
 * Lists the player's own pets or their guild mercenaries as grid cells, with the same component
 * switching between the two lists through isSoldiers. Data comes from TowerDVoManage.instance; the
 * list is rebuilt on every onPetValueChanged event and unsubscribed on destroy. Each list is
 * sorted so that usable entries come first, ordered by fight power from high to low.
 */
using UnityEngine;

namespace TowerD
{
    public class TowerDViewPets : GridDataListController<TowerDPetVO>
    {
        /// <summary>
        /// Chooses which list changeData reloads: mercenaries when true, own pets otherwise.
        /// TowerDespairFormat sets it before calling setData or setDataSoldiers.
        /// </summary>
        public bool isSoldiers;
        protected override void Awake()
        {
            base.Awake();
            // The template cell is hidden so that only cells filled in OnUpdateCell become
            // visible.
            prefabCell.gameObject.SetActive(false);
        }

        void Start()
        {
            // Requires TowerDVoManage.instance to exist by Start; TowerDespairFormat creates it in
            // its own Awake.
            TowerDVoManage.instance.onPetValueChanged += changeData;
        }
        void changeData(TowerDPetVO obj)
        {
            if (isSoldiers)
            {
                setDataSoldiers();
                return;
            }
            setData();
        }
        /// <summary>
        /// isTween true scrolls the list back to the top after reloading; false reloads in place.
        /// </summary>
        public void setData(bool isTween = false)
        {
            dataList = TowerDVoManage.instance.GetPetAllMy();
            dataList.Sort(soft);
            if (isTween)
            {
                ReloadToTop();
            }
            else
            {
                Reload();    
            }
        }
        public void setDataSoldiers(bool isTween = false)
        {
            dataList = TowerDVoManage.instance.GetPetAllSoldiers();
            dataList.Sort(softSoldiers);
            if (isTween)
            {
                ReloadToTop();
            }
            else
            {
                Reload();    
            }
        }
        /// <summary>
        /// Comparison for List.Sort that puts the larger softValue first, so the result is
        /// descending order.
        /// </summary>
        int soft(TowerDPetVO a, TowerDPetVO b)
        {
            if (softValue(a) > softValue(b))
            {
                return -1;
            }
            if (softValue(a) < softValue(b))
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Adds a large constant to pets that are not eroded so they always sort above eroded ones.
        /// For example, a non-eroded pet with 100 power scores 10000000100 and beats an eroded pet
        /// with 5000 power, which scores 5000.
        /// </summary>
        long softValue(TowerDPetVO a)
        {
            if (!a.pvo.iserode)
            {
                return a.pvo.FightPower + 10000000000;
            }
            return a.pvo.FightPower;
        }
        int softSoldiers(TowerDPetVO a, TowerDPetVO b)
        {
            if (softSoldiersValue(a) > softSoldiersValue(b))
            {
                return -1;
            }
            if (softSoldiersValue(a) < softSoldiersValue(b))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Mercenaries the player has not used yet, or every mercenary when the player has no own
        /// mercenary record, get the same bonus and sort ahead of used ones; inside each group the
        /// order is by fight.
        /// </summary>
        long softSoldiersValue(TowerDPetVO a)
        {
            var mercenaryMy = DataPort.guild.GetMercenaryMy();
            if (mercenaryMy == null || !mercenaryMy.useSoldiersBuyUid(a.soldiers.uid))
            {
                return a.soldiers.fight + 10000000000;
            }
            return a.soldiers.fight;
        }
        protected override void OnUpdateCell(RectTransform cell, int i)
        {
            TowerDCellPet item = cell.GetComponent<TowerDCellPet>();
            // Cells are re-activated here because they are cloned from the hidden template.
            cell.gameObject.SetActive(true);
            item.setData(dataList[i]);
        }

        private void OnDestroy()
        {
            // The null check covers the case where the manager was already removed before this
            // view is destroyed.
            if (TowerDVoManage.instance != null)
            {
                TowerDVoManage.instance.onPetValueChanged -= changeData;
            }
        }
    }
}
