/*
 * Edits a tower formation. Placed units are TowerDPetVO entries in towerFormat, each holding its
 * slot number in positionDespair, and the mount is a single TowerDRideVO. Creating a manager
 * registers it as instance and subscribes it to DataPort.pet.eventStateChange, so remove should be
 * called when done; addFormat then loads a saved formation. AddToPosition, AddToMiddle and
 * inPositionLead all find occupants with isPetInPosition and placed units with ExistPetInPosition.
 * Changes are reported through onPetValueChanged and onRideValueChanged, and most readers create
 * an empty towerFormat when it is null.
 */
using System.Collections.Generic;

namespace TowerD
{
    /// <summary>
    /// Holds the formation being edited: placed units, with positions from 1 to
    /// maxPetPositionCount, plus at most one mount.
    /// </summary>
    public class TowerDVoManage
    {

        /// <summary>
        /// Entries are kept in placement order, not slot order; each entry's slot is its
        /// positionDespair.
        /// </summary>
        public List<TowerDPetVO> towerFormat;
        /// <summary>
        /// Null when no mount is set.
        /// </summary>
        public TowerDRideVO towerRideVO;
        public System.Action<TowerDPetVO> onPetValueChanged;
        public System.Action<TowerDRideVO> onRideValueChanged;
        /// <summary>
        /// A single static instance; the newest manager replaces it, and remove clears it.
        /// </summary>
        public static TowerDVoManage instance;
        public TowerDVoManage()
        {
            // Detaches the previous manager's handler, so only the newest manager reacts to pet
            // changes.
            if (instance != null)
            {
                DataPort.pet.eventStateChange -= instance.onPetStateChange;
            }
            instance = this;
            initEvent();
        }
        /// <summary>
        /// Unsubscribes this manager and sets instance to null, even if a newer manager has taken
        /// it.
        /// </summary>
        public void remove()
        {
            DataPort.pet.eventStateChange -= onPetStateChange;
            instance = null;
        }
        /// <summary>
        /// Resets the formation and rebuilds it from the saved entries in order.
        /// </summary>
        public void addFormat(TowerD_FormatVo _vo)
        {
            // AddToPosition reassigns slots in list order, so each entry lands in the first slot
            // still free at its turn. The mount is set without raising onRideValueChanged.
            towerFormat = new List<TowerDPetVO>();
            towerRideVO = null;
            if (_vo != null)
            {
                for (int i = 0; i < _vo.listPet.Count; i++)
                {
                    AddToPosition(_vo.listPet[i]);
                }
                if (_vo.rideVO != null)
                {
                    towerRideVO = setToRide(_vo.rideVO);
                }
            }
        }
        void initEvent()
        {
            // This subscription is removed in remove or when a newer manager replaces this one.
            DataPort.pet.eventStateChange += onPetStateChange;
        }
        void onPetStateChange(User_pet obj)
        {
            // Only the first placed entry with a matching id is updated and reported.
            for (int i = 0; i < towerFormat.Count; i++)
            {
                if (towerFormat[i].pvo.id == obj.id)
                {
                    towerFormat[i].setData(obj);
                    if (onPetValueChanged != null)
                    {
                        onPetValueChanged(towerFormat[i]);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Returns at most one entry: the first whose unit has islead. Entries with a null unit are
        /// passed over.
        /// </summary>
        public List<TowerDPetVO> GetLeadPetsAndIsFight(bool isEx = true)
        {
            List<TowerDPetVO> listP = new List<TowerDPetVO>();
            User_pet v;
            User_guild_mercenary u;
            for (int i = 0; i < towerFormat.Count; i++)
            {
                // isSoldiers decides which record holds islead: pvo for pets, soldiers for
                // mercenaries.
                if (!towerFormat[i].isSoldiers)
                {
                    v = towerFormat[i].pvo;
                    if (v != null)
                    {
                        if (v.islead == true)
                        {
                            listP.Add(towerFormat[i]);
                            break;
                        }
                    }
                }
                else
                {
                    u = towerFormat[i].soldiers;
                    if (u != null)
                    {
                        if (u.islead == true)
                        {
                            listP.Add(towerFormat[i]);
                            break;
                        }
                    }
                }
            }

            return listP;
        }
        /// <summary>
        /// Wraps the mount without marking it as equipped; PutOnRide sets those flags.
        /// </summary>
        public TowerDRideVO setToRide(User_ride a)
        {
            return new TowerDRideVO(a);
        }
        /// <summary>
        /// Creates towerFormat if needed. Returns false only when the saved-slot branch finishes
        /// its loop without placing anything.
        /// </summary>
        public bool AddToPosition(TowerDPetVO a)
        {
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            // A unit already placed is left as it is, and true is still returned.
            if (!ExistPetInPosition(a))
            {
                // A pet that already has a saved slot goes to the first free slot; if the
                // formation is full, a non-lead unit's position is set to its own slot.
                if (a.pvo.positiondesp != 0)
                {
                    for (int i = 0; i < DataPort.pet.maxPetPositionCount; i++)
                    {
                        TowerDPetVO b = isPetInPosition(i + 1);
                        if (towerFormat.Count >= DataPort.pet.maxPetPositionCount)
                        {
                            if (b != null && b.isLead == false)
                            {
                                // Here the occupant's slot is set to the number it already has,
                                // and a is reset to slot 0 and not added to towerFormat, yet true
                                // is returned.
                                b.positionDespair = i + 1;
                                a.positionDespair = 0;
                                return true;
                            }
                        }
                        else
                        {
                            if (b == null)
                            {
                                a.positionDespair = i + 1;
                                // Unlike the unplaced branch below, this branch does not raise
                                // onPetValueChanged.
                                towerFormat.Add(a);
                                return true;
                            }
                            if (b.isLead == false)
                            {
                                b.positionDespair = i + 1;
                                a.positionDespair = 0;
                                continue;
                            }
                        }
                    }
                    return false;
                }
                // An unplaced unit goes into the first empty slot while there is room. When
                // nothing is free, true is still returned.
                for (int j = 0; j < DataPort.pet.maxPetPositionCount; j++)
                {
                    TowerDPetVO c = isPetInPosition(j + 1);
                    // Example: with a maximum of 5 and slots 1 and 2 taken, slot 3 is chosen and
                    // reported to onPetValueChanged.
                    if (c == null && towerFormat.Count < DataPort.pet.maxPetPositionCount)
                    {
                        a.positionDespair = j + 1;
                        towerFormat.Add(a);
                        if (onPetValueChanged != null)
                        {
                            onPetValueChanged(a);
                        }
                        return true;
                    }
                }
            }
            return true;

        }
        /// <summary>
        /// Reassigns the slots of the first entries, fanning out from the middle. It never adds
        /// entries and always returns true.
        /// </summary>
        public bool AddToMiddle(int total)
        {
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            for (int i = 0; i < total; i++)
            {
                // The loop never changes Count, so these guards let it run only when Count is
                // below both total and the maximum, and then for at most Count entries.
                if (towerFormat.Count >= DataPort.pet.maxPetPositionCount)
                {
                    return true;
                }
                if (towerFormat.Count >= total)
                {
                    return true;
                }
                if (i >= towerFormat.Count)
                {
                    return true;
                }

                // Slots fan out from the middle, e.g. with max 5: i=0 gives 3, 1 gives 3, 2 gives
                // 4, 3 gives 2, 4 gives 5.
                int num = (DataPort.pet.maxPetPositionCount / 2) + 1 + (i / 2 * (i % 2 == 0 ? 1 : -1));

                // A slot outside 1 to maxPetPositionCount is skipped for that i.
                if (num > 0 && num <= DataPort.pet.maxPetPositionCount)
                {
                    TowerDPetVO c = isPetInPosition(num);
                    if (c == null)
                    {
                        // towerFormat[i] needs at least i+1 entries; the index check above stops
                        // the loop once i reaches Count.
                        c = towerFormat[i];
                        c.positionDespair = num;
                    }
                    else
                    {
                        // A lead occupant keeps its slot, and towerFormat[i] keeps its old one.
                        if (c.isLead)
                        {
                            continue;
                        }                          //主角位不替换。
                        // Otherwise towerFormat[i] takes slot num, and the occupant c keeps that
                        // same number.
                        towerFormat[i].positionDespair = num;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Places a unit in the middle slot, first removing the current occupant unless that
        /// occupant is the lead.
        /// </summary>
        public bool inPositionLead(TowerDPetVO a)
        {
            // Returns true without any change when a is already placed or its pvo.positiondesp is
            // 0.
            bool flag = true;
            if (!ExistPetInPosition(a))
            {
                if (a.pvo.positiondesp != 0)
                {
                    // The middle slot is maxPetPositionCount / 2 + 1 in integer division, e.g. 3
                    // for 5 slots and also 3 for 4.
                    TowerDPetVO c = isPetInPosition(DataPort.pet.maxPetPositionCount / 2 + 1);
                    if (c != null)
                    {
                        if (c.isLead)
                        {
                            // The lead is never displaced: a system tip is shown and false is
                            // returned.
                            DataPort.tip.ViewSys(Language.Get("1122"));
                            return false;
                        }
                        // Frees the middle slot first, so AddToPosition can use it when no lower
                        // slot is free.
                        RemoveFormPosition(c.pvo);
                    }
                    if (!AddToPosition(a))
                    {
                        flag = false;
                    }
                    else if (ExistPetInPosition(a))
                    {
                        // AddToPosition can return true without adding a, so membership is checked
                        // before moving it. For example, with slot 1 free, a lands in slot 1 and
                        // is then moved to the middle slot.
                        a.positionDespair = DataPort.pet.maxPetPositionCount / 2 + 1;
                    }
                }
            }
            return flag;
        }
        public bool RemoveFormPosition(User_pet uPet)
        {
            // Returns false when no entry has that pet id. Remaining entries keep their slots, so
            // the freed slot stays empty.
            bool a = false;
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            for (int i = 0; i < towerFormat.Count; i++)
            {
                if (uPet.id == towerFormat[i].pvo.id)
                {
                    // Only the first match by pet id is removed; mercenaries are matched by their
                    // composed id.
                    towerFormat.Remove(towerFormat[i]);
                    a = true;
                    break;
                }
            }

            return a;
        }

        /// <summary>
        /// Builds fresh wrappers for every owned pet on each call, in DataPort.pet.allPet order.
        /// </summary>
        public List<TowerDPetVO> GetPetAllMy()
        {
            List<TowerDPetVO> list = new List<TowerDPetVO>();
            List<User_pet> allPet = DataPort.pet.allPet;
            for (int i = 0; i < allPet.Count; i++)
            {
                list.Add(new TowerDPetVO(allPet[i]));
            }
            return list;
        }
        public List<TowerDPetVO> GetPetAllSoldiers()
        {
            List<TowerDPetVO> list = new List<TowerDPetVO>();
            // Returns an empty list when there is no own mercenary record or that record has no
            // userInfo.
            User_guild_mercenary userMy = DataPort.guild.GetMercenaryMy();
            if (userMy != null)
            {
                if (userMy.userInfo != null)
                {
                    List<User_guild_mercenary> listData = userMy.userInfo.mercenary;
                    for (int i = 0; i < listData.Count; i++)
                    {
                        list.Add(new TowerDPetVO(listData[i]));
                    }
                }

            }

            return list;
        }

        public List<TowerDPetVO> GetPetAllFightWarn()
        {
            List<TowerDPetVO> listPet = GetPetAllMy();
            // Sorts by FightPower, highest first. List.Sort is not stable, so pets with equal
            // power can come out in any order.
            listPet.Sort(delegate (TowerDPetVO a, TowerDPetVO b)
            {
                if (a.pvo.FightPower > b.pvo.FightPower)
                {
                    return -1;
                }
                if (a.pvo.FightPower < b.pvo.FightPower)
                {
                    return 1;
                }
                return 0;
            });
            return listPet;
        }
        public List<TowerDPetVO> GetListPetPositionVO()
        {
            // Returns the live list, so caller changes alter the formation. It can be null before
            // anything has created it.
            return towerFormat;
        }
        public List<TowerDPetVO> GetListPetPreview()
        {
            // Builds a list of at most one entry. Entries with a soldiers value are judged by the
            // mercenary's islead, and the others by pvo.
            List<TowerDPetVO> list = new List<TowerDPetVO>();
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            for (int i = 0; i < towerFormat.Count; i++)
            {
                // Stops at the first lead found, or at the first entry missing its unit.
                if (towerFormat[i].soldiers == null)
                {
                    if (towerFormat[i].pvo == null)
                    {
                        break;
                    }
                    if (towerFormat[i].pvo.islead)
                    {
                        list.Add(towerFormat[i]);
                        break;
                    }
                }
                else
                {
                    if (towerFormat[i].soldiers == null)
                    {
                        break;
                    }
                    if (towerFormat[i].soldiers.islead)
                    {
                        list.Add(towerFormat[i]);
                        break;
                    }
                }
            }
            return list;
        }
        public List<User_pet> GetListPetPositionUserPet()
        {
            List<User_pet> list = new List<User_pet>();
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            for (int i = 0; i < towerFormat.Count; i++)
            {
                // Adds one pvo per entry in towerFormat order, so indexes match the formation.
                list.Add(towerFormat[i].pvo);
            }
            return list;
        }
        /// <summary>
        /// The number of entries, which equals the number of occupied slots when every entry holds
        /// a distinct slot.
        /// </summary>
        public int GetListPetPositionNum()
        {
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            return towerFormat.Count;
        }
        public int GetListPetPositionNumEmpty()
        {
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            // The number of free slots; it goes negative if the formation ever exceeds the
            // maximum.
            return DataPort.pet.maxPetPositionCount - towerFormat.Count;
        }

        /// <summary>
        /// Returns at most the first entry whose pvo.islead is set. Only pvo is read, never
        /// soldiers.
        /// </summary>
        public List<TowerDPetVO> GetListMaster()
        {
            List<TowerDPetVO> list = new List<TowerDPetVO>();
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            for (int i = 0; i < towerFormat.Count; i++)
            {
                if (towerFormat[i].pvo.islead)
                {
                    list.Add(towerFormat[i]);
                    break;
                }
            }
            return list;
        }
        public List<TowerDRideVO> GetRideAll()
        {
            List<TowerDRideVO> list = new List<TowerDRideVO>();
            // Creates a new wrapper for each mount in DataPort._ride.ride on every call.
            for (int i = 0; i < DataPort._ride.ride.Count; i++)
            {
                list.Add(new TowerDRideVO(DataPort._ride.ride[i]));
            }
            return list;
        }
        /// <summary>
        /// Any mount already equipped is cleared first, so only one mount is ever marked equipdesp.
        /// </summary>
        public bool PutOnRide(User_ride _vo)
        {
            // The old mount's flags are cleared without an onRideValueChanged call; only the new
            // mount is reported.
            if (towerRideVO != null)
            {
                towerRideVO.pvo.equipdesp = false;
                towerRideVO.positionDespair = false;
                towerRideVO = null;
            }
            // The new mount is set even when it is the one already equipped, and true is always
            // returned.
            towerRideVO = setToRide(_vo);
            towerRideVO.pvo.equipdesp = true;
            towerRideVO.positionDespair = true;
            if (onRideValueChanged != null)
            {
                onRideValueChanged(towerRideVO);
            }
            return true;
        }
        /// <summary>
        /// Removes whichever mount is equipped, and returns true even when RemoveEquipInPosition
        /// declines.
        /// </summary>
        public bool TakeOffRide(User_ride _vo)
        {
            RemoveEquipInPosition();
            return true;
        }
        public bool ExistEquip(User_ride _vo)
        {
            // Matches by mount id, so a different wrapper of the same mount counts as equipped.
            return towerRideVO != null && towerRideVO.pvo.id == _vo.id;
        }
        public bool RemoveEquipInPosition()
        {
            // A mount whose ownerpetid is nonzero is never removed, and false is returned for it.
            if (towerRideVO != null && towerRideVO.pvo.ownerpetid == 0)
            {
                towerRideVO.pvo.equipdesp = false;
                towerRideVO.positionDespair = false;
                towerRideVO = null;
                if (onRideValueChanged != null)
                {
                    // Listeners receive null here, since towerRideVO was just cleared.
                    onRideValueChanged(towerRideVO);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the first entry at the given slot, or null when the slot is empty.
        /// </summary>
        public TowerDPetVO isPetInPosition(int _position)
        {
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            for (int i = 0; i < towerFormat.Count; i++)
            {
                // Compares slot numbers only, so the order of the list does not affect the result.
                if (towerFormat[i].positionDespair == _position)
                {
                    return towerFormat[i];
                }
            }
            return null;
        }
        public bool ExistPetInPosition(TowerDPetVO _uPet)
        {
            if (towerFormat == null)
            {
                towerFormat = new List<TowerDPetVO>();
            }
            for (int i = 0; i < towerFormat.Count; i++)
            {
                // Identity is pvo.id rather than the wrapper object, so a fresh TowerDPetVO for an
                // already placed pet counts as placed.
                if (towerFormat[i].pvo.id == _uPet.pvo.id)
                {
                    return true;
                }
            }
            return false;
        }
        public TowerDRideVO isEquipInPosition()
        {
            // The current mount, or null when none is set.
            return towerRideVO;
        }
    }

}
