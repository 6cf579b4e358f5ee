/*
 * Holds the tower screen's data: VO wrappers for every user ride and every pet with a level above
 * zero, plus a dictionary from formation slot to deployed pet. The constructor fills these lists
 * from DataPort and subscribes to DataPort's pet and ride change events. It also publishes itself
 * through the static instance, which stays set until remove() clears everything and unsubscribes.
 * Toggle methods add pets to the lowest free slot or take them out, and they keep at most one ride
 * deployed. Every change is reported through onPetValueChanged or onRideValueChanged.
 */
using System.Collections.Generic;

namespace TowerUI {
    public class TowerVoManage {
        /// <summary>
        /// Set by the first constructor that runs while it is null and reset to null by remove().
        /// </summary>
        public static TowerVoManage instance;

        /// <summary>
        /// 骑宠数据列表
        /// </summary>
        public List<TowerRideVO> listRide = new List<TowerRideVO>();

        /// <summary>
        /// Raised after a ride's deployment is toggled or its data is refreshed from DataPort.
        /// </summary>
        public System.Action<TowerRideVO> onRideValueChanged;

        #region 宠物

        public List<TowerPetVO> listPet = new List<TowerPetVO>();

        /// <summary>
        /// Key is the slot number, starting at 1. towerFormat returns this same dictionary, not a
        /// copy.
        /// </summary>
        private Dictionary<int, TowerPetVO> listPetFormat = new Dictionary<int, TowerPetVO>();

        public Dictionary<int, TowerPetVO> towerFormat {
            get => listPetFormat;
        }

        /// <summary>
        /// Raised when a pet enters or leaves the formation, or when its data is refreshed from
        /// DataPort.
        /// </summary>
        public System.Action<TowerPetVO> onPetValueChanged;

        #endregion

        public TowerVoManage() {
            // If an instance already exists, this object keeps empty lists and no subscriptions,
            // and instance is left unchanged.
            if (instance != null) return;
            instance = this;
            //骑宠 
            List<User_ride> listR = DataPort.ride.GetUserRides(false);
            listRide.Clear();
            for (int i = 0; i < listR.Count; i++) {
                listRide.Add(new TowerRideVO(listR[i]));
            }
            DataPort.ride.onValueChanged += ChangeRide;

            //宠物 
            listPet.Clear();
            List<User_pet> listPe = DataPort.pet.GetAllUserPet().FindAll((User_pet dd) => {
                return dd.lv > 0;
            });
            // listPet was cleared and grows in step with listPe, so listPet[i] is the VO just
            // created for listPe[i].
            for (int i = 0; i < listPe.Count; i++) {
                listPet.Add(new TowerPetVO(listPe[i]));
                if (listPe[i].positionTower != 0) {
                    // If two pets report the same slot, the later one in the list takes it.
                    if (listPetFormat.ContainsKey(listPe[i].positionTower)) {
                        listPetFormat[listPe[i].positionTower] = listPet[i];
                    } else {
                        listPetFormat.Add(listPe[i].positionTower, listPet[i]);
                    }
                }
            }
            DataPort.pet.onValueChanged += ChangePet;
        }

        /// <summary>
        /// 设置宠物出战状态
        /// </summary>
        /// <param name="_tvo"></param>
        public void setPetFormatUpDown(TowerPetVO _tvo) {
            // FIVE uses the five-slot rules, and every other setting uses the three-slot rules.
            if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.THREE) {
                setPetFormatUpDownCH(_tvo);
            } else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.FIVE) {
                setPetFormatUpDownTW(_tvo);
            } else {
                setPetFormatUpDownCH(_tvo);
            }
        }

        /// <summary>
        /// If the pet is already in the formation, it is taken out and its positionTower is set to
        /// 0. Otherwise it goes into the lowest free slot from 1 to 3; for example, with slots 1
        /// and 3 taken it goes into slot 2. Role pets are refused with a tip, and a full formation
        /// shows a tip with "3".
        /// </summary>
        private void setPetFormatUpDownCH(TowerPetVO _tvo) {
            bool hash1 = listPetFormat.ContainsKey(1);
            bool hash2 = listPetFormat.ContainsKey(2);
            bool hash3 = listPetFormat.ContainsKey(3);
            if (_tvo != null) {
                if (_tvo.pvo.IsRole()) {
                    DataPort.tip.ViewSys(Language.Get(27041), false);
                    return;
                }
                // Removing an entry inside this foreach works only because the method returns
                // right after the removal.
                foreach (int k in listPetFormat.Keys) {
                    if (listPetFormat[k] == _tvo) {
                        _tvo.positionTower = 0;
                        listPetFormat.Remove(k);
                        if (onPetValueChanged != null) {
                            onPetValueChanged.Invoke(_tvo);
                        }
                        return;
                    }
                }
            }
            if (!hash1) {
                _tvo.positionTower = 1;
                listPetFormat.Add(1, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else if (!hash2) {
                _tvo.positionTower = 2;
                listPetFormat.Add(2, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else if (!hash3) {
                _tvo.positionTower = 3;
                listPetFormat.Add(3, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else {
                DataPort.tip.ViewSys(Language.Get(27042, new string[] { "3" }), false);
            }
        }
        /// <summary>
        /// Slots 1 to 3 fill the same way as in the three-slot version. Slots 4 and 5 also need the
        /// player's level to reach FormationPosOpenLv for that slot. When slot 4 is free but
        /// locked, the method stops there and does not try slot 5.
        /// </summary>
        private void setPetFormatUpDownTW(TowerPetVO _tvo) {
            bool hash1 = listPetFormat.ContainsKey(1);
            bool hash2 = listPetFormat.ContainsKey(2);
            bool hash3 = listPetFormat.ContainsKey(3);
            bool hash4 = listPetFormat.ContainsKey(4);
            bool hash5 = listPetFormat.ContainsKey(5);
            if (_tvo != null) {
                if (_tvo.pvo.IsRole()) {
                    DataPort.tip.ViewSys(Language.Get(27041), false);
                    return;
                }
                foreach (int k in listPetFormat.Keys) {
                    if (listPetFormat[k] == _tvo) {
                        _tvo.positionTower = 0;
                        listPetFormat.Remove(k);
                        if (onPetValueChanged != null) {
                            onPetValueChanged.Invoke(_tvo);
                        }
                        return;
                    }
                }
            }
            if (!hash1) {
                _tvo.positionTower = 1;
                listPetFormat.Add(1, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else if (!hash2) {
                _tvo.positionTower = 2;
                listPetFormat.Add(2, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else if (!hash3) {
                _tvo.positionTower = 3;
                listPetFormat.Add(3, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else if (hash4 == false) {
                int lv = DataPort.pet.FormationPosOpenLv(4);
                if (lv > DataPort.user.data.lv) {
                    DataPort.tip.ViewSys(Language.Get(27042, new string[] { "3" }), false);
                    return;
                }
                _tvo.positionTower = 4;
                listPetFormat.Add(4, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else if (hash5 == false) {
                int lv = DataPort.pet.FormationPosOpenLv(5);
                if (lv > DataPort.user.data.lv) {
                    DataPort.tip.ViewSys(Language.Get(27042, new string[] { "4" }), false);
                    return;
                }
                _tvo.positionTower = 5;
                listPetFormat.Add(5, _tvo);
                if (onPetValueChanged != null) {
                    onPetValueChanged.Invoke(_tvo);
                }
            } else {
                DataPort.tip.ViewSys(Language.Get(27042, new string[] { "5" }), false);
            }
        }

        /// <summary>
        /// Updates the VO with the same pet id and raises the change event; ids that are not in
        /// listPet are ignored.
        /// </summary>
        private void ChangePet(User_pet obj) {
            for (int i = 0; i < listPet.Count; i++) {
                if (listPet[i].pvo.id == obj.id) {
                    listPet[i].setData(obj);
                    if (onPetValueChanged != null) {
                        onPetValueChanged.Invoke(listPet[i]);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Same as ChangePet, but for rides and onRideValueChanged.
        /// </summary>
        private void ChangeRide(User_ride obj) {
            for (int i = 0; i < listRide.Count; i++) {
                if (listRide[i].pvo.id == obj.id) {
                    listRide[i].setData(obj);
                    if (onRideValueChanged != null) {
                        onRideValueChanged.Invoke(listRide[i]);
                    }
                    return;
                }
            }
        }


        //************    宠物

        /// <summary>
        /// 取列太的出站宠物数据
        /// </summary>
        /// <returns></returns>
        public List<TowerPetVO> GetListPetPositionVO() {
            // Returns a new list of deployed pets, skipping entries whose positionTower is 0. The
            // order follows the dictionary's enumeration, not the slot number.
            List<TowerPetVO> list = new List<TowerPetVO>();
            foreach (int k in towerFormat.Keys) {
                if (towerFormat[k].positionTower != 0) {
                    list.Add(towerFormat[k]);
                }
            }
            return list;
        }

        /// <summary>
        /// Linear search by user pet id; returns null when no pet matches.
        /// </summary>
        public TowerPetVO GetPetBuyID(int id) {
            for (int i = 0; i < listPet.Count; i++) {
                if (listPet[i].pvo.id == id) {
                    return listPet[i];
                }
            }
            return null;
        }

        public List<TowerPetVO> GetPetAll() {
            return listPet;
        }

        public List<TowerRideVO> GetRideAll() {
            return listRide;
        }

        /// <summary>
        /// Returns the first ride whose positionTower is true, or null if no ride is deployed.
        /// </summary>
        public TowerRideVO GetRideFormat() {
            for (int i = 0; i < listRide.Count; i++) {
                if (listRide[i].positionTower) {
                    return listRide[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the base ride id, not on the user ride id.
        /// </summary>
        public TowerRideVO GetRideBaseID(int id) {
            for (int i = 0; i < listRide.Count; i++) {
                if (listRide[i].pvo.BaseRide.id == id) {
                    return listRide[i];
                }
            }
            return null;
        }

        public void setRideFormatUpDown(TowerRideVO _tvo) {
            // Flips the given ride, then clears every other ride, so at most one ride is deployed.
            // Toggling the deployed ride off leaves none deployed.
            _tvo.positionTower = !_tvo.positionTower;

            for (int i = 0; i < listRide.Count; i++) {
                if (listRide[i] != _tvo) {
                    if (listRide[i].positionTower) {
                        listRide[i].positionTower = false;
                    }
                }
            }
            if (onRideValueChanged != null) {
                onRideValueChanged.Invoke(_tvo);
            }
        }

        /// <summary>
        /// Must be called to detach from DataPort's events; clearing instance lets the next
        /// constructor become the shared instance.
        /// </summary>
        public void remove() {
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
