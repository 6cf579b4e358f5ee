/*
 * Holds the list of graphics that ColorButton tints together.
 */
using UnityEngine;

namespace DORVILIO.UI
{
    public class TargetImages : MonoBehaviour
    {
        public UnityEngine.UI.Graphic[] imgs;
    }
}
