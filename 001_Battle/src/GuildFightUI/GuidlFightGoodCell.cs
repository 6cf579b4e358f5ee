/*
 * Three small behaviours for guild fight cells. GuidlFightGoodCell shows a pet name and passes the
 * data to its icon. GuildFightAwardCell titles a level range and lists its rewards. GuildFightEFF
 * spawns one copy of an effect prefab under itself.
 */
using UnityEngine;
using UnityEngine.UI;
using M;
using DB;

namespace GuildFightUI
{
    public class GuidlFightGoodCell : MonoBehaviour
    {
        [SerializeField] private GuildFightPetCell iconParent;
        [SerializeField] private Text txtName;

        private GuildFightPetVO data;
        void Start()
        {

        }

        public void setData(GuildFightPetVO _data)
        {
            // Redraws right away, so the name and icon always match the last data passed in.
            data = _data;
            updataUI();
        }

        private void updataUI()
        {
            txtName.text = data.name;
            iconParent.setData(data);
        }
    }

    public class GuildFightAwardCell : MonoBehaviour
    {
        [SerializeField] private LanguageLabel txt_title;
        [SerializeField] private CellItemList viewAward;
        private Base_guild_fight_award data;
        void Start()
        {

        }


        public void setData(Base_guild_fight_award _data)
        {
            data = _data;
            updataUI();
        }

        private void updataUI()
        {
            // A null award leaves the title and item list as they were.
            if (data == null)
            {
                return;
            }
            // Equal bounds use the single-level text, e.g. 5 to 5. Bounds of 3 to 7 use the
            // two-value text.
            if(data.minlv==data.maxlv)
            {
                txt_title.text = Language.Get(23227, new string[] { data.minlv.ToString() });
            }else
            {
                txt_title.text = Language.Get(23228, new string[] { data.minlv.ToString(), data.maxlv.ToString() });
            }

            viewAward.reloadType = 0;
            viewAward.setData(data.award,',',true,true,true);
        }
    }

    public class GuildFightEFF : MonoBehaviour
    {
        [SerializeField]
        private GameObject effRES;
        private GameObject eff;
        void Start()
        {
            // The null check keeps it to one effect per component. Passing false to SetParent
            // keeps the prefab's local transform values under the new parent.
            if(eff==null)
            {
                eff = Instantiate(effRES);
                eff.transform.SetParent(transform, false);              
            }
        }
    }
}
