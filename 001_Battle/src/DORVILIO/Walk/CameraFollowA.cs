/*
 * Runs the inherited Style_LRRL3 camera follow every frame.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    public class CameraFollowA : CameraFollow
    {
        #region Unity回调
        private void Update()
        {
            base.Style_LRRL3();
        }
        #endregion
    }
}
