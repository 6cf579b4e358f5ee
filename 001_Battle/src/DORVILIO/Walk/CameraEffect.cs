/*
 * Passes this camera's rendered image through the mat material each frame, and runs no Blit when
 * mat is unset.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    public class CameraEffect : MonoBehaviour
    {
        public Material mat;
        private void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            #region 绘制
            if (mat)
            {
                Graphics.Blit(src, dest, mat);
            }
            #endregion
        }
    }
}
