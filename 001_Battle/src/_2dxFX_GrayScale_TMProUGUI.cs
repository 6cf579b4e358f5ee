/*
 * Swaps a TextMeshProUGUI label's font material for a variant whose shader has "_2dxFX_" prefixed
 * to the last segment of its name, and pushes the _Alpha and _EffectAmount values into that
 * material every frame. DoEnable runs on enable, or when the label's material changes. It saves
 * the label's own material as defaultMaterial, works out the shader name, and then either clones
 * the default into tempMaterial or retargets ForceMaterial to that shader. Update handles
 * ForceMaterial being assigned or cleared, tracked through ShaderChange. OnDisable puts the
 * default material back, and OnDestroy does the same in the editor outside play mode.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Standard/GrayScale_TMProUGUI")]
public class _2dxFX_GrayScale_TMProUGUI : MonoBehaviour
{
	public Material ForceMaterial;
	/// <summary>
	/// 1 while ForceMaterial is applied, 0 while the temporary copy is; Update flips it when
	/// ForceMaterial is set or cleared.
	/// </summary>
	public int ShaderChange { get; set; }
	private Material tempMaterial;
	[SerializeField]
	private Material defaultMaterial;
	private TMPro.TextMeshProUGUI CanvasImage;
	private bool ActiveChange = true;
	/// <summary>
	/// Holds the derived effect shader name; while empty, Update does nothing, and OnDisable and
	/// OnDestroy empty it.
	/// </summary>
	private string shader = string.Empty;
	[Range(0, 1)]
	public float _Alpha = 1;
	[Range(0, 1)]
	public float _EffectAmount = 1;

	void Awake()
	{
		if (CanvasImage == null)
		{
			CanvasImage = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		}
	}

	void Start()
	{
		ShaderChange = 0;
	}

	public void CallUpdate()
	{
		Update();
	}

	void Update()
	{
		if (string.IsNullOrEmpty(shader))
		{
			return;
		}
		if (CanvasImage == null)
		{
			CanvasImage = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		}
		if (CanvasImage == null)
		{
			return;
		}
		// The label's material was replaced by something other than this component's copy, so
		// DoEnable runs again to capture the new default.
		if (defaultMaterial != CanvasImage.fontSharedMaterial || defaultMaterial.shader.name != CanvasImage.fontSharedMaterial.shader.name)
		{
			if (tempMaterial != CanvasImage.fontSharedMaterial)
			{
				DoEnable();
			}
		}
		// ForceMaterial was assigned while the temporary copy was in use: destroy the copy and put
		// ForceMaterial on the label.
		if (ShaderChange == 0 && ForceMaterial != null)
		{
			ShaderChange = 1;
			if (tempMaterial!= null)
			{
				DestroyImmediate(tempMaterial);
			}
			if (CanvasImage != null)
			{
				SetMaterial(CanvasImage, ForceMaterial);
			}
			ForceMaterial.shader = Shader.Find(shader);
		}
		
		// ForceMaterial was cleared after being used: build a new copy with the derived shader.
		if (ForceMaterial == null && ShaderChange == 1)
		{
			if (tempMaterial!= null)
			{
				DestroyImmediate(tempMaterial);
			}
			tempMaterial = new Material(Shader.Find(shader));
			if (CanvasImage != null)
			{
				SetMaterial(CanvasImage, tempMaterial);
			}
			ShaderChange = 0;
		}
		
		if (ActiveChange &&
			tempMaterial ||
			ForceMaterial)
		{
			if (CanvasImage != null)
			{
				CanvasImage.fontSharedMaterial.SetFloat ("_Alpha", _Alpha);
				CanvasImage.fontSharedMaterial.SetFloat ("_EffectAmount", _EffectAmount);
			}
		}
	}

	void OnDestroy()
	{
		shader = string.Empty;
		if (CanvasImage == null)
		{
			CanvasImage = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		}
		if (!Application.isPlaying &&
			Application.isEditor)
		{
			if (tempMaterial != null)
			{
				DestroyImmediate(tempMaterial);
			}
			if (gameObject.activeSelf && defaultMaterial != null)
			{
				if (CanvasImage != null)
				{
					CanvasImage.material = defaultMaterial;
				}
			}
		}
	}

	void OnDisable()
	{
		shader = string.Empty;
		if (CanvasImage == null)
		{
			CanvasImage = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		}
		if (gameObject.activeSelf && defaultMaterial != null)
		{
			if (CanvasImage != null)
			{
				SetMaterial(CanvasImage, defaultMaterial);
			}
		}
	}

	void OnEnable()
	{
		DoEnable ();
	}

	void DoEnable()
	{
		ActiveChange = false;
		shader = string.Empty;
		if (CanvasImage == null)
		{
			CanvasImage = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		}
		if (CanvasImage == null)
		{
			return;
		}
		// Only a material this component didn't create or force counts as the original, so
		// re-enabling never saves the effect material as the default.
		if (CanvasImage.fontSharedMaterial != tempMaterial && CanvasImage.fontSharedMaterial != ForceMaterial)
		{
			defaultMaterial = CanvasImage.fontSharedMaterial;
		}
		if (defaultMaterial != null)
		{
			shader = defaultMaterial.shader.name;
			// For example, "TextMeshPro/Distance Field" becomes "TextMeshPro/_2dxFX_Distance
			// Field".
			string[] tempShaderNames = shader.Split('/');
			tempShaderNames[tempShaderNames.Length - 1] = "_2dxFX_" + tempShaderNames[tempShaderNames.Length - 1];
			shader = string.Join("/", tempShaderNames);
			
			if (ForceMaterial == null)
			{
				tempMaterial = new Material(defaultMaterial.shader);
				// Properties are copied before the shader swap so the copy keeps the default's
				// font settings.
				tempMaterial.CopyPropertiesFromMaterial(defaultMaterial);
				tempMaterial.shader = Shader.Find(shader);
				tempMaterial.hideFlags = HideFlags.None;
				if (gameObject.GetComponent<TMPro.TextMeshProUGUI>() != null)
				{
					SetMaterial(CanvasImage, tempMaterial);
				}
				ActiveChange = true;
			}
			else
			{
				ForceMaterial.shader = Shader.Find(shader);
				if (gameObject.GetComponent<TMPro.TextMeshProUGUI>() != null)
				{
					SetMaterial(CanvasImage, ForceMaterial);
				}
				ActiveChange = true;
			}
		}
	}

	void SetMaterial(TMPro.TMP_Text label, Material newMat)
	{
		if (label.fontSharedMaterial != newMat)
		{
			label.fontSharedMaterial = newMat;
		}

		// Recursing through linked text components gives overflow text the same material.
		if (label.linkedTextComponent != null)
		{
			SetMaterial(label.linkedTextComponent, newMat);
		}
	}
}
