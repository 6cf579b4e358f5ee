/*
 * Shows one battle role in the bottom bar: head icon, career badge, hp bar, death marker and a
 * shared change cooldown. SetData stores the role data, activates the cell and draws icon, career
 * and hp once. Update then redraws hp and cooldown every frame while data is set. A click asks
 * FightChangePlay to switch control to this role's eid.
 */
using UnityEngine;
using DB;
using Battle;
using UnityEngine.UI;
namespace ChangePlay
{
    public class RoleCell : MonoBehaviour
    {

        [SerializeField]
        Image imgHp;
        [SerializeField]
        Image imgRole;
        [SerializeField]
        Image imgCareer;

        [SerializeField]
        Sprite[] sprCreers;

        [SerializeField]
        Image imgMask;
        [SerializeField]
        Text txtCd;

        [SerializeField]
        GameObject die;
        FightRoleVo data;
        public void SetData(FightRoleVo data)
        {
            this.data = data;
            gameObject.SetActive(true);
            ViewIcon();
            ViewCareer();
            ViewHp();
        }

        private void ViewIcon()
        {
            string rul = "icon/head";
            string name = data.name.ToLower();
            // A name containing "_1" loses its last two characters, so "abc_1" loads the head
            // sprite "abc" from the icon/head bundle.
            if (name.Contains("_1"))
                name = name.Remove(name.Length - 2);
            imgRole.sprite = LoadManager.GetBundleAsset<Sprite>(rul, name);
        }
        private void ViewCareer()
        {
            // career is 1-based: career 1 picks sprCreers[0].
            imgCareer.sprite = sprCreers[data.career - 1];
        }

        private void ViewHp()
        {
            imgHp.fillAmount = data.hp / data.maxHp;
            die.SetActive(isDie);
        }
        void ViewCd()
        {
            if (isDie)
            {
                txtCd.text = string.Empty;
                imgMask.fillAmount = 1;
                return;
            }
            // The "0" format rounds the cooldown, so any value under 0.5 prints as "0" and is
            // shown as blank text.
            string cds = FightChangePlay.I.cd.ToString("0");
            if (cds.Equals("0"))
                cds = string.Empty;
            txtCd.text = cds;
            // The mask fill is the cooldown over 3, so a cooldown of 1.5 fills half the mask.
            imgMask.fillAmount = FightChangePlay.I.cd / 3;
        }
        /// <summary>
        /// A cell with no data counts as dead, and so does a role at exactly 0 hp.
        /// </summary>
        bool isDie
        {
            get
            {
                if (data == null)
                    return true;
                return data.hp == 0;
            }
        }
        /// <summary>
        /// The cooldown is only drawn here, so it first appears on the frame after SetData.
        /// </summary>
        private void Update()
        {
            if (data != null)
            {
                ViewHp();
                ViewCd();
            }
        }

        public void OnClick()
        {
            FightChangePlay.I.Change(data.eid, false);
        }
    }

}
