/*
 * Captures the global lightmap and render settings so they can be pushed back later, and applies
 * lightmap textures to the renderers and terrains listed in lightmapInfos. Initialize reads
 * LightmapSettings and RenderSettings into the fields, and LoadSettings and the Reset methods
 * write chosen groups of those fields back to the globals. LoadSettings either replaces the global
 * lightmap array or appends the scene's maps after the existing ones, and in the append case
 * records the start slot in lightmapStartIndex. RemoveAddLightmaps reads that slot to cut the
 * appended block back out, so it only acts after an append by LoadSettings.
 */
using UnityEngine;
using UnityEngine.Rendering;

[System.Serializable]
public class SceneLightMapInfo
{
    /// <summary>
    /// Entries that LoadSettings applies to their renderer or terrain after the global array is
    /// set, on both the replace and the append path.
    /// </summary>
    public LightmapInfo[] lightmapInfos;
    /// <summary>
    /// Texture pairs that LoadSettings turns into LightmapData entries, one per element.
    /// </summary>
    public SceneLightMapData[] sceneLightMaps;
    [SerializeField]
    public LightmapData[] lightmaps;
    public LightmapsMode lightmapsMode;
    public LightProbes lightProbes;
    public Color ambientEquatorColor;
    public Color ambientGroundColor;
    public float ambientIntensity;
    public Color ambientLight;
    public AmbientMode ambientMode;
    public UnityEngine.Rendering.SphericalHarmonicsL2 ambientProbe;
    public float ambientSkyboxAmount;
    public Color ambientSkyColor;
    public Cubemap customReflection;
    public DefaultReflectionMode defaultReflectionMode;
    public int defaultReflectionResolution;
    public float flareFadeSpeed;
    public float flareStrength;
    public bool fog;
    public Color fogColor;
    public float fogDensity;
    public float fogEndDistance;
    public FogMode fogMode;
    public float fogStartDistance;
    public float haloStrength;
    public int reflectionBounces;
    public float reflectionIntensity;
    public Material skybox;

    /// <summary>
    /// Slot in the global lightmap array where LoadSettings appended sceneLightMaps; -1 means no
    /// appended block, which makes RemoveAddLightmaps do nothing.
    /// </summary>
    private int lightmapStartIndex = -1;

    public SceneLightMapInfo() { }

    /// <summary>
    /// Snapshots the current globals so a later Reset restores them; without this call the Reset
    /// methods write back whatever the fields already hold, such as serialized values.
    /// </summary>
    public void Initialize()
    {
        lightmaps = LightmapSettings.lightmaps;
        lightmapsMode = LightmapSettings.lightmapsMode;
        lightProbes = LightmapSettings.lightProbes;
        InitializeRender();
    }

    /// <summary>
    /// Copies the same RenderSettings values that ResetRendering writes back, so the two lists must
    /// stay in step when a setting is added.
    /// </summary>
    public void InitializeRender()
    {
        ambientEquatorColor = RenderSettings.ambientEquatorColor;
        ambientGroundColor = RenderSettings.ambientGroundColor;
        ambientIntensity = RenderSettings.ambientIntensity;
        ambientLight = RenderSettings.ambientLight;
        ambientMode = RenderSettings.ambientMode;
        ambientProbe = RenderSettings.ambientProbe;
        ambientSkyColor = RenderSettings.ambientSkyColor;
        customReflection = RenderSettings.customReflection;
        defaultReflectionMode = RenderSettings.defaultReflectionMode;
        defaultReflectionResolution = RenderSettings.defaultReflectionResolution;
        flareFadeSpeed = RenderSettings.flareFadeSpeed;
        flareStrength = RenderSettings.flareStrength;
        fog = RenderSettings.fog;
        fogColor = RenderSettings.fogColor;
        fogDensity = RenderSettings.fogDensity;
        fogEndDistance = RenderSettings.fogEndDistance;
        fogMode = RenderSettings.fogMode;
        fogStartDistance = RenderSettings.fogStartDistance;
        haloStrength = RenderSettings.haloStrength;
        reflectionBounces = RenderSettings.reflectionBounces;
        reflectionIntensity = RenderSettings.reflectionIntensity;
        skybox = RenderSettings.skybox;
    }

    /// <summary>
    /// Applies the groups chosen by the flags in a fixed order: render settings, then lightmaps
    /// (replace wins over append when both flags are set), then lightmaps mode, then probes. root
    /// is only checked for null and gates the append path.
    /// </summary>
    public void LoadSettings(GameObject root, bool overrideLightmapsMode, bool overrideLightMaps, bool addToLightMap, bool overrideProbes, bool overrideRenders)
    {
        if (overrideRenders)
        {
            ResetRendering();
        }

        if (overrideLightMaps)
        {
            // A null sceneLightMaps leaves the global lightmaps untouched, while an empty array
            // clears them in the else branch below.
            if (sceneLightMaps != null)
            {
                if (sceneLightMaps.Length > 0)
                {
                    // Slot i here matches sceneLightMaps[i], so the stored lightmapIndex values
                    // are used without an offset.
                    LightmapData[] lightmaps = new LightmapData[sceneLightMaps.Length];

                    for (int i = 0; i < sceneLightMaps.Length; i++)
                    {
                        lightmaps[i] = new LightmapData();
                        lightmaps[i].lightmapDir = sceneLightMaps[i].lightmapNear;
                        lightmaps[i].lightmapColor = sceneLightMaps[i].lightmapFar;
                    }

                    LightmapSettings.lightmaps = lightmaps;

                    if (lightmapInfos != null)
                    {
                        for (int i = 0; i < lightmapInfos.Length; i++)
                        {
                            // A renderer takes precedence over a terrain when an entry has both;
                            // entries with neither are skipped.
                            if (lightmapInfos[i].render != null)
                            {
                                lightmapInfos[i].render.lightmapIndex = lightmapInfos[i].lightmapIndex;
                                lightmapInfos[i].render.lightmapScaleOffset = lightmapInfos[i].lightmapScaleOffset;
                                if (lightmapInfos[i].realtimeLightmapIndex != -1)
                                {
                                    // Realtime indices are also used as-is on this path.
                                    lightmapInfos[i].render.realtimeLightmapIndex = lightmapInfos[i].realtimeLightmapIndex;
                                    lightmapInfos[i].render.realtimeLightmapScaleOffset = lightmapInfos[i].realtimeLightmapScaleOffset;
                                }
                            }
                            else if (lightmapInfos[i].terrain != null)
                            {
                                lightmapInfos[i].terrain.lightmapIndex = lightmapInfos[i].lightmapIndex;
                                lightmapInfos[i].terrain.lightmapScaleOffset = lightmapInfos[i].lightmapScaleOffset;
                                if (lightmapInfos[i].realtimeLightmapIndex != -1)
                                {
                                    lightmapInfos[i].terrain.realtimeLightmapIndex = lightmapInfos[i].realtimeLightmapIndex;
                                    lightmapInfos[i].terrain.realtimeLightmapScaleOffset = lightmapInfos[i].realtimeLightmapScaleOffset;
                                }
                            }
                        }
                    }
                }
                else
                {
                    LightmapSettings.lightmaps = new LightmapData[0];
                }
            }
        }
        else if (addToLightMap && sceneLightMaps != null && root != null)
        {
            // Sizes the new array for the existing maps plus the scene's maps; for example 3
            // existing and 2 scene maps give 5 slots.
            LightmapData[] lightmaps = new LightmapData[sceneLightMaps.Length + (LightmapSettings.lightmaps != null ? LightmapSettings.lightmaps.Length : 0)];
            if (LightmapSettings.lightmaps != null)
            {
                if (LightmapSettings.lightmaps != null)
                {
                    // The scene block starts right after the existing maps, at slot 3 in the
                    // example, so the scene maps land at slots 3 and 4.
                    lightmapStartIndex = LightmapSettings.lightmaps.Length;
                }
                for (int i = 0; i < LightmapSettings.lightmaps.Length; i++)
                {
                    lightmaps[i] = LightmapSettings.lightmaps[i];
                }
            }

            for (int i = 0; i < sceneLightMaps.Length; i++)
            {
                int index = lightmapStartIndex + i;
                lightmaps[index] = new LightmapData();
                lightmaps[index].lightmapDir = sceneLightMaps[i].lightmapNear;
                lightmaps[index].lightmapColor = sceneLightMaps[i].lightmapFar;
            }

            // With no scene maps nothing is appended: the start index goes back to -1 and the
            // globals stay unchanged, so a later RemoveAddLightmaps does nothing.
            if (sceneLightMaps.Length == 0)
            {
                lightmapStartIndex = -1;
            }
            else
            {
                LightmapSettings.lightmaps = lightmaps;
                if (lightmapInfos != null)
                {
                    for (int i = 0; i < lightmapInfos.Length; i++)
                    {
                        if (lightmapInfos[i].render != null)
                        {
                            // Stored indices count from the scene's first map, so they are shifted
                            // by the start slot; in the example a stored index 1 becomes 4.
                            lightmapInfos[i].render.lightmapIndex = lightmapInfos[i].lightmapIndex + lightmapStartIndex;
                            lightmapInfos[i].render.lightmapScaleOffset = lightmapInfos[i].lightmapScaleOffset;
                            if (lightmapInfos[i].realtimeLightmapIndex != -1)
                            {
                                // Realtime indices get the same shift as lightmapIndex on this
                                // path.
                                lightmapInfos[i].render.realtimeLightmapIndex = lightmapInfos[i].realtimeLightmapIndex + lightmapStartIndex;
                                lightmapInfos[i].render.realtimeLightmapScaleOffset = lightmapInfos[i].realtimeLightmapScaleOffset;
                            }
                        }
                        else if (lightmapInfos[i].terrain != null)
                        {
                            lightmapInfos[i].terrain.lightmapIndex = lightmapInfos[i].lightmapIndex + lightmapStartIndex;
                            lightmapInfos[i].terrain.lightmapScaleOffset = lightmapInfos[i].lightmapScaleOffset;
                            if (lightmapInfos[i].realtimeLightmapIndex != -1)
                            {
                                lightmapInfos[i].terrain.realtimeLightmapIndex = lightmapInfos[i].realtimeLightmapIndex + lightmapStartIndex;
                                lightmapInfos[i].terrain.realtimeLightmapScaleOffset = lightmapInfos[i].realtimeLightmapScaleOffset;
                            }
                        }
                    }
                }
            }
        }
        // These two apply whichever lightmap branch ran, using the values held in the fields.
        if (overrideLightmapsMode)
        {
            LightmapSettings.lightmapsMode = lightmapsMode;
        }

        if (overrideProbes)
        {
            LightmapSettings.lightProbes = lightProbes;
        }
    }

    /// <summary>
    /// Cuts out the block LoadSettings appended, taking it to still span sceneLightMaps.Length
    /// slots from lightmapStartIndex in the current global array.
    /// </summary>
    public void RemoveAddLightmaps()
    {
        if (lightmapStartIndex != -1)
        {
            // New length is the current count minus the scene's count; for example 7 current and 2
            // scene maps give 5.
            LightmapData[] lightmaps = new LightmapData[(LightmapSettings.lightmaps != null ? LightmapSettings.lightmaps.Length : 0) - (sceneLightMaps != null ? sceneLightMaps.Length : 0)];
            if (LightmapSettings.lightmaps != null)
            {
                // Maps before the appended block keep their slots and maps after it move down by
                // the block's length.
                int end = lightmapStartIndex + sceneLightMaps.Length;
                for (int i = 0; i < lightmaps.Length; i++)
                {
                    // With start 3 and end 5, slots 0 to 2 copy entries 0 to 2 and slots 3 and 4
                    // copy entries 5 and 6.
                    lightmaps[i] = LightmapSettings.lightmaps[i < lightmapStartIndex ? i : i - lightmapStartIndex + end];
                }
            }
            LightmapSettings.lightmaps = lightmaps;
        }
    }

    /// <summary>
    /// Restores all four groups from the fields.
    /// </summary>
    public void Reset()
    {
        Reset(true, true, true, true);
    }

    /// <summary>
    /// Each flag restores one group from the fields on its own; the order is lightmaps, mode,
    /// probes, then render settings.
    /// </summary>
    public void Reset(bool lightmaps, bool lightmapsMode, bool lightProbes, bool rendering)
    {
        if (lightmaps)
        {
            ResetLightmaps();
        }
        if (lightmapsMode)
        {
            ResetLightmapsMode();
        }
        if (lightProbes)
        {
            ResetlLightProbes();
        }
        if (rendering)
        {
            ResetRendering();
        }
    }

    /// <summary>
    /// Replaces the whole global array with the stored one, so any block LoadSettings appended goes
    /// with the rest.
    /// </summary>
    public void ResetLightmaps()
    {
        LightmapSettings.lightmaps = lightmaps;
    }

    public void ResetLightmapsMode()
    {
        LightmapSettings.lightmapsMode = lightmapsMode;
    }

    public void ResetlLightProbes()
    {
        LightmapSettings.lightProbes = lightProbes;
    }

    /// <summary>
    /// LoadSettings also calls this when overrideRenders is set, so render overrides come from
    /// these same fields.
    /// </summary>
    public void ResetRendering()
    {
        RenderSettings.ambientEquatorColor = ambientEquatorColor;
        RenderSettings.ambientGroundColor = ambientGroundColor;
        RenderSettings.ambientIntensity = ambientIntensity;
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.ambientMode = ambientMode;
        RenderSettings.ambientProbe = ambientProbe;
        RenderSettings.ambientSkyColor = ambientSkyColor;
        RenderSettings.customReflection = customReflection;
        RenderSettings.defaultReflectionMode = defaultReflectionMode;
        RenderSettings.defaultReflectionResolution = defaultReflectionResolution;
        RenderSettings.flareFadeSpeed = flareFadeSpeed;
        RenderSettings.flareStrength = flareStrength;
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogEndDistance = fogEndDistance;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogStartDistance = fogStartDistance;
        RenderSettings.haloStrength = haloStrength;
        RenderSettings.reflectionBounces = reflectionBounces;
        RenderSettings.reflectionIntensity = reflectionIntensity;
        RenderSettings.skybox = skybox;
    }

    #region Embeded Class

    [System.Serializable]
    public class SceneLightMapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;

        public SceneLightMapData() { }
    }

    [System.Serializable]
    public class LightmapInfo
    {
        public Terrain terrain;
        public MeshRenderer render;

        public int lightmapIndex;
        public Vector4 lightmapScaleOffset;

        /// <summary>
        /// -1 makes LoadSettings skip both realtime fields for this entry.
        /// </summary>
        public int realtimeLightmapIndex;
        public Vector4 realtimeLightmapScaleOffset;

        public LightmapInfo() { }
    }

    #endregion Embeded Class
}
