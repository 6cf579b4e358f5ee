/*
 * Holds serialized references to an icon parent and two text labels; its Start and Update do
 * nothing.
 */
using UnityEngine;

using UnityEngine.UI;

namespace GetWayTo
{
    public class GetWayCellItem : MonoBehaviour
    {
        [SerializeField]
        GameObject icoParent;
        [SerializeField]
        Text txt_name;

        [SerializeField]
        Text txt_info;

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
