/*
 * Replaces a Simple Image's four-vertex quad with the sprite's own mesh, so the drawn shape
 * follows the sprite outline instead of its rectangle. ModifyMesh maps each sprite vertex from the
 * sprite's bounds into the RectTransform's rect. It keeps the sprite's UVs and triangle indices
 * and rebuilds the VertexHelper from them.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    ///   <para>Add this as a component to a Simple Image to fit its mesh to the sprite's polygon outline.</para>
    /// </summary>
    [AddComponentMenu("UI/Effects/PolygonImage", 16), RequireComponent(typeof(Image))]
    public class PolygonImage : BaseMeshEffect
    {
        private RectTransform rectTransform;

        private Image image;

        /// <summary>
        /// Scratch values shared by all instances and reused on every call.
        /// </summary>
        private static Vector3[] fourCorners = new Vector3[4];

        private static UIVertex vertice;

        protected PolygonImage()
        {
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.isActiveAndEnabled)
            {
                return;
            }

            if (this.rectTransform == null)
            {
                this.rectTransform = GetComponent<RectTransform>();
            }

            if (this.image == null)
            {
                this.image = GetComponent<Image>();
            }

            if (image.type != Image.Type.Simple)
            {
                return;
            }

            //获取Image中的源素材
            Sprite sprite = image.overrideSprite;
            // No sprite means nothing to map. Six indices are two triangles, the plain rectangle,
            // which the default quad already draws.
            if (sprite == null || sprite.triangles.Length == 6)
            {
                return;
            }

            // Anything other than the single quad of a Simple Image is left alone.
            if (vh.currentVertCount != 4)
            {
                return;
            }

            this.rectTransform.GetLocalCorners(fourCorners);
            var vertCount = sprite.vertices.Length;

            //顶点列表
            List<UIVertex> newVertices = new List<UIVertex>(vertCount);

            var spriteBoundsCenter = (Vector2)sprite.bounds.center;
            Vector2 size = new Vector2(1f / sprite.bounds.size.x, 1f / sprite.bounds.size.y);
            for (int i = 0; i < vertCount; i++)
            {
                // Normalises the vertex to 0..1 across the sprite bounds. Example: with bounds
                // centre 0 and width 2, vertex x -1 gives (-1-0)*0.5+0.5 = 0, the left edge.
                float xFactor = (sprite.vertices[i].x - spriteBoundsCenter.x) * size.x + 0.5f;
                float yFactor = (sprite.vertices[i].y - spriteBoundsCenter.y) * size.y + 0.5f;

                // GetLocalCorners puts bottom-left at index 0 and top-right at index 2, so the
                // factors stretch the shape across the rect.
                vertice.position = new Vector2(Mathf.Lerp(fourCorners[0].x, fourCorners[2].x,
                                                          xFactor),
                                               Mathf.Lerp(fourCorners[0].y, fourCorners[2].y, yFactor));
                // Every vertex takes the Image colour.
                vertice.color = image.color;
                vertice.uv0 = sprite.uv[i];

                newVertices.Add(vertice);
            }

            var triangleCount = sprite.triangles.Length;

            //三角形索引
            List<int> newTriangles = new List<int>(triangleCount);
            for (int i = 0; i < triangleCount; i++)
            {
                newTriangles.Add(sprite.triangles[i]);
            }

            //设置参数
            vh.Clear();

            // The indices refer to newVertices by position, which lines up because both lists
            // follow the sprite's arrays in order.
            vh.AddUIVertexStream(newVertices, newTriangles);
        }
    }
}
