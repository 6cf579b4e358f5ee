/*
 * Pools, spawns and removes effect GameObjects by integer id, both locally and across PUN clients,
 * through one singleton manager that carries its own PhotonView. Prefabs are registered by id in
 * an asset pool and can be pre-instantiated into inactive per-id instance lists. Create reuses an
 * inactive pooled instance or instantiates a new one, under per-id and total active limits that
 * evict an auto-destroy effect or hand back a placeholder. NetCreate sends the shortest matching
 * PunRPC_NetCreate overload, and every overload funnels into one receiver that loads the prefab
 * and stamps its PhotonView. DestroyEffect returns local effects to the pool or removes networked
 * ones through PUN, and StartFight/EndFight bracket a fight so the assets Prepare reports are
 * unloaded with their instances.
 */
namespace M.Effect
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Works together with a PhotonView on the same GameObject: every RPC below is sent through
    /// this.photonView, and CreateInstance adds that component next to the manager.
    /// </summary>
    public class EffectManager : BaseINetSingleton<EffectManager>
    {
        /// <summary>
        /// Cached in Awake. It is the parent for preloaded and newly instantiated effects, and
        /// DestroyEffect returns recycled effects under it, so an effect under this transform is
        /// not attached to any scene object.
        /// </summary>
        [HideInInspector]
        public Transform m_Transform;

        /// <summary>
        /// Method name passed to RpcSecure. Every PunRPC_NetCreate overload shares it, so renaming
        /// those methods breaks network spawning.
        /// </summary>
        public const string PunRPC_NetCreateStr = "PunRPC_NetCreate";

        /// <summary>
        /// Default upper bound on pooled instances per id for PreLoad.
        /// </summary>
        const int SAME_EFFECT_PRELOAD_NUM = 5;
        /// <summary>
        /// Id given to placeholder effects. The RPC overloads without a parent also pass it as the
        /// parent view id, and the receiver only looks up parents whose id is above 0.
        /// </summary>
        const int NULL_EFFECT_ID = -1;

        /// <summary>
        /// Large enough that the limit checks in GetEffectObject never trigger in normal play.
        /// </summary>
        const int ACTIVE_LIMIT_INFINITY = 999;
        const int ACTIVE_LIMIT_TOTAL_MAX = 25;
        const int ACTIVE_LIMIT_EACH_MAX = 5;

        /// <summary>
        /// Effect id to every instance created with pooling. Entries are inactive when free and
        /// active while in use, and the lists can hold destroyed (null) entries until
        /// GetEffectObject prunes them.
        /// </summary>
        Dictionary<int, List<GameObject>> m_EffectPool = new Dictionary<int, List<GameObject>>();
        /// <summary>
        /// Effect id to the prefab that instances are cloned from. The first registration for an id
        /// wins.
        /// </summary>
        Dictionary<int, GameObject> m_EffectAssetPool = new Dictionary<int, GameObject>();

        /// <summary>
        /// Effects handed out by GetEffectObject, in creation order. Networked effects from
        /// PunRPC_NetCreate are never added, so the limits ignore them.
        /// </summary>
        [SerializeField]
        List<EffectController> m_ActiveEffects = new List<EffectController>();

        /// <summary>
        /// Checked against m_ActiveEffects.Count before each local spawn. ApplyGraphicConfig
        /// switches it between 25 and 999.
        /// </summary>
        [SerializeField]
        int m_ActiveLimitTotal = ACTIVE_LIMIT_INFINITY;

        /// <summary>
        /// Checked against the number of active effects that share the requested id or have
        /// UseLimit set.
        /// </summary>
        [SerializeField]
        int m_ActiveLimitEach = ACTIVE_LIMIT_INFINITY;

        /// <summary>
        /// Maps an effect object to the string keys that asked for it. Null or empty keys are never
        /// stored, and an entry is dropped when the effect goes through DestroyEffect.
        /// </summary>
        public Dictionary<GameObject, HashSet<string>> effectOwnerKey = new Dictionary<GameObject, HashSet<string>>();

        /// <summary>
        /// Returns the existing instance unchanged when one exists, so dontDestroyOnLoad only has
        /// effect on the call that builds the GameObject.
        /// </summary>
        public static EffectManager CreateInstance(bool dontDestroyOnLoad = false)
        {
            if (BaseINetSingleton<EffectManager>.instance == null)
            {
                GameObject go = new GameObject(typeof(EffectManager).Name
                    , typeof(PhotonView)
                    , typeof(EffectManager));
                BaseINetSingleton<EffectManager>.instance = go.GetComponent<EffectManager>();
                if(dontDestroyOnLoad)
                {
                    DontDestroyOnLoad(go);
                }

                return BaseINetSingleton<EffectManager>.instance;
            }
            else
            {
                return BaseINetSingleton<EffectManager>.instance;
            }
        }

        /// <summary>
        /// When CheckInstance fails, this component skips every setup step below.
        /// </summary>
        protected override void Awake()
        {
            if (!CheckInstance()) { return; }

            // Clears any instance pool left from earlier use before the manager starts handing out
            // effects.
            DestroyAllEffects();

            this.m_Transform = this.transform;
            base.Awake();

            // The view fields are cleared while didAwake is false, and didAwake is set back before
            // the final viewID assignment. This gives the manager the same fixed view id on every
            // client, so RPCs sent from one client's manager reach the manager on the others.
            if (photonView)
            {
                photonView.didAwake = false;
                photonView.viewID = 0;
                photonView.instantiationId = 0;
                photonView.isRuntimeInstantiated = false;
                photonView.didAwake = true;
                photonView.viewID = 992;
            }
        }

        /// <summary>
        /// Calls Reset so pooled objects are destroyed and every lookup table is emptied before the
        /// singleton base tears down.
        /// </summary>
        protected override void OnDestroy()
        {
            Reset();
            base.OnDestroy();
        }

        protected override void Init()
        {
        }

        /// <summary>
        /// DestroyAllEffects only clears the instance pool, so the prefab table, owner keys and
        /// active list are cleared here as well.
        /// </summary>
        public void Reset()
        {
            DestroyAllEffects();

            if (m_EffectAssetPool != null)
            {
                m_EffectAssetPool.Clear();
            }
            if (effectOwnerKey != null)
            {
                effectOwnerKey.Clear();
            }
            if (m_ActiveEffects != null)
            {
                m_ActiveEffects.Clear();
            }
        }

		#region Load Actions

		/// <summary>
		/// The outer loop repeats the whole id list maxPoolCount times, and each inner call adds at
		/// most one instance. Example: ids {10, 20} with max 5 and empty pools makes 10 calls and
		/// leaves 5 inactive instances for each id. If id 10 already held 3, only 2 more are made
		/// and the remaining calls return early.
		/// </summary>
		public void PreLoad(int[] ids, int maxPoolCount = SAME_EFFECT_PRELOAD_NUM)
		{
			for (int i = 0; i < maxPoolCount; i++)
			{
				for (int eIdx = 0; eIdx < ids.Length; eIdx++)
				{
					PreLoad(ids[eIdx], maxPoolCount);
				}
			}
		}

		/// <summary>
		/// Adds one inactive instance for id, but only when id is nonzero, its prefab is
		/// registered, and the pool holds fewer than maxPoolCount instances. Preloaded instances do
		/// not enter m_ActiveEffects until GetEffectObject hands them out.
		/// </summary>
		void PreLoad(int id, int maxPoolCount= SAME_EFFECT_PRELOAD_NUM)
		{
			if (!IsEffectEnable(id))
			{
				return;
			}

			GameObject effectAsset = null;
			if (!m_EffectAssetPool.TryGetValue(id, out effectAsset))
			{
				Debug.LogErrorFormat("effect id :  {0}  is not Load", id);
				return;
			}
			// This cap is the only thing keeping repeated calls from growing the pool without
			// bound.
			if (m_EffectPool.ContainsKey(id) && m_EffectPool[id].Count >= maxPoolCount)
			{
				return;
			}

			// The clone keeps the prefab name without Unity's "(Clone)" suffix and sits under the
			// manager until it is used.
			GameObject effect = Object.Instantiate(effectAsset) as GameObject;
			effect.name = effectAsset.name;
			effect.transform.SetParent(this.m_Transform);

			EffectController ec = effect.GetComponent<EffectController>();
			if (!ec)
			{
				ec = effect.AddComponent<EffectController>();
			}

			// Id is what DestroyEffect and the limit checks use to find this instance's pool.
			ec.Id = id;

			RegisterEffectObject(id, effect);

			// Inactive is the free marker: GetEffectObject only reuses pooled objects whose
			// activeSelf is false.
			effect.SetActive(false);
		}

		/// <summary>
		/// Only id 0 is rejected. Negative ids, including NULL_EFFECT_ID, pass this check.
		/// </summary>
		bool IsEffectEnable(int id)
		{
			return id != 0;
		}

		#endregion Load Actions

		#region Create Actions

		public GameObject Create(int id, Transform parent, bool isParent = true, bool isPool = true)
		{
			return this.Create(null, id, parent, isParent, isPool);
		}

		/// <summary>
		/// parent must be non-null, because its world position and rotation are read before
		/// anything else. With isParent the effect is then attached to parent and snapped to its
		/// local origin. Without isParent the effect only copies the pose and stays under the
		/// manager.
		/// </summary>
		public GameObject Create(string key, int id, Transform parent, bool isParent = true, bool isPool = true)
		{
			if (!IsEffectEnable(id))
			{
				return CreateNullEffect(id);
			}

			GameObject effectObj = this.Create(key, id, parent.position, parent.rotation, 1f, isPool);
			if (effectObj != null && isParent)
			{
				// Setting transform.parent keeps the world pose, so the local position and
				// rotation are zeroed afterwards to sit exactly on the parent.
				effectObj.transform.parent = parent;
				effectObj.transform.localPosition = Vector3.zero;
				effectObj.transform.localRotation = Quaternion.identity;
			}

			return effectObj;
		}

		public GameObject Create(int id, Vector3 pos, Quaternion rot, float scaleRate = 1f, bool isPool = true)
		{
			return this.Create(null, id, pos, rot, scaleRate, isPool);
		}

		/// <summary>
		/// GetEffectObject either returns a live effect or a placeholder, so callers can always
		/// treat the result as a GameObject.
		/// </summary>
		public GameObject Create(string key, int id, Vector3 pos, Quaternion rot, float scaleRate = 1f, bool isPool = true)
		{
			if (!IsEffectEnable(id))
			{
				return CreateNullEffect(id);
			}

			GameObject effectObj = GetEffectObject(key, id, pos, rot, scaleRate, isPool);
			if (effectObj == null)
			{
				Debug.LogError("EffectId: " + id + " is not found.");
				return CreateNullEffect(id);
			}

			return effectObj;
		}

		public GameObject Create(int id, Transform parent, Vector3 pos, Quaternion rot, float scaleRate = 1f, bool isPool = true)
		{
			return this.Create(null, id, parent, pos, rot, scaleRate, isPool);
		}

		/// <summary>
		/// The effect is first spawned at the given world pose, then reparented.
		/// </summary>
		public GameObject Create(string key, int id, Transform parent, Vector3 pos, Quaternion rot, float scaleRate = 1f, bool isPool = true)
		{
			if (!IsEffectEnable(id))
			{
				return CreateNullEffect(id);
			}

			GameObject effectObj = this.Create(key, id, pos, rot, scaleRate, isPool);
			if (effectObj != null)
			{
				// SetParent keeps the world pose, so pos and rot stay world coordinates even
				// though the effect now follows parent.
				effectObj.transform.SetParent(parent);
			}

			return effectObj;
		}

		public GameObject Create(int id)
		{
			return this.Create(null, id);
		}

		/// <summary>
		/// Spawns at the world origin with identity rotation and scale 1, using the pool.
		/// </summary>
		public GameObject Create(string key, int id)
		{
			if (!IsEffectEnable(id))
			{
				return CreateNullEffect(id);
			}

			return this.Create(key, id, Vector3.zero, Quaternion.identity);
		}

		/// <summary>
		/// The placeholder has an EffectController with Id -1 under the manager, so callers can
		/// hold and destroy it like a real effect. DestroyEffect destroys Id -1 objects outright
		/// instead of pooling them. The limit paths pass log = false so evictions stay quiet.
		/// </summary>
		GameObject CreateNullEffect(int id, bool log = true)
		{
			GameObject effect = new GameObject("null_Eff");

			EffectController ec = effect.AddComponent<EffectController>();

			effect.transform.parent = this.gameObject.transform;
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localRotation = Quaternion.identity;

			ec.Id = NULL_EFFECT_ID;

			if (log)
			{
				Debug.LogError("EffectId: " + id + " is not found.");
			}

			return effect;
		}

		#region Net Create

		/// <summary>
		/// These wrappers resolve obj to its PUN asset id and return null when obj has none. They
		/// otherwise forward with scale 1 and isSceneObj true, except the last one, which passes
		/// scaleRate and isSceneObj through.
		/// </summary>
		public GameObject NetCreate(PhotonTargets targets, GameObject obj, Vector3 pos, Quaternion rot, float duration = -1f, int layer = 1)
		{
			PhotonNetAssetID assetID = obj.PUNAssetID();
            if (assetID)
            {
                return this.NetCreate(targets, string.Empty, assetID.assetID, null, pos, rot, 1f, true, duration, layer);
            }

			return null;
		}

		public GameObject NetCreate(PhotonTargets targets, string key, GameObject obj, Vector3 pos, Quaternion rot, float duration = -1f, int layer = 1)
		{
			PhotonNetAssetID assetID = obj.PUNAssetID();
			if (assetID)
			{
				return this.NetCreate(targets, key, assetID.assetID, null, pos, rot, 1f, true, duration, layer);
			}

			return null;
		}

		public GameObject NetCreate(PhotonTargets targets, GameObject obj, Transform parent, Vector3 pos, Quaternion rot, float duration = -1f, int layer = 1)
		{
			PhotonNetAssetID assetID = obj.PUNAssetID();
			if (assetID)
			{
                return this.NetCreate(targets, string.Empty, assetID.assetID, parent, pos, rot, 1f, true, duration, layer);
            }

			return null;
		}

		public GameObject NetCreate(PhotonTargets targets, string key, GameObject obj, Transform parent, Vector3 pos, Quaternion rot, float duration = -1f, int layer = 1)
		{
			PhotonNetAssetID assetID = obj.PUNAssetID();
			if (assetID)
			{
				return this.NetCreate(targets, key, assetID.assetID, parent, pos, rot, 1f, true, duration, layer);
			}

			return null;
		}

		public GameObject NetCreate(PhotonTargets targets, string key, GameObject obj, Transform parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, float duration = -1f, int layer = 1)
		{
			PhotonNetAssetID assetID = obj.PUNAssetID();
			if (assetID)
			{
				return this.NetCreate(targets, key, assetID.assetID, parent, pos, rot, scaleRate, isSceneObj, duration, layer);
			}

			return null;
		}

        /// <summary>
        /// Spawns the effect on the target clients through one PunRPC_NetCreate call and returns
        /// the local instance read back from M_Utility.GetRPCResult.
        /// </summary>
        public GameObject NetCreate(PhotonTargets targets, string key, string assetID, Transform parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, float duration, int layer)
        {
            // A scene object takes its view id from owner 0; otherwise the id comes from the local
            // player's id range.
            int viewID = 0;
            if (isSceneObj)
            {
                viewID = PhotonNetwork.AllocateViewID(0);
            }
            else
            {
                viewID = PhotonNetwork.AllocateViewID(PhotonNetwork.player.ID);
            }

			// When parent has a positive view id, pos and rot are converted into its local space.
			// Each receiver then converts them back against its own copy of that parent, so the
			// effect lands in the same spot relative to the parent everywhere.
			int parentViewID = M_Utility.GetPhotonViewID(parent);

			Vector3 netPos = pos;
			Quaternion netRot = rot;
			if (parentViewID > 0)
			{
				netPos = parent.InverseTransformPoint(netPos);
				netRot = Quaternion.Inverse(parent.rotation) * rot;
			}

			// The branches pick the shortest overload the receiver can match by argument types.
			// key is left out when empty, and the parent view id is left out only when it is
			// exactly -1. Scale and isSceneObj are left out when the scale is about 1 and the
			// object is a scene object, duration when negative, and layer when not above 0.
			// Example: empty key, parent view 5, scale 1, scene object, duration 2, layer 0
			// reaches the third branch and sends (assetKey, 5, pos, rot, 2f).
			if (string.IsNullOrEmpty(key)
                && parentViewID == -1
                && Mathf.Approximately(1f, scaleRate)
                && isSceneObj)
            {
                // duration is sent as a float and layer as an int. The receiving overloads differ
                // only by these types, so changing either type picks a different overload.
                if (duration < 0f && layer <= 0)
                {
					// The asset id string travels as the short key from PhotonNetStringID, and
					// receivers map it back with GetKey.
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), netPos, netRot);
                }
                else if (duration < 0f)
                {
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), netPos, netRot, layer);
				}
                else if (layer <= 0)
                {
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), netPos, netRot, duration);
				}
                else
                {
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), netPos, netRot, duration, layer);
				}
            }
			else if (parentViewID == -1
				&& Mathf.Approximately(1f, scaleRate)
				&& isSceneObj)
			{
				if (duration < 0f && layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), netPos, netRot);
				}
				else if (duration < 0f)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), netPos, netRot, layer);
				}
				else if (layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), netPos, netRot, duration);
				}
				else
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), netPos, netRot, duration, layer);
				}
			}
			else if (string.IsNullOrEmpty(key)
				&& Mathf.Approximately(1f, scaleRate)
				&& isSceneObj)
			{
				if (duration < 0f && layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot);
				}
				else if (duration < 0f)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, layer);
				}
				else if (layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, duration);
				}
				else
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, duration, layer);
				}
			}
			else if (Mathf.Approximately(1f, scaleRate)
				&& isSceneObj)
			{
				if (duration < 0f && layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot);
				}
				else if (duration < 0f)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, layer);
				}
				else if (layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, duration);
				}
				else
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, duration, layer);
				}
			}
			else
			{
				if (duration < 0f && layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, scaleRate, isSceneObj);
				}
				else if (duration < 0f)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, scaleRate, isSceneObj, layer);
				}
				else if (layer <= 0)
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, scaleRate, isSceneObj, duration);
				}
				else
				{
					this.photonView.RpcSecure(PunRPC_NetCreateStr, targets, false, viewID, PhotonNetwork.networkingPeer.currentLevelPrefix, key, PhotonNetStringID.I.GetKey(assetID), parentViewID, netPos, netRot, scaleRate, isSceneObj, duration, layer);
				}
			}

			// GetRPCResult supplies the locally spawned object. When it is null, the caller
			// receives null.
			GameObject result = M_Utility.GetRPCResult as GameObject;
			// The receiver only reparents under views with a positive id, so a parent without a
			// network view is attached here, on the calling client only, keeping the world pose.
			if (result && parent && parentViewID <= 0)
            {
				result.transform.SetParent(parent);
            }
			return result;
        }

        /// <summary>
        /// Every PunRPC_NetCreate overload fills the omitted fields and forwards. The defaults are
        /// group 0, empty key, parent -1, scale 1, scene object, duration -1 and layer -1, and they
        /// must stay in step with the argument lists NetCreate sends.
        /// </summary>
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, Vector3 pos, Quaternion rot)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, NULL_EFFECT_ID, pos, rot, 1f, true);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, Vector3 pos, Quaternion rot, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, NULL_EFFECT_ID, pos, rot, 1f, true, -1f, layer);
        }

        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, Vector3 pos, Quaternion rot, float duration)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, NULL_EFFECT_ID, pos, rot, 1f, true, duration);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, Vector3 pos, Quaternion rot, float duration, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, NULL_EFFECT_ID, pos, rot, 1f, true, duration, layer);
        }


        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, Vector3 pos, Quaternion rot)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, NULL_EFFECT_ID, pos, rot, 1f, true);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, Vector3 pos, Quaternion rot, float duration)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, NULL_EFFECT_ID, pos, rot, 1f, true, duration);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, Vector3 pos, Quaternion rot, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, NULL_EFFECT_ID, pos, rot, 1f, true, -1f, layer);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, Vector3 pos, Quaternion rot, float duration, int layer)
        {
			return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, NULL_EFFECT_ID, pos, rot, 1f, true, duration, layer);
        }

        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, int parent, Vector3 pos, Quaternion rot)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, parent, pos, rot, 1f, true);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, int parent, Vector3 pos, Quaternion rot, float duration)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, parent, pos, rot, 1f, true, duration);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, int parent, Vector3 pos, Quaternion rot, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, parent, pos, rot, 1f, true, -1f, layer);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, short assetID, int parent, Vector3 pos, Quaternion rot, float duration, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, string.Empty, assetID, parent, pos, rot, 1f, true, duration, layer);
        }

        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, 1f, true);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float duration)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, 1f, true, duration);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, 1f, true, -1f, layer);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float duration, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, 1f, true, duration, layer);
        }

        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, scaleRate, isSceneObj);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, float duration)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, scaleRate, isSceneObj, duration);
        }

        /// <summary>
        /// Forwards to the group overload that takes an int layer, so duration stays -1.
        /// </summary>
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, int layer)
        {
            return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, scaleRate, isSceneObj, layer);
        }

		[PunRPC]
		public GameObject PunRPC_NetCreate(int viewId, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, float duration, int layer)
		{
			return PunRPC_NetCreate(viewId, 0, currentLevelPrefix, key, assetID, parent, pos, rot, scaleRate, isSceneObj, duration, layer);
		}

		/// <summary>
		/// The group overloads take the group byte in second position. The shorter overloads above
		/// all pass group 0.
		/// </summary>
		[PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, byte group, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj)
        {
            return PunRPC_NetCreate(viewId, group, currentLevelPrefix, key, assetID, parent, pos, rot, scaleRate, isSceneObj, -1f, -1);
        }
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, byte group, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, float duration)
        {
            return PunRPC_NetCreate(viewId, group, currentLevelPrefix, key, assetID, parent, pos, rot, scaleRate, isSceneObj, duration, -1);
        }

        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, byte group, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, int layer)
        {
            return PunRPC_NetCreate(viewId, group, currentLevelPrefix, key, assetID, parent, pos, rot, scaleRate, isSceneObj, -1f, layer);
        }

        /// <summary>
        /// Builds the effect on this client and returns the new object, or null when the group is
        /// ignored, the asset id is negative, or no prefab is found. The result is not pooled and
        /// not added to m_ActiveEffects.
        /// </summary>
        [PunRPC]
        public GameObject PunRPC_NetCreate(int viewId, byte group, short currentLevelPrefix, string key, short assetID, int parent, Vector3 pos, Quaternion rot, float scaleRate, bool isSceneObj, float duration, int layer)
        {
            if (M_Utility.IsInIgnoreGroup(group))
            {
                return null;
            }

            if (assetID < 0)
            {
                return null;
            }

            GameObject prefab;
            String key_ = PhotonNetStringID.I.GetKey(assetID);
            // A key that splits into more than one part is treated as (bundle, asset name). Any
            // other key is loaded as a Resources path.
            string[] splitKey = PhotonNetAssetIDExtensions.ToPUNAssetID(key_);
            if(splitKey.Length > 1)
            {
                prefab = LoadManager.GetBundleAsset<GameObject>(splitKey[0], splitKey[1]);
            }
            else
            {
                prefab = Resources.Load(key_, typeof(GameObject)) as GameObject;
            }
            if (prefab == null)
            {
                return null;
            }

            Transform parent_ = null;
            // Parent ids of 0 or less mean no parent. An id whose view is not found here also
            // leaves the effect unparented, at pos and rot read as world coordinates.
            if (parent > 0)
            {
                PhotonView parentView = M_Utility.FindPhotonView(parent);
                if (parentView)
                {
                    parent_ = parentView.transform;
                    if (parent_)
                    {
                        pos = parent_.TransformPoint(pos);
                        rot = parent_.rotation * rot;
                    }
                }
            }

            // Instantiating with parent_ places the object at the world pose just computed while
            // attaching it.
            GameObject effect = Instantiate(prefab, pos, rot, parent_) as GameObject;
            if (effect != null)
            {
                EffectController ec = effect.GetComponent<EffectController>();
                if (!ec)
                {
                    ec = effect.AddComponent<EffectController>();
                }

                // Same didAwake order as in Awake: the view is cleared, stamped with the sender's
                // level prefix and runtime-instantiation data, then given the sender's view id.
                // Each client then addresses this effect by the same id.
                ec.photonView.didAwake = false;
                ec.photonView.viewID = 0;
                ec.photonView.prefix = currentLevelPrefix;
                ec.photonView.instantiationId = viewId;
                ec.photonView.isRuntimeInstantiated = true;
                // scaleRate reaches the effect only through the instantiation data here. This
                // method does not change the transform scale.
                ec.photonView.instantiationDataField = new object[] { scaleRate };
                ec.photonView.didAwake = true;
                ec.photonView.viewID = viewId;

                ec.Init();
                // Receives -1 when the sender omitted a duration.
                ec.SetLifeTime(duration);
                if (layer > 0)
                {
                    ec.SetLayer(layer);
                }

                this.AddEffectOwner(effect, key);
            }

            return effect;
        }

		#endregion Net Create

		#endregion Create Actions

		#region Destroy Actions

		/// <summary>
		/// Each pooled instance of id goes through DestroyEffect. Local pooled ones become inactive
		/// and stay in the list for reuse.
		/// </summary>
		public void DestroyEffects(int id)
		{
			if (m_EffectPool.ContainsKey(id))
			{
				List<GameObject> effPool = m_EffectPool[id];
				for (int i = 0, count = effPool.Count; i < count; i++)
				{
					GameObject element = effPool[i];
					if (element != null)
					{
						DestroyEffect(element);
					}
				}
			}
		}

		/// <summary>
		/// Only direct children of the manager are checked. A layer name that does not exist gives
		/// NameToLayer -1, so nothing matches.
		/// </summary>
		public void DestroyEffectsEachLayer(string layer)
		{
			foreach (Transform child in this.transform)
			{
                GameObject childObj = child.gameObject;
                if (childObj.layer == LayerMask.NameToLayer(layer))
				{
					DestroyEffect(childObj);
				}
			}
		}

		/// <summary>
		/// Always takes the recycle path (isRealDestroy false). An object without an
		/// EffectController is ignored.
		/// </summary>
		public void DestroyEffect(GameObject ef, bool isLocal = true)
		{
			if (ef == null) { return; }
            EffectController ec = ef.GetComponent<EffectController>();
			this.DestroyEffect(ec, false, isLocal);
		}

        //ec와 ec.m_gameObject와 엮어있음
        public void DestroyEffect(EffectController component, bool isRealDestroy, bool isLocal = true)
        {
            // isDestroy guards against running a networked teardown twice. Only the networked
            // branches set it in this method.
            if (component == null) { return; }

            if (component.isDestroy) { return; }

            // Effects with a positive view id in a network game leave through PUN and never reach
            // the local pool logic below.
            if (M_Utility.isNetGame &&
                component.photonView &&
                component.photonView.viewID > 0)
            {
                // The callback runs once and is then cleared, so a second destroy cannot invoke it
                // again.
                if (!isRealDestroy)
                {
                    if (component.OnEffectDestory != null)
                    {
                        component.OnEffectDestory(component);
                        component.OnEffectDestory = null;
                    }

                    if (component.iResetDataBeforePools != null)
                    {
                        for (int iV = 0; iV < component.iResetDataBeforePools.Length; iV++)
                        {
                            //이펙트 풀에 들어가기 전에 데이터들을 리셋해준다.
                            component.iResetDataBeforePools[iV].ResetDataBeforePool();
                        }
                    }

                    //Parent하고 Active를 false하는 대신에 파괴
                    if (isLocal)
                    {
                        component.isDestroy = true;
                        // The local copy is removed without a network destroy. When the effect's
                        // view is owned here, the buffer cleanup is issued through the manager's
                        // photonView.
                        PhotonNetwork.networkingPeer.RemoveInstantiatedGO(component.gameObject, true);
                        //끊기면 지우지말고 보낸놈이 확실히 지우게
                        if (component.photonView.isMine)
                        {
                            PhotonNetwork.networkingPeer.OpCleanRpcBuffer(photonView);
                        }
                    }
                    else
                    {
                        PhotonNetwork.Destroy(component.gameObject);
                    }
                }
                else
                {
                    // A real destroy only acts when it is not local and the view is owned here.
                    // With isLocal true, a real destroy only drops the owner-key entry.
                    if (!isLocal)
                    {
                        //먼저 처리해서 포톤뷰가 하던지 내가 하던지 한번만
                        if (component.photonView.isMine)
                        {
                            component.isDestroy = true;
                            PhotonNetwork.Destroy(component.gameObject);
                        }
                    }
                }

                if (effectOwnerKey.ContainsKey(component.m_gameObject))
                {
                    effectOwnerKey.Remove(component.m_gameObject);
                }

                return;
            }
			else
			{
                // Placeholders from CreateNullEffect carry Id -1 and are destroyed instead of
                // pooled.
                if (component.Id == -1)
                {
                    if (!isRealDestroy)
                    {
                        Object.Destroy(component.m_gameObject);
                    }
                }
                else
                {
                    // Clearing UseLimit takes the effect out of the UseLimit matches in
                    // GetEffectObject, which are only evaluated over the active list.
                    if (!isRealDestroy)
                    {
                        component.UseLimit = false;

                        if(component.OnEffectDestory != null)
                        {
                            component.OnEffectDestory(component);
                            component.OnEffectDestory = null;
                        }

						if (component.iResetDataBeforePools != null)
						{
							for (int i = 0; i < component.iResetDataBeforePools.Length; i++)
							{
								component.iResetDataBeforePools[i].ResetDataBeforePool();
							}
						}
					}
                    // Removed from the active list in every local case, so the limits stop
                    // counting this effect even on a real destroy.
                    m_ActiveEffects.Remove(component);
                    // Objects made with isPool false are not in their id's list, so they are
                    // destroyed here rather than kept.
                    if (!isRealDestroy && !(m_EffectPool.ContainsKey(component.Id) && m_EffectPool[component.Id].Contains(component.m_gameObject)))
                    {
                        Object.Destroy(component.m_gameObject);
                    }
                }

                // Recycled effects are moved back under the manager and deactivated, which marks
                // pooled ones free for GetEffectObject. Object.Destroy is deferred to the end of
                // the frame, so this still runs safely on objects queued above.
                if (!isRealDestroy)
                {
                    component.m_Transform.SetParent(this.m_Transform);
                    component.m_gameObject.SetActive(false);
                }

                if (effectOwnerKey.ContainsKey(component.m_gameObject))
                {
                    effectOwnerKey.Remove(component.m_gameObject);
                }
			}
        }

		#endregion Destroy Actions

		#region Getter Actions

		/// <summary>
		/// Applies the two limits first, then reuses the first free pooled instance or clones the
		/// registered prefab. The result is registered as active and tagged with key. When a limit
		/// is hit and no evictable effect exists, a silent placeholder is returned.
		/// </summary>
		GameObject GetEffectObject(string key, int id, Vector3 pos, Quaternion rot, float scaleRate, bool isPool = true)
		{
			// Counts active effects with the same id plus any with UseLimit. Example in the simple
			// config (limit 5): five active id-7 effects make a sixth request recycle the
			// earliest-added auto-destroy one among them.
			List<EffectController> limitActiveList = m_ActiveEffects.FindAll(_ec => _ec.Id == id || _ec.UseLimit);
			if (limitActiveList.Count >= m_ActiveLimitEach)
			{
				// Find returns the first match, and m_ActiveEffects is in creation order, so the
				// oldest matching auto-destroy effect is the one recycled.
				EffectController ec = limitActiveList.Find(_ec => _ec.IsAutoDestroy);
				if (!ec)
				{
                    return this.CreateNullEffect(id, false);
				}

                this.DestroyEffect(ec.gameObject, true);
            }

			// The total check runs after any per-id eviction, so a single request can recycle up
			// to two effects.
			if (m_ActiveEffects.Count >= m_ActiveLimitTotal)
			{
				EffectController ec = m_ActiveEffects.Find(_ec => _ec.IsAutoDestroy || _ec.UseLimit);
				if (ec == null)
				{
					return this.CreateNullEffect(id, false);
				}

                this.DestroyEffect(ec.gameObject, true);
            }

			GameObject effect = null;
			EffectController ec_ = null;

			// Scans the id's list for the first entry whose activeSelf is false, skipping entries
			// in use.
			if (isPool && m_EffectPool.ContainsKey(id))
			{
				List<GameObject> effList = m_EffectPool[id];
				for (int eIdx = 0; eIdx < effList.Count; eIdx++)
				{
					GameObject obj = effList[eIdx];
					if (obj != null)
					{
						effect = obj;
						if (!obj.activeSelf)
						{
							ec_ = effect.GetComponent<EffectController>();

							// A reused instance gets an absolute scale of scaleRate, while a new
							// clone multiplies the prefab scale. Example: prefab scale 2 and
							// scaleRate 1.5 gives 3 for a clone but 1.5 for a reused instance.
							ec_.m_Transform.position = pos;
							ec_.m_Transform.rotation = rot;
							ec_.m_Transform.localScale = Vector3.one * scaleRate;

							break;
						}
						else
						{
							effect = null;
						}
					}
					else
					{
						// Destroyed entries are removed in place, and stepping the index back
						// rechecks the element that shifted into this slot.
						effList.RemoveAt(eIdx);
						eIdx--;
						continue;
					}
				}
			}

			// Reached when pooling is off, the id has no list, or every pooled instance is active.
			if (ec_ == null)
			{
				GameObject effAsset = null;
				if (!m_EffectAssetPool.TryGetValue(id, out effAsset))
				{
					return this.CreateNullEffect(id, true);
				}

				effect = Instantiate(effAsset, pos, rot) as GameObject;
				effect.name = effAsset.name;
				effect.transform.SetParent(this.m_Transform);
				effect.transform.localScale *= scaleRate;

				ec_ = effect.GetComponent<EffectController>();
				if (ec_ == null)
				{
					ec_ = effect.AddComponent<EffectController>();
				}

				ec_.Id = id;

				// Only pooled clones are registered, which is how DestroyEffect later decides
				// between pooling and destroying.
				if (isPool)
				{
					RegisterEffectObject(id, effect);
				}
			}

			// No SetActive(true) call is made in this method, for reused instances or new clones.
			ec_.Init();

			m_ActiveEffects.Add(ec_);

            this.AddEffectOwner(effect, key);

			return effect;
		}

        /// <summary>
        /// Null or empty keys are skipped. A repeated key for the same object is stored once.
        /// </summary>
        public void AddEffectOwner(GameObject obj, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (!effectOwnerKey.ContainsKey(obj))
                {
                    effectOwnerKey[obj] = new HashSet<string>();
                    effectOwnerKey[obj].Add(key);
                }
                else if (!effectOwnerKey[obj].Contains(key))
                {
                    effectOwnerKey[obj].Add(key);
                }
            }
        }

        #endregion Getter Actions

        #region Utility Actions

        /// <summary>
        /// Moves every EffectController under target, inactive ones included, to the manager while
        /// keeping world poses. Destroying target afterwards then leaves those effects alive. Their
        /// active state and m_ActiveEffects are not changed.
        /// </summary>
        public void CollectionEffect(GameObject target)
		{
			EffectController[] ecs = target.transform.GetComponentsInChildren<EffectController>(true);
			foreach (var ec in ecs)
			{
				ec.transform.parent = m_Transform;
			}
		}

		/// <summary>
		/// Only pooled objects are hidden. m_ActiveEffects, callbacks and networked effects are
		/// left untouched.
		/// </summary>
		public void DeactivateAllEffectsForVictory()
		{
			foreach (var pair in m_EffectPool)
			{
				foreach (var effect in pair.Value)
				{
					if(effect != null)
					{
						effect.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Destroys every pooled instance and empties the pool. The prefab table and
		/// m_ActiveEffects are left for Reset to clear.
		/// </summary>
		public void DestroyAllEffects()
		{
			if(m_EffectPool != null)
			{
				foreach(KeyValuePair<int, List<GameObject>> pair in m_EffectPool)
				{
					foreach (var effect in pair.Value)
					{
						Destroy(effect);
					}
					pair.Value.Clear();
				}
				m_EffectPool.Clear();
			}
		}

		/// <summary>
		/// Monitor lock object used only by RegisterEffectObject.
		/// </summary>
		string obj = "LockEffect";
		/// <summary>
		/// Creates the id's list on first use and appends the instance, inside the lock.
		/// </summary>
		void RegisterEffectObject(int id, GameObject effectObj)
		{
			Monitor.Enter(obj);

			try
			{
				if (!m_EffectPool.ContainsKey(id))
				{
					m_EffectPool.Add(id, new List<GameObject>());
				}

				m_EffectPool[id].Add(effectObj);
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}

		/// <summary>
		/// The pool must already contain a list for the controller's Id, otherwise the indexer
		/// throws KeyNotFoundException.
		/// </summary>
		void UnregisterEffectObject(GameObject effectObj)
		{
			if (effectObj == null) return;

			EffectController ec = effectObj.GetComponent<EffectController>();
			if (ec == null) return;

			m_EffectPool[ec.Id].Remove(effectObj);
		}

		#endregion Utility Actions

		#region 사전 로딩 이펙트 등록

		public void RegistPreLoadEffect()
		{
		}

        /// <summary>
        /// Tracks which effect ids were used, keyed by id string. StartFight, UpdateEffPre and
        /// EndFight drive it, and EndFight unloads the ids it reports.
        /// </summary>
        Prepare prepare = new Prepare(2);
        /// <summary>
        /// Loads and records the prefab from its bundle only the first time an id is seen. A
        /// missing asset is logged and nothing is stored.
        /// </summary>
        public void RegisterAssetPool(Battle.EffGobj effgobj)
        {
            if (!effgobj.hasData)
            {
                return;
            }
            
            if (!m_EffectAssetPool.ContainsKey(effgobj.id))
            {
                GameObject gameObject = LoadManager.GetBundleAsset<GameObject>(effgobj.ab, effgobj.name);
                if (gameObject != null)
                {
                    // The key is the id as a string, which EndFight parses back with int.Parse.
                    this.prepare.JudgeAddUpdate(effgobj.id.ToString(), gameObject);
                    m_EffectAssetPool.Add(effgobj.id, gameObject);
                }
                else
                {
                    Debug.LogError("获取不到ab:" + effgobj.ab + "." + effgobj.name);
                }
            }
        }

		#endregion 사전 로딩 이펙트 등록

		#region Old Code

		public void RegistPreLoadEffect(int effectId)
		{
		}

		/// <summary>
		/// Does nothing when the id already has a prefab.
		/// </summary>
		public void RegisterAssetPool(int id, GameObject effect)
		{
			if (!m_EffectAssetPool.ContainsKey(id))
			{
				m_EffectAssetPool.Add(id, effect);
			}
		}

		/// <summary>
		/// The object's hash code becomes its id, so a caller needs that same value to Create it.
		/// </summary>
		public void RegisterAssetPool(GameObject effect)
		{
			if (effect != null)
			{
				RegisterAssetPool(effect.GetHashCode(), effect);
			}
		}

		/// <summary>
		/// Iterates a new, empty dictionary, so the returned list is always empty.
		/// </summary>
		public List<int> GetCommonEffectList()
		{
            IDictionary<string, int> effDic = new Dictionary<string, int>();

			List<int> list = new List<int>();
			foreach (var pair in effDic)
			{
				list.Add(pair.Value);
			}

			return list;
		}

		public List<int> GetPvPEffectList()
		{
            IDictionary<string, int> effDic = new Dictionary<string, int>();

			List<int> list = new List<int>();
			foreach (var pair in effDic)
			{
				list.Add(pair.Value);
			}

			return list;
		}

		public List<int> GetEnemyEffectList()
		{
			return new List<int>();
		}

		public List<int> GetPlayerEffectList()
		{
			return new List<int>();
		}

		public List<int> GetFieldEffectList()
		{
			return new List<int>();
		}

		/// <summary>
		/// Recycles every active effect, then clears the list.
		/// </summary>
		public void ReadyRetry()
		{
			// ToList takes a snapshot, because DestroyEffect removes entries from m_ActiveEffects
			// while the loop runs, and changing a List during its own ForEach throws.
			this.m_ActiveEffects.ToList().ForEach(activeEffect =>
			{
				if (activeEffect != null)
				{
					DestroyEffect(activeEffect.gameObject);
				}
			});

			this.m_ActiveEffects.Clear();
		}

		/// <summary>
		/// Recycles only active effects sitting at the scene root. Effects attached to any parent,
		/// including the manager, are kept.
		/// </summary>
		public void HideEffectIfParentNull()
		{
			this.m_ActiveEffects.ToList().ForEach(activeEffect =>
			{
				if (activeEffect != null)
				{
					if(!activeEffect.transform.parent)
					{
						DestroyEffect(activeEffect.gameObject);
					}
				}
			});
		}

		//기종에 따라 최대 이펙트 개수 연산
		public void ApplyGraphicConfig(bool isSimple)
		{
			// The new limits only affect later spawns. Effects already active are not trimmed.
			if (isSimple)
			{
				this.m_ActiveLimitTotal = ACTIVE_LIMIT_TOTAL_MAX;
				this.m_ActiveLimitEach = ACTIVE_LIMIT_EACH_MAX;
			}
			else
			{
				this.m_ActiveLimitTotal = ACTIVE_LIMIT_INFINITY;
				this.m_ActiveLimitEach = ACTIVE_LIMIT_INFINITY;
			}
		}

		/// <summary>
		/// Hash to a list of objects, kept in insertion order. It is created lazily by
		/// RoleChangeState and never pooled or destroyed by the manager.
		/// </summary>
		Dictionary<int, List<GameObject>> listParticleEff;
		/// <summary>
		/// Drops the whole list for hash without destroying its objects.
		/// </summary>
		public void CleanRoleState(int hash)
		{
			if (listParticleEff == null)
			{
				return;
			}

			if (!listParticleEff.ContainsKey(hash))
			{
				return;
			}

			listParticleEff.Remove(hash);
		}

		/// <summary>
		/// Appends gobj under hash, creating the table and list as needed. The same object can be
		/// added more than once.
		/// </summary>
		public void RoleChangeState(int hash, GameObject gobj)
		{
			if (listParticleEff == null)
			{
				listParticleEff = new Dictionary<int, List<GameObject>>();
			}

			if (!listParticleEff.ContainsKey(hash))
			{
				listParticleEff.Add(hash, new List<GameObject>());
			}

			listParticleEff[hash].Add(gobj);
		}

		/// <summary>
		/// id is the position in insertion order. Returns null when the table, the hash or that
		/// position does not exist.
		/// </summary>
		public GameObject GetParticleEff(int hash, int id)
		{
			if(listParticleEff == null)
			{
				return null;
			}

			if(!listParticleEff.ContainsKey(hash))
			{
				return null;
			}

			if(listParticleEff[hash].Count <= id)
			{
				return null;
			}

			return listParticleEff[hash][id];
		}
		#endregion Old Code

		/// <summary>
		/// Registers the prefab, then ensures one pooled instance exists. Repeat calls add nothing,
		/// because PreLoad stops at a pool count of 1.
		/// </summary>
		public void RegisterAssetPoolAndLoad(Battle.EffGobj effgobj)
		{
			if (!effgobj.hasData)
			{
				return;
			}
            
			RegisterAssetPool(effgobj);
			PreLoad(effgobj.id, 1);
		}

		/// <summary>
		/// Starts a tracking round in Prepare. EndFight closes it.
		/// </summary>
		public void StartFight()
		{
			this.prepare.OnceStart();
		}

		/// <summary>
		/// Marks key as used in the current round without supplying an asset.
		/// </summary>
		public void UpdateEffPre(string key)
		{
			this.prepare.JudgeAddUpdate(key, null);
		}

		/// <summary>
		/// Each key Prepare reports must parse as an int, otherwise int.Parse throws
		/// FormatException. Ids without a registered prefab are skipped before their pools are
		/// touched.
		/// </summary>
		public void EndFight()
		{
			List<PrepareVo> removeVos = this.prepare.OnceEnd();
			for (int rIdx = 0, rMax = removeVos.Count; rIdx < rMax; rIdx++)
			{
				int eId = int.Parse(removeVos[rIdx].key);
				if (!m_EffectAssetPool.ContainsKey(eId))
				{
					continue;
				}

				m_EffectAssetPool.Remove(eId);

				if (!m_EffectPool.ContainsKey(eId))
				{
					continue;
				}

				List<GameObject> pools = m_EffectPool[eId];
				for (int eIdx = 0, eMax = pools.Count; eIdx < eMax; eIdx++)
				{
					try
					{
						// The real-destroy flag drops the controller from the active list and
						// owner keys without pooling it, and the object is then destroyed
						// outright.
						EffectController ec = pools[eIdx].GetComponent<EffectController>();
						this.DestroyEffect(ec, true);
						Object.Destroy(pools[eIdx]);
					}
					catch
					{
						// A failure on one entry is logged with its name when it still exists, and
						// the loop goes on to the next entry.
						if (pools[eIdx].gameObject != null)
						{
							Debug.LogError("EffectManager的预设有问题 : " + pools[eIdx].gameObject.name);
						}
					}
				}
				m_EffectPool.Remove(eId);
			}
		}
	}
}
