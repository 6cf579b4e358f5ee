namespace UnityEngine.UI
{
    /// <summary>
    /// Empty graphic that draws nothing but still receives raycasts
    /// </summary>
    public class Empty4Raycast : MaskableGraphic
    {
        /// <summary>
        /// No legacy mesh generation, so only OnPopulateMesh builds the (empty) mesh.
        /// </summary>
        protected Empty4Raycast()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // No vertices are drawn, but the graphic still takes part in raycasts.
            toFill.Clear();
        }
    }
}
