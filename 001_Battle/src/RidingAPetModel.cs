/*
 * Wraps a pet mount prefab that pairs a Spine renderer with an Animator. CreateRidingAPet loads
 * and instantiates it under a parent, starts the idle state and hands it to a callback. setGrey
 * then swaps the mesh material's shader to show a grey look and back again.
 */
using UnityEngine;
using System;
using Spine.Unity;

public class RidingAPetModel : MonoBehaviour
{
	public const string RUN = "Run";
	public const string IDLE = "Idle";
	[SerializeField]
	private SkeletonRenderer skeletonRenderer;
	[SerializeField]
	private Animator animator;
	private Material material;
	private Shader shader;

	public GameObject roleObj;

	#region public function
	public static void CreateRidingAPet(string _loadId, Transform _layer, Action<RidingAPetModel> _onComplete, bool _isStopAni = false)
	{
		RidingAPetModel model = null;
		// The first '_'-separated piece names the prefab in the town/ui bundle. When there is more
		// than one piece, the full id is used as the skin name.
		string[] ids = _loadId.ToArray('_', true, true);
		AppLoad.LoadAsset("town/ui", ids[0], delegate
		{
			var gameObj = LoadManager.GetBundleAsset<GameObject>("town/ui", ids[0]);
			if (gameObj != null)
			{
				gameObj = GameObject.Instantiate(gameObj) as GameObject;
				model = gameObj.GetComponent<RidingAPetModel>();
				model.transform.SetParent(_layer, false);
				model.SetAction();
				if (_onComplete != null)
				{
					// The callback runs before the skin and the freeze below are applied, and when
					// the prefab is missing it receives null.
					_onComplete(model);
				}
				if (model.skeletonRenderer != null && ids.Length > 1)
				{
					model.skeletonRenderer.skeleton.SetSkin(_loadId);
					model.skeletonRenderer.skeleton.SetSlotsToSetupPose();
				}
				if (_isStopAni)
				{
					// A near-zero speed holds the pose at the start of the state that was played.
					model.animator.speed = 0.0000001f;
				}
			}
			else
			{
				if (_onComplete != null)
				{
					_onComplete(model);
				}
			}
		});
	}
	#endregion

	#region private function
	private void MaterialT()
	{
		// The shader is cached only once, so un-greying restores the first shader seen.
		material = skeletonRenderer.gameObject.GetComponent<MeshRenderer>().material;
		if (shader == null && material != null)
		{
			shader = material.shader;
		}
	}
	#endregion

	#region public function
	public void SetAction(string _action = IDLE)
	{
		animator.Play(_action, 0, 0);
	}

	public void setGrey(bool _grey)
	{
		if (material == null)
		{
			MaterialT();
		}

		if (_grey)
		{
			material.shader = Resources.Load<Shader>("GreyShader");
			material.color = new Color(0, 0, 0, material.color.a);
		}
		else{
			material.shader = shader;
		}
	}

	void OnDestroy()
	{
		// The material fetched from the renderer is its own instance, so it is destroyed here.
		Destroy(material);
		roleObj = null;
		material = null;
		shader = null;
	}
	#endregion
}
