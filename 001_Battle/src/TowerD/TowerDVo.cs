/*
 * Wraps a pet, a guild mercenary or a ride with the formation state that the tower formation
 * screen edits locally before it is saved. A mercenary is given a synthetic User_pet so that lists
 * and lookups can treat it like a pet by pvo.id.
 */
using System;
using UnityEngine;

namespace TowerD
{
    public class TowerDPetVO
    {
        public User_guild_mercenary soldiers;
        public User_pet pvo;
        /// <summary>
        /// Formation slot number; 0 means the entry is not placed in the formation.
        /// </summary>
        public int positionDespair;
        public bool isLead;
        public bool isSoldiers;
        public TowerDPetVO(User_pet _vo)
        {
            this.pvo = _vo;
            this.positionDespair = this.pvo.positiondesp;
            this.isLead = this.pvo.islead;
        }

        /// <summary>
        /// Builds a formation entry for a mercenary. It takes the slot from the player's own
        /// mercenary record only when that record's chooseuid matches this mercenary's uid as a
        /// string; otherwise the slot is 0.
        /// </summary>
        public TowerDPetVO(User_guild_mercenary _vo)
        {
            this.soldiers = _vo;
            User_guild_mercenary u = DataPort.guild.GetMercenaryMy();
            if(u!=null)
            {
                if(u.chooseuid.Equals(soldiers.uid.ToString()))
                {
                    positionDespair = u.pos;
                }
                else
                {
                    positionDespair = 0;
                }
            }
            else
            {
                positionDespair = 0;
            }
            this.isLead = this.soldiers.islead;
            this.isSoldiers = true;
            this.pvo = new User_pet();
            // The id is the decimal digits of uid followed by those of pid: uid 12 and pid 305
            // give 12305. The joined digits must fit in an int for int.Parse to succeed.
            this.pvo.id = int.Parse(soldiers.uid.ToString() + soldiers.pid.ToString());
            this.pvo.pid = soldiers.pid;
            this.pvo.grow = soldiers.grow;
            this.pvo.lv = soldiers.lv;
        }

        /// <summary>
        /// Only the wrapped data is replaced; positionDespair and isLead keep their locally edited
        /// values.
        /// </summary>
        public void setData(User_pet _vo)
        {
            pvo = _vo;
        }
    }
    public class TowerDRideVO
    {
        public User_ride pvo;
        public bool positionDespair;
        public TowerDRideVO(User_ride _vo)
        {
            this.pvo = _vo;
            // True means this ride is the one equipped for the tower.
            this.positionDespair = this.pvo.equipdesp;
        }
        public void setData(User_ride _vo)
        {
            pvo = _vo;
        }
    }

}
