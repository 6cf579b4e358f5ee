/*
 * Holds the working copy of the tower formation: every owned pet with a level above 0, every guild
 * mercenary, every ride, and a slot-to-entry map for up to three formation slots. The constructor
 * fills these from DataPort and subscribes to pet and ride changes. Those changes, and local edits
 * such as placing or removing a pet or toggling a ride, are passed on to the views through
 * onPetValueChanged and onRideValueChanged. One instance is registered in the static instance
 * field. remove() must run before a new one can take over, and TowerDespairFormat does this on
 * open and on destroy.
 */
using System;
using System.Collections.Generic;

namespace TowerD
{
    public class TowerDVoManage
    {
        /// <summary>
        /// Set by the first constructor while it is null; cleared only by remove().
        /// </summary>
        public static TowerDVoManage instance;

        public System.Action<TowerDRideVO>  onRideValueChanged;
        public System.Action<TowerDPetVO> onPetValueChanged;

        #region Pet
        //我的宠物/佣兵
        public List<TowerDPetVO> listPet = new List<TowerDPetVO>();
        /// <summary>
        /// Tower宠物阵型
        /// </summary>
        private Dictionary<int, TowerDPetVO> listPetFormat = new Dictionary<int, TowerDPetVO>();
        #endregion
        //我的坐骑
        public List<TowerDRideVO> listRide = new List<TowerDRideVO>();

        public TowerDVoManage()
        {
            // A second instance built while one is registered returns here and stays empty and
            // unsubscribed.
            if (instance != null) { return; }
            instance = this;

            #region 坐骑
            List<User_ride> ursl = DataPort.ride.GetUserRides();
            listRide.Clear();
            for (int i = 0; i < ursl.Count; i++)
            {
                listRide.Add(new TowerDRideVO(ursl[i]));
            }
            DataPort.ride.onValueChanged += ChangeRide;
            #endregion

            #region 宠物
            listPet.Clear();
            List<User_pet> all = DataPort.pet.GetAllUserPet().FindAll(dd => dd.lv > 0);
            for (int i = 0; i < all.Count; i++)
            {
                listPet.Add(new TowerDPetVO(all[i]));
                if (all[i].positiondesp != 0)
                {
                    // listPet[i] matches all[i] because listPet was just cleared and pets are
                    // added in the same order before any mercenary. An entry that reuses a slot
                    // replaces the earlier occupant.
                    if (listPetFormat.ContainsKey(all[i].positiondesp))
                        listPetFormat[all[i].positiondesp] = listPet[i];
                    else
                        listPetFormat.Add(all[i].positiondesp, listPet[i]);
                }
            }
            User_guild_mercenary mms = DataPort.guild.GetMercenaryMy();
            List<User_guild_mercenary> gms = DataPort.guild.GetMercenaryAll(false);
            if (gms != null)
            {
                // This mercenary is the one currently placed. Its entry is kept in tpvo so it can
                // be put into the formation map at the slot stored on the player's mercenary
                // record.
                User_guild_mercenary tm = DataPort.guild.GetMercenaryBuyPos();
                TowerDPetVO tpvo = null;
                for (int i = 0; i < gms.Count; i++)
                {
                    if (tm != null && tm.uid == gms[i].uid)
                    {
                        tpvo = new TowerDPetVO(tm);
                        listPet.Add(tpvo);
                    }
                    else
                    {
                        listPet.Add(new TowerDPetVO(gms[i]));
                    }
                }
                // The mercenary is placed only when the placed mercenary is present in the list
                // and the player's record gives a nonzero slot.
                if (tpvo != null && tm != null && mms != null && mms.pos != 0)
                {
                    if (listPetFormat.ContainsKey(mms.pos))
                        listPetFormat[mms.pos] = tpvo;
                    else
                        listPetFormat.Add(mms.pos, tpvo);
                }
            }
            DataPort.pet.onValueChanged += ChangePet;
            #endregion
        }

        public Dictionary<int, TowerDPetVO> towerFormat {
            get
            {
                return listPetFormat;
            }
        }

        /// <summary>
        /// Marks the given entry as lead and clears the flag on every other formation entry. If the
        /// entry is not in the formation, all entries lose the flag.
        /// </summary>
        public void setPetLead(TowerDPetVO _tvo)
        {
            foreach (int key in listPetFormat.Keys)
            {
                if (listPetFormat[key] == _tvo)
                {                    
                    _tvo.isLead = true;
                }
                else
                {
                    listPetFormat[key].isLead = false;
                }
            }
        }

        public void setPetFormatUpDown(TowerDPetVO _tvo)
        {
            setPetFormatUpDownCH(_tvo);
        }

        /// <summary>
        /// Works as a toggle. An entry already in the formation is removed and reset to slot 0
        /// without lead. Otherwise it goes into the lowest free slot among 1, 2 and 3; for example,
        /// with slots 1 and 3 taken it lands in 2. When all three are taken, a system tip is shown
        /// and nothing changes.
        /// </summary>
        void setPetFormatUpDownCH(TowerDPetVO _tvo)
        {
            bool has1 = listPetFormat.ContainsKey(1);
            bool has2 = listPetFormat.ContainsKey(2);
            bool has3 = listPetFormat.ContainsKey(3);
            if (_tvo != null)
            {
                foreach (int key in listPetFormat.Keys)
                {
                    if (listPetFormat[key] == _tvo)
                    {
                        _tvo.positionDespair = 0;
                        _tvo.isLead = false;
                        listPetFormat.Remove(key);
                        if (onPetValueChanged != null)
                            onPetValueChanged(_tvo);
                        // Returning right after Remove also ends the foreach before the changed
                        // dictionary is enumerated again.
                        return;
                    }
                }
            }

            if (!has1)
            {
                _tvo.positionDespair = 1;
                listPetFormat.Add(1, _tvo);
                if (onPetValueChanged != null)
                    onPetValueChanged(_tvo);
            }
            else if (!has2)
            {
                _tvo.positionDespair = 2;
                listPetFormat.Add(2, _tvo);
                if (onPetValueChanged != null)
                    onPetValueChanged(_tvo);
            }
            else if (!has3)
            {
                _tvo.positionDespair = 3;
                listPetFormat.Add(3, _tvo);
                if (onPetValueChanged != null)
                    onPetValueChanged(_tvo);
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(27042, new string[] { "3" }), false);
            }
        }

        /// <summary>
        /// Called by DataPort when a pet changes. It updates only the first entry with the same id
        /// and raises one event. Mercenary entries use synthetic ids, so they only match a pet that
        /// shares that id.
        /// </summary>
        void ChangePet(User_pet obj)
        {
            for (int i = 0; i < listPet.Count; i++)
            {
                if (listPet[i].pvo.id == obj.id)
                {
                    listPet[i].setData(obj);
                    if (onPetValueChanged != null)
                        onPetValueChanged(listPet[i]);
                    return;
                }
            }
        }

        void ChangeRide(User_ride obj)
        {
            for (int i = 0; i < listRide.Count; i++)
            {
                if (listRide[i].pvo.id == obj.id)
                {
                    listRide[i].setData(obj);
                    if (onRideValueChanged != null)
                        onRideValueChanged(listRide[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Keeps only formation entries with a nonzero slot, in dictionary order rather than slot
        /// order.
        /// </summary>
        public List<TowerDPetVO> GetListPetPositionVO()
        {

            var listIn = new List<TowerDPetVO>();
            foreach (int key in towerFormat.Keys)
            {
                if (towerFormat[key].positionDespair != 0)
                {
                    listIn.Add(towerFormat[key]);
                }
            }
            return listIn;
        }

        public TowerDPetVO GetPetBuyID(int id)
        {
            for (int i = 0; i < listPet.Count; i++)
            {
                if (listPet[i].pvo.id == id)
                    return listPet[i];
            }
            return null;
        }

        public List<TowerDPetVO> GetPetAllMy()
        {
            return listPet.FindAll(p => p.soldiers == null);
        }
        public List<TowerDPetVO> GetPetAllSoldiers()
        {
            return listPet.FindAll(p => p.soldiers != null);
        }

        public List<TowerDRideVO> GetRideAll()
        {
            // Returns the internal list itself, so callers see later changes and can alter it.
            return listRide;
        }

        /// <summary>
        /// 获取出战的那个坐骑
        /// </summary>
        /// <returns></returns>
        public TowerDRideVO GetRideFormat()
        {
            for (int i = 0; i < listRide.Count; i++)
            {
                if (listRide[i].positionDespair)
                    return listRide[i];
            }
            return null;
        }

        public TowerDRideVO GetRideBaseID(int id)
        {
            for (int i = 0; i < listRide.Count; i++)
            {
                if (listRide[i].pvo.BaseRide.id == id)
                    return listRide[i];
            }
            return null;
        }

        /// <summary>
        /// Flips the given ride, then unequips every other ride, so at most one ride is equipped
        /// afterwards. Toggling the equipped ride leaves none equipped.
        /// </summary>
        public void setRideFormatUpDown(TowerDRideVO _tvo)
        {
            _tvo.positionDespair = !_tvo.positionDespair;

            for (int i = 0; i < listRide.Count; i++)
            {
                if (listRide[i] != _tvo && listRide[i].positionDespair)
                {
                    listRide[i].positionDespair = false;
                }
            }

            if (onRideValueChanged != null)
                onRideValueChanged(_tvo);
        }

        /// <summary>
        /// Clears the lists and map, drops all subscribers and detaches from DataPort. It then
        /// releases the static instance so the next constructor can register itself.
        /// </summary>
        public void remove()
        {
            listPet.Clear();
            listRide.Clear();
            listPetFormat.Clear();

            onRideValueChanged = null;
            onPetValueChanged = null;

            DataPort.pet.onValueChanged -= ChangePet;
            DataPort.ride.onValueChanged -= ChangeRide;

            instance = null;
        }
    }


}
