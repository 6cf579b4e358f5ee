/*
 * Shows the first num objects in tips and hides the rest; for example, num = 2 with four tips
 * shows indices 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerD
{
    public class TowerDMask : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] tips;

        private void Start()
        {

        }

        public void setTipsNum(int num)
        {
            for (int i = 0; i < tips.Length; i++)
            {
                tips[i].gameObject.SetActive(i < num);
            }
        }
    }
}
