/*
 * Holds the data objects for tower setup and the tower ranking. TowerRankVO fills a list of
 * RankingVo from a server reply that may be an array or a single object, then sorts it by rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DB;

namespace TowerUI{
    /// <summary>
    /// 爬塔布防VO
    /// </summary>
    public class TowerPetVO{
   
        public User_pet pvo;
        public int positionTower; //0=不出战 1=出战
        public TowerPetVO(User_pet _vo){
            pvo=_vo;
            // The deployment flag is copied only here; setData replaces pvo but keeps this value.
            positionTower=pvo.positionTower;
        }

        public void setData(User_pet _vo){
            pvo=_vo;
        }
    
    }

    /// <summary>
    /// 排行VO
    /// </summary>
    public class RankingVo{
        public int rank;
        public int maxLayer;
        public int fight;
        public string name;
        public int lv;

        public RankingVo(JsonData _data){
            setData(_data);
        }
        /// <summary>
        /// Placeholder entry for a rank with no data: zero values and name text 27040.
        /// </summary>
        public RankingVo(int _rank){
            rank=_rank;
            maxLayer=0;
            fight=0;
            name=Language.Get(27040);
            lv=0;
        }

        public void setData(JsonData _data){
            rank=(int)_data["rank"];
            maxLayer=(int)_data["maxLayer"];
            fight=(int)_data["fight"];
            name=(string)_data["name"];
            lv=(int)_data["lv"];
        }
    }


    public class TowerRankVO{
        public List<RankingVo> list=new List<RankingVo>();
        public int timeReresh=0;

        public TowerRankVO(){
  
        }
        /// <summary>
        /// Clears the old list before adding, so each reply replaces the ranking entirely.
        /// </summary>
        public void setData(JsonData jsd){
            list.Clear();
            if(jsd.IsArray){
                for(int i=0;i<jsd.Count;i++){
                    addList(jsd[i]);
                }
            
            }else{
                addList(jsd);
            }
            // Sorted so rank 1 comes first: 10000 / rank drops quickly with rank, and the higher
            // fight breaks ties of that value. Example: rank 1 scores 10000, rank 2
            // scores 5000. A rank of 0 gives infinity and sorts to the top.
            list.Sort((RankingVo a,RankingVo b) => {
                if (soft(a.rank,0) > soft(b.rank,0)) {
                    return -1;
                }else if (soft(a.rank, 0) < soft(b.rank,0)) {
                    return 1;
                }
                return b.fight.CompareTo(a.fight);
            });

        }
        /// <summary>
        /// Every call here passes 0 for fight, so only the rank term affects the result.
        /// </summary>
        private float soft(int rank, int fight) {
            return 10000f/ rank+ fight/1000000f;

        }
        private void addList(JsonData jsd){
            list.Add(new RankingVo(jsd));
        }
    }

    /// <summary>
    /// 爬塔坐骑布防VO
    /// </summary>
    public class TowerRideVO{
        public User_ride pvo;
        public bool positionTower;
        public TowerRideVO(User_ride _vo){
            pvo=_vo;
            // Copied once from equipTower; setData does not refresh it.
            positionTower=pvo.equipTower;
        }
        public void setData(User_ride _vo){
            pvo=_vo;
        }
    }


}
