/************************************************
 * 
 * LoadManager 主要管理資源
 * (Resource Folder Resources.Load 
 * 和 已經遭遇過一次的AssetBundle Load)
 * 
 * *********************************************/
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using Newtonsoft.Json;
using AssetBundles;
using AssetBundleRequest = AssetBundles.AssetBundleRequest;
using M;

/// <summary>
/// Keeps one live component that does four jobs. It loads Resources assets and caches each result
/// under its path. It records which keys asked for each cached object, so safe unloads only release
/// an object once no key still holds it. It polls pending resource loads and scene loads from its
/// update loops and fires their callbacks. It also keeps a static registry of asset bundle
/// operations tagged with group names, so a bundle is unloaded only after its last group lets go.
/// </summary>
public class LoadManager : BaseISingleton<LoadManager>
{
	#region DataTemp
	/// <summary>
	/// Scratch fields shared by several methods. Array fields are set back to null after use, so no
	/// method depends on a value left here by another. Where one method calls another that also
	/// writes tempI, the caller has finished its own loop over tempI before the call, or returns
	/// right after it.
	/// </summary>
	string tempStr = string.Empty;
	int tempI;
	int tempIndex;
	bool tempBool;
	UnityEngine.Object[] tempArrayObj;
	UnityEngine.Object[] tempArrayObj2;
	string[] tempArrayStr;
	List<string> tempListStr;
	List<UnityEngine.Object> tempListObj;
	/// <summary>
	/// Instantiated in Awake from the "LoadScene" prefab and kept across scene changes; all
	/// scene-load progress handles are added to it.
	/// </summary>
	LoadProgressUI loadSceneUI;
	/// <summary>
	/// Instantiated in Awake from the "LoadResources" prefab; async Resources loads that show UI
	/// add their handles here.
	/// </summary>
	LoadProgressUI loadResourcesUI;
	/// <summary>
	/// A single slot replaced by SetProgress. DoLoadLevelUpdate passes it the mean progress of the
	/// tracked scene operations.
	/// </summary>
	Action<float> ProgressAction;
	/// <summary>
	/// Holds only one callback, and each level-load call overwrites it. With overlapping loads, the
	/// callback stored last runs once, when every tracked operation reports done.
	/// </summary>
	Action loadLevelAction;
	/// <summary>
	/// Set when an async Resources request is queued. DoResourcesUpdate clears it once the pending
	/// table is empty.
	/// </summary>
	private bool doResourcesUpdate;
	/// <summary>
	/// Set by the level-load methods to let DoLoadLevelUpdate poll loadLevelAsyncOperation.
	/// </summary>
	private bool doLoadLevelUpdate;
	#endregion

	#region Properity
	/// <summary>
	/// 讀取頁面控制器
	/// </summary>
	public LoadProgressUI LoadSceneUI
	{
		get
		{
			return loadSceneUI;
		}
	}
	/// <summary>
	/// 讀取資源控制器
	/// </summary>
	public LoadProgressUI LoadResourcesUI
	{
		get
		{
			return loadResourcesUI;
		}
	}
	#endregion
	#region Load
	/// <summary>
	/// Must be true before the first instance wakes, because Awake reads both UI prefabs from the
	/// remapped "loadmanager/resources" bundle. Reset sets it back to false.
	/// </summary>
	public static bool IsLoadLoadManagerAsset = false;
	/// <summary>
	/// 添加Load listen
	/// </summary>
	public Dictionary<string, LoadProgressUI> LoadUiDic = new Dictionary<string, LoadProgressUI>();

	/// <summary>
	/// Maps each path to every caller waiting on it. The first entry owns the real ResourceRequest
	/// and later entries share it, so a path is fetched once however many callers ask for it.
	/// </summary>
	Dictionary<string, List<MResourceRequest>> LoadResourcesRequestDict = new Dictionary<string, List<MResourceRequest>>();

	/// <summary>
	/// Queue filled by GetRemoveSuccestList and drained by RemoveSuccessResources. Removal is
	/// deferred so the foreach over successReqObjectDict.Keys never sees its dictionary change.
	/// </summary>
	List<UnityEngine.Object> removeSuccessList = new List<UnityEngine.Object>();

	/// <summary>
	/// Cache of finished loads: path → distinct objects loaded from it. Several types can share one
	/// path; for example "ui/icon" may hold both a Texture2D and a Sprite.
	/// </summary>
	Dictionary<string, UnityEngine.Object[]> successResourcesRequestDict = new Dictionary<string, UnityEngine.Object[]>();

	/// <summary>
	/// Reverse of successResourcesRequestDict (object → its path). An object may be registered
	/// under only one path, because Dictionary.Add throws ArgumentException on a second
	/// registration.
	/// </summary>
	Dictionary<UnityEngine.Object, string> successReqObjectDict = new Dictionary<UnityEngine.Object, string>();

	/// <summary>
	/// Counts of async loads still in flight per (path, type). While a matching entry exists,
	/// GetRemoveSuccestList will not queue the cached object of that path and runtime type.
	/// </summary>
	List<LoadReflection> loadReflections = new List<LoadReflection>();

	/// <summary>
	/// Object → the non-empty keys that have requested it. Safe unloads consult this list and
	/// release the object only when the key being released is the last one listed.
	/// </summary>
	Dictionary<UnityEngine.Object, string[]> successReqObjectReflections = new Dictionary<UnityEngine.Object, string[]>();

	/// <summary>
	/// Batch tag → the callback to run when every request of that batch has finished. The entry is
	/// removed after it runs.
	/// </summary>
	Dictionary<string, Action> groupCompletedAction = new Dictionary<string, Action>();

	/// <summary>
	/// Scene operations polled by DoLoadLevelUpdate. The list is emptied only once every entry
	/// reports isDone.
	/// </summary>
	List<AsyncOperation> loadLevelAsyncOperation = new List<AsyncOperation>();

	/// <summary>
	/// One caller's interest in a path: the type and key it asked with, its per-item callback, and
	/// the batch tag it belongs to.
	/// </summary>
	private class MResourceRequest
	{
		public string path { get; set; }
		public bool isAssetBundle;
		public Type type;
		/// <summary>
		/// Set the first time the poll sees the request done, so the request's caching and its
		/// callback run once even though the poll repeats every Update and FixedUpdate.
		/// </summary>
		public bool doFinsh;
		public ResourceRequest request;
		public AssetBundleLoadAssetOperation bundleOp;
		public Action<UnityEngine.Object> action;
		public string key = string.Empty;
		/// <summary>
		/// Empty for single loads; a GUID string for members of a batch. DoResourcesUpdate clears
		/// it after the request finishes.
		/// </summary>
		public string group = string.Empty;
	}
	private class LoadReflection
	{
		public Type type;
		public string path;
		/// <summary>
		/// Number of pending async requests for this path and type. The entry is dropped when the
		/// count falls to zero.
		/// </summary>
		public int reflTimes;
	}
	#endregion
	/// <summary>
	/// Hides the base class's CreateInstance: it does not search the scene and always builds a new
	/// GameObject when none is live. Unity runs Awake while the component is added in the
	/// GameObject constructor, so Awake has already claimed instance before the assignment below,
	/// which writes the same component.
	/// </summary>
	public static LoadManager CreateInstance(bool dontDestroyOnLoad = false)
	{
		if (instance == null)
		{
			GameObject _instanceObj = new GameObject(typeof(LoadManager).Name, typeof(LoadManager));
			instance = _instanceObj.GetComponent<LoadManager>();
			if (dontDestroyOnLoad)
			{
				UnityEngine.Object.DontDestroyOnLoad(_instanceObj);
			}
			return instance;
		}
		else
		{
			return instance;
		}
	}

	/// <summary>
	/// A duplicate instance is destroyed by CheckInstance and stops here, so only the first
	/// instance ever instantiates the two UI prefabs.
	/// </summary>
	protected override void Awake()
	{
		if (!CheckInstance())
			return;
		DontDestroyOnLoad(gameObject);
		string variant = string.Empty;
		GameObject prefab = null;
		// Precondition: the bundle named by RemapVariantName("loadmanager/resources") must already
		// be loaded, with IsLoadLoadManagerAsset set true, before any call that creates the
		// instance.
		if (IsLoadLoadManagerAsset)
		{
			prefab = AssetBundles.AssetBundleManager.GetLoadedAssetBundle(AssetBundles.AssetBundleManager.RemapVariantName("loadmanager/resources"), out variant).m_AssetBundle.LoadAsset<GameObject>("LoadScene");
		}
		else
			Debug.LogError("LoadManager.IsLoadLoadManager Must Load First");
		// The UI copy is marked DontDestroyOnLoad so the same progress UI serves loads that
		// replace the scene. It starts hidden until a load calls StartProgress.
		GameObject tempObject = Instantiate(prefab);
		DontDestroyOnLoad(tempObject);
		loadSceneUI = tempObject.GetComponent<LoadProgressUI>();
		loadSceneUI.gameObject.SetActive(false);
		if (IsLoadLoadManagerAsset)
		{
			prefab = AssetBundles.AssetBundleManager.GetLoadedAssetBundle(AssetBundles.AssetBundleManager.RemapVariantName("loadmanager/resources"), out variant).m_AssetBundle.LoadAsset<GameObject>("LoadResources");
		}
		else
			Debug.LogError("LoadManager.IsLoadLoadManager Must Load First");
		tempObject = Instantiate(prefab);
		DontDestroyOnLoad(tempObject);
		loadResourcesUI = tempObject.GetComponent<LoadProgressUI>();
		loadResourcesUI.gameObject.SetActive(false);
	}

	#region LoadLevel
	/// <summary>
	/// Every static entry point first makes sure a live instance exists, creating a persistent one
	/// on demand. Overloads without UI arguments show the UI and use a closing delay of 0.
	/// </summary>
	public static AsyncOperation LoadLevelAsync(int indext)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAsync(indext, null, true, 0);
	}
	public static AsyncOperation LoadLevelAsync(int indext, Action action)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAsync(indext, action, true, 0);
	}
	public static AsyncOperation LoadLevelAsync(int indext, Action action, bool isShowUI, float _timeForClosingUI)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAsync(indext, action, isShowUI, _timeForClosingUI);
	}
	public static AsyncOperation LoadLevelAsync(string levelName)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAsync(levelName, null, true, 0);
	}
	public static AsyncOperation LoadLevelAsync(string levelName, Action action)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAsync(levelName, action, true, 0);
	}
	public static AsyncOperation LoadLevelAsync(string levelName, Action action, bool isShowUI, float _timeForClosingUI)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAsync(levelName, action, isShowUI, _timeForClosingUI);
	}
	/// <summary>
	/// M_LoadLevels the async.
	/// </summary>
	/// <param name="indext">Indext.</param>
	/// <param name="action">Action.</param>
	/// <param name="timeForClosingUI">等待proress條走完 多久後關閉頁面</param>
	/// <param name="isShowUI">Is show U.</param>
	AsyncOperation M_LoadLevelAsync(int indext, Action action, bool isShowUI, float _timeForClosingUI)
	{
		// SceneManager.LoadSceneAsync with only an index or name loads in Single mode, replacing
		// the open scenes.
		return _M_LoadLevelAsync(SceneManager.LoadSceneAsync(indext), action, isShowUI, _timeForClosingUI);
	}
	AsyncOperation M_LoadLevelAsync(string levelName, Action action, bool isShowUI, float _timeForClosingUI)
	{
		return _M_LoadLevelAsync(SceneManager.LoadSceneAsync(levelName), action, isShowUI, _timeForClosingUI);
	}
	/// <summary>
	/// Shared tail of the Single-mode loads: queue the operation for polling, optionally bind a
	/// level progress handle to it, then store the completion callback.
	/// </summary>
	AsyncOperation _M_LoadLevelAsync(AsyncOperation async, Action action, bool isShowUI, float _timeForClosingUI)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		doLoadLevelUpdate = true;
		loadLevelAsyncOperation.Add(async);
		// The closing delay is written even when isShowUI is false, so it also applies to
		// whichever load shows the UI next.
		loadSceneUI.timeForClosingUI = _timeForClosingUI;
		if (isShowUI)
		{
			LoadingProgressInfo l = loadSceneUI.AddHandle(LoadingProgressInfo.ProgressType.Level, null, null, 1);
			l.levelAsync = async;
			loadSceneUI.StartProgress();
		}
		loadLevelAction = action;
		// Returns the operation added just above, the last list element.
		return loadLevelAsyncOperation[loadLevelAsyncOperation.Count - 1];
	}
	public static AsyncOperation LoadLevelAdditiveAsync(int index, Action action)
	{
		return LoadLevelAdditiveAsync(index, action, true);
	}
	public static AsyncOperation LoadLevelAdditiveAsync(int index, Action action, bool isShowUI)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAdditiveAsync(index, action, isShowUI);
	}
	/// <summary>
	/// Additive loads add the new scene to the open ones. Unlike _M_LoadLevelAsync, they leave
	/// loadSceneUI.timeForClosingUI unchanged.
	/// </summary>
	AsyncOperation M_LoadLevelAdditiveAsync(int index, Action action, bool isShowUI)
	{
		doLoadLevelUpdate = true;
		AsyncOperation async = SceneManager.LoadSceneAsync(index, LoadSceneMode.Additive);
		loadLevelAsyncOperation.Add(async);
		if (isShowUI)
		{
			LoadingProgressInfo l = loadSceneUI.AddHandle(LoadingProgressInfo.ProgressType.Level, null, null, 1);
			l.levelAsync = async;
			loadSceneUI.StartProgress();
		}
		loadLevelAction = action;
		return loadLevelAsyncOperation[loadLevelAsyncOperation.Count - 1];
	}
	public static AsyncOperation LoadLevelAdditiveAsync(string levelName, Action action)
	{
		return LoadLevelAdditiveAsync(levelName, action, true);
	}
	public static AsyncOperation LoadLevelAdditiveAsync(string levelName, Action action, bool isShowUI)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadLevelAdditiveAsync(levelName, action, isShowUI);
	}
	AsyncOperation M_LoadLevelAdditiveAsync(string levelName, Action action, bool isShowUI)
	{
		doLoadLevelUpdate = true;
		AsyncOperation async = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
		loadLevelAsyncOperation.Add(async);
		if (isShowUI)
		{
			LoadingProgressInfo l = loadSceneUI.AddHandle(LoadingProgressInfo.ProgressType.Level, null, null, 1);
			l.levelAsync = async;
			loadSceneUI.StartProgress();
		}
		loadLevelAction = action;
		return loadLevelAsyncOperation[loadLevelAsyncOperation.Count - 1];
	}
	public static void LoadLevelAdditiveAsync(int[] index, Action action)
	{
		LoadLevelAdditiveAsync(index, action, true);
	}
	public static void LoadLevelAdditiveAsync(int[] indexts, Action action, bool isShowUI)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_LoadLevelAdditiveAsync(indexts, action, isShowUI);
	}
	/// <summary>
	/// Starts every additive load at once and adds one progress handle per scene. StartProgress
	/// runs a single time after all handles exist. The one callback waits for the whole set, since
	/// DoLoadLevelUpdate fires it only when every tracked operation is done.
	/// </summary>
	void M_LoadLevelAdditiveAsync(int[] index, Action action, bool isShowUI)
	{
		for (int i = 0; i < index.Length; i++)
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(index[i], LoadSceneMode.Additive);
			loadLevelAsyncOperation.Add(async);
			if (isShowUI)
			{
				LoadingProgressInfo l = loadSceneUI.AddHandle(LoadingProgressInfo.ProgressType.Level, null, null, 1);
				l.levelAsync = async;
			}
		}
		if (isShowUI)
		{
			loadSceneUI.StartProgress();
		}
		loadLevelAction = action;
	}
	public static void LoadLevelAdditiveAsync(string[] levelNames, Action action)
	{
		LoadLevelAdditiveAsync(levelNames, action, true);
	}
	public static void LoadLevelAdditiveAsync(string[] levelNames, Action action, bool isShowUI)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_LoadLevelAdditiveAsync(levelNames, action, isShowUI);
	}
	void M_LoadLevelAdditiveAsync(string[] levelNames, Action action, bool isShowUI)
	{
		for (int i = 0; i < levelNames.Length; i++)
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(levelNames[i], LoadSceneMode.Additive);
			loadLevelAsyncOperation.Add(async);
			if (isShowUI)
			{
				LoadingProgressInfo l = loadSceneUI.AddHandle(LoadingProgressInfo.ProgressType.Level, null, null, 1);
				l.levelAsync = async;
			}
		}
		if (isShowUI)
		{
			loadSceneUI.StartProgress();
		}
		loadLevelAction = action;
	}

	#endregion
	#region LoadResources
	/// <summary>
	/// 直接Load resource.
	/// </summary>
	/// <returns>The resources.</returns>
	/// <param name="path">Path.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T LoadResources<T>(string path) where T : UnityEngine.Object
	{
		return LoadResources<T>(string.Empty, path);
	}

	/// <summary>
	/// Checks the cache first and falls back to a blocking Resources.Load. A found result is cached
	/// under the path, together with the key. A cache hit goes through M_GetResources without the
	/// key, so only a fresh load records the key. The cache compares exact runtime types, so
	/// LoadResources&lt;UnityEngine.Object&gt; does not reuse a cached Texture2D.
	/// </summary>
	public static T LoadResources<T>(string key, string path) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		T obj = instance.M_GetResources<T>(path);
		if (obj)
			return obj;
		// Resources.Load returns null for a missing path. The implicit bool check also treats a
		// destroyed object as missing, so nothing is cached in that case.
		obj = Resources.Load<T>(path);
		if (obj)
			instance.AddSuccessResource(key, path, obj);
		return obj;
	}
	/// <summary>
	/// 非同步Load resource.
	/// </summary>
	/// <returns>The resources.</returns>
	/// <param name="path">Path.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static ResourceRequest LoadResourcesAsync<T>(string path, Action<UnityEngine.Object> action) where T : UnityEngine.Object
	{
		return LoadResourcesAsync<T>(path, action, true);
	}

	/// <summary>
	/// Uses an empty key, so the loaded object carries no key for safe unloads.
	/// </summary>
	public static ResourceRequest LoadResourcesAsync<T>(string path, Action<UnityEngine.Object> action, bool showUI) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadResourcesAsync<T>(string.Empty, path, action, showUI);
	}
	public static ResourceRequest LoadResourcesAsync<T>(string key, string path, Action<UnityEngine.Object> action, bool showUI) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadResourcesAsync<T>(key, path, action, showUI);
	}
	/// <summary>
	/// AddNewLoadResourcesRequest returns null only when the path is already cached with type T. In
	/// that case the callback runs synchronously with the cached object, and the caller gets null
	/// instead of a request. A path that is already loading returns the shared request, which still
	/// counts a pending reflection.
	/// </summary>
	ResourceRequest M_LoadResourcesAsync<T>(string key, string _path, Action<UnityEngine.Object> _action, bool isShowUI) where T : UnityEngine.Object
	{
		ResourceRequest _request = null;
		_request = AddNewLoadResourcesRequest<T>(key, _path, _action, isShowUI, string.Empty);
		if (_request != null)
		{
			doResourcesUpdate = true;
			if (isShowUI)
			{
				loadResourcesUI.StartProgress(0.5f);
			}
			AddLoadReflection<T>(_path);
		}
		else if (_action != null)
		{
			_action(M_GetResources<T>(_path, key));
		}
		return _request;
	}
	public static ResourceRequest[] LoadResourcesAsync<T>(string[] paths) where T : UnityEngine.Object
	{
		return LoadResourcesAsync<T>(paths, null, null, true);
	}
	public static ResourceRequest[] LoadResourcesAsync<T>(string[] paths, Action allCompletedAction) where T : UnityEngine.Object
	{
		return LoadResourcesAsync<T>(paths, null, allCompletedAction, true);
	}
	public static ResourceRequest[] LoadResourcesAsync<T>(string[] paths, Action<UnityEngine.Object> action, Action allCompletedAction) where T : UnityEngine.Object
	{
		return LoadResourcesAsync<T>(paths, action, allCompletedAction, true);
	}
	public static ResourceRequest[] LoadResourcesAsync<T>(string[] paths, Action<UnityEngine.Object> action, Action allCompletedAction, bool isShowUI) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadResourcesAsync<T>(string.Empty, paths, action, allCompletedAction, isShowUI);
	}
	public static ResourceRequest[] LoadResourcesAsync<T>(string key, string[] paths, Action<UnityEngine.Object> action, Action allCompletedAction, bool isShowUI) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_LoadResourcesAsync<T>(key, paths, action, allCompletedAction, isShowUI);
	}
	/// <summary>
	/// The GUID tag makes each batch its own group, so two batches that share paths keep separate
	/// completion callbacks. Paths already cached get their callback immediately. Example with 3
	/// paths, 1 cached: _count ends at 2, action runs once now, and allCompletedAction is stored
	/// under the tag until the other two finish.
	/// </summary>
	ResourceRequest[] M_LoadResourcesAsync<T>(string key, string[] _paths, Action<UnityEngine.Object> action, Action allCompletedAction, bool isShowUI) where T : UnityEngine.Object
	{
		string multiTag = System.Guid.NewGuid().ToString();
		List<ResourceRequest> requestAry = new List<ResourceRequest>();
		int _count = _paths.Length;

		int i = 0;

		// Despite its name, this list collects the paths for which no request was created, which
		// are the ones already cached with type T.
		List<string> resPathLoadFaild = new List<string>();
		for (i = 0; i < _paths.Length; ++i)
		{
			var path = _paths[i];
			ResourceRequest _request = AddNewLoadResourcesRequest<T>(key, path, action, isShowUI, multiTag);
			if (_request != null)
			{
				doResourcesUpdate = true;
				requestAry.Add(_request);
				AddLoadReflection<T>(path);

			}
			else
			{
				_count--;
				resPathLoadFaild.Add(_paths[i]);
			}
		}
		if (action != null)
		{
			for (i = 0; i < resPathLoadFaild.Count; ++i)
			{
				// These paths are cached, so LoadResources returns the cached object straight away
				// without loading anything.
				action(LoadResources<T>(key, resPathLoadFaild[i]));
			}
			action = null;
		}
		// Covers a batch that needed no loading, including an empty paths array where _count
		// starts at 0: the completion callback runs before this method returns.
		if (_count <= 0)
		{
			if (allCompletedAction != null)
			{
				allCompletedAction();
			}
		}
		else
		{
			if (allCompletedAction != null)
			{
				groupCompletedAction[multiTag] = allCompletedAction;
			}
		}

		if (isShowUI)
		{
			loadResourcesUI.StartProgress(0.5f);
		}
		return requestAry.ToArray();
	}

	/// <summary>
	/// Counts one more pending request for (path, T). For example, two async loads of "fx/boom" as
	/// GameObject give reflTimes 2, and each finished request in DoResourcesUpdate takes one away.
	/// </summary>
	void AddLoadReflection<T>(string _path) where T : UnityEngine.Object
	{
		LoadReflection LR = loadReflections.Find(x => x.path == _path && x.type == typeof(T));
		if (LR != null)
		{
			LR.reflTimes += 1;
		}
		else
		{
			loadReflections.Add(new LoadReflection { path = _path, type = typeof(T), reflTimes = 1 });
		}
	}
	/// <summary>
	/// The type argument is the Type itself, matched by reference against the stored type. A
	/// missing entry is ignored, so an extra removal does nothing.
	/// </summary>
	void RemoveLoadReflection<T>(string _path, T _type) where T : System.Type
	{
		int tempIndex = loadReflections.FindIndex(x => x.path == _path && x.type == _type);
		if (tempIndex >= 0)
		{
			LoadReflection LR = loadReflections[tempIndex];
			LR.reflTimes--;
			if (LR.reflTimes <= 0)
			{
				loadReflections.Remove(LR);
			}
		}
	}
	/// <summary>
	/// Three cases. The path is cached with type T: return null and start nothing. No request is
	/// pending for the path: start Resources.LoadAsync and add a progress handle. A request is
	/// pending: append a joiner that reuses the first entry's ResourceRequest. A joiner adds no
	/// progress handle, and its callback fires when the shared load finishes.
	/// </summary>
	ResourceRequest AddNewLoadResourcesRequest<T>(string _key, string _path, Action<UnityEngine.Object> _action, bool isShowUI, string _multiTag) where T : UnityEngine.Object
	{
		if (IsResourcesExit<T>(_path))
		{
			return null;
		}
		if (!LoadResourcesRequestDict.ContainsKey(_path))
		{
			LoadResourcesRequestDict[_path] = new List<MResourceRequest>();
			ResourceRequest _request = Resources.LoadAsync<T>(_path);
			_request.allowSceneActivation = true;
			LoadResourcesRequestDict[_path].Add(new MResourceRequest { path = _path, request = _request, type = typeof(T), action = _action, group = _multiTag, key = _key });

			if (isShowUI)
			{
				LoadingProgressInfo l = loadResourcesUI.AddHandle(LoadingProgressInfo.ProgressType.Resources, null, null, 1);
				l.resourcesRequest = _request;

			}
			return _request;
		}
		else
		{
			var req = new MResourceRequest();
			req.path = _path;
			req.action = _action;
			req.group = _multiTag;
			req.key = _key;
			req.doFinsh = false;
			req.request = LoadResourcesRequestDict[_path][0].request;
			req.type = typeof(T);
			LoadResourcesRequestDict[_path].Add(req);
			return req.request;
		}

	}

	/// <summary>
	/// Records the key first, then adds obj to the path's array unless that exact object is already
	/// there. Example: "ui/icon" holds [Texture2D]; caching a Sprite from it gives [Texture2D,
	/// Sprite] and maps the Sprite back to "ui/icon". A repeat call with the same object only
	/// records the extra key.
	/// </summary>
	void AddSuccessResource<T>(string key, string _path, T obj) where T : UnityEngine.Object
	{
		// The static object.Equals here tests for a null reference only.
		if (object.Equals(obj, null))
			return;
		CheckSuccessReqObjectReflections(key, obj);
		if (successResourcesRequestDict.TryGetValue(_path, out tempArrayObj))
		{
			bool isFind = false;
			if (!object.Equals(tempArrayObj[0], obj))
			{
				for (tempI = 1; tempI < tempArrayObj.Length; ++tempI)
				{
					if (tempArrayObj[tempI] == obj)
					{
						isFind = true;
						break;
					}
				}
				if (!isFind)
				{
					Array.Resize(ref tempArrayObj, tempArrayObj.Length + 1);
					tempArrayObj[tempArrayObj.Length - 1] = obj;
					successResourcesRequestDict[_path] = tempArrayObj;
					successReqObjectDict.Add(obj, _path);
				}
			}
			tempArrayObj = null;
		}
		else
		{
			tempArrayObj = new UnityEngine.Object[1] { obj };
			successResourcesRequestDict.Add(_path, tempArrayObj);
			successReqObjectDict.Add(obj, _path);
		}
	}
	/// <summary>
	/// Asks every cached object whether it can be released. The inner call only queues objects in
	/// removeSuccessList, so the foreach over Keys is never invalidated.
	/// </summary>
	void GetRemoveSuccestList(string[] key, bool safeRemove)
	{
		foreach (var item in successReqObjectDict.Keys)
		{
			GetRemoveSuccestList(key, item, safeRemove);
		}
	}
	string _getRSLPath = string.Empty;
	/// <summary>
	/// Precondition: _obj must be in successReqObjectDict, because the indexer throws
	/// KeyNotFoundException otherwise. An object is queued only if no load for its path and runtime
	/// type is pending and it is still in its path's array. In safe mode, keys recorded for it can
	/// keep it. With keys ["shop","bag"], releasing "shop" leaves ["bag"] and keeps the object;
	/// releasing "bag" afterwards queues it. An empty key keeps any object that still lists a key.
	/// </summary>
	void GetRemoveSuccestList<T>(string[] keys, T _obj, bool safeRemove) where T : UnityEngine.Object
	{
		_getRSLPath = successReqObjectDict[_obj];
		tempIndex = -1;
		for (tempI = 0; tempI < loadReflections.Count; ++tempI)
		{
			if (loadReflections[tempI].path == _getRSLPath && loadReflections[tempI].type == _obj.GetType())
			{
				tempIndex = tempI;
				break;
			}
		}
		// A matching pending load means a callback will hand this object out again, so it stays
		// cached until that load completes.
		if (tempIndex < 0)
		{
			if (IsResourcesExit(_getRSLPath, _obj))
			{
				if (safeRemove && successReqObjectReflections.TryGetValue(_obj, out tempArrayStr))
				{
					for (tempI = 0; tempI < keys.Length; ++tempI)
					{
						if (!object.Equals(keys[tempI], string.Empty))
						{
							if (tempArrayStr.Length == 1)
							{
								if (object.Equals(tempArrayStr[0], keys[tempI]))
								{
									tempArrayStr = null;
								}
								else
								{
									tempArrayStr = null;
									return;
								}
							}
							else if (tempArrayStr.Length > 1)
							{
								// With several keys recorded, only the released key is taken out.
								// The object stays cached for the keys that remain.
								tempListStr = new List<string>(tempArrayStr);
								tempListStr.Remove(keys[tempI]);
								successReqObjectReflections[_obj] = tempListStr.ToArray();
								tempListStr = null;
								tempArrayStr = null;
								return;
							}
							else
							{
								tempArrayStr = null;
							}
						}
						else
						{
							if (tempArrayStr.Length > 0)
							{
								tempArrayStr = null;
								return;
							}
							else
							{
								tempArrayStr = null;
							}
						}
					}
				}
				// Reached in non-safe mode, or in safe mode when no key remains. Dropping the key
				// list keeps later key checks from seeing this released object.
				if (successReqObjectReflections.Count > 0)
					successReqObjectReflections.Remove(_obj);
				removeSuccessList.Add(_obj);
			}
		}
	}
	/// <summary>
	/// Empties the queue from the front. Each entry loses its reverse mapping and its place in the
	/// path's array. The objects themselves are only forgotten here, not destroyed;
	/// Resources.UnloadUnusedAssets then frees the assets nothing else references.
	/// </summary>
	void RemoveSuccessResources(bool resourcesUnload = true)
	{
		while (removeSuccessList.Count > 0)
		{
			if (successReqObjectDict.TryGetValue(removeSuccessList[0], out tempStr))
			{
				successReqObjectDict.Remove(removeSuccessList[0]);
				if (successResourcesRequestDict.TryGetValue(tempStr, out tempArrayObj))
				{
					// The released object is taken out of its path's list; a path left empty is
					// removed.
					if (Array.IndexOf(tempArrayObj, removeSuccessList[0]) >= 0)
					{
						if (tempArrayObj.Length <= 1)
						{
							successResourcesRequestDict.Remove(tempStr);
						}
						else
						{
							tempListObj = new List<UnityEngine.Object>(tempArrayObj);
							tempListObj.Remove(removeSuccessList[0]);
							successResourcesRequestDict[tempStr] = tempListObj.ToArray();
							tempListObj = null;
						}
					}
					tempArrayObj = null;
				}
			}
			removeSuccessList.RemoveAt(0);
		}
		if (resourcesUnload)
		{
			Resources.UnloadUnusedAssets();
		}
	}
	/// <summary>
	/// True only when the path is cached with exactly type T, the same test
	/// AddNewLoadResourcesRequest uses to skip loading.
	/// </summary>
	public static bool IsExit<T>(string path) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.IsResourcesExit<T>(path);
	}
	bool IsResourcesExit(string _path)
	{
		return successResourcesRequestDict.ContainsKey(_path);
	}
	/// <summary>
	/// Identity test: is this exact object among the ones cached for the path, whatever its type?
	/// </summary>
	bool IsResourcesExit<T>(string _path, T obj) where T : UnityEngine.Object
	{
		if (successResourcesRequestDict.TryGetValue(_path, out tempArrayObj))
		{
			if (tempArrayObj.Length == 0)
			{
				return false;
			}
			if (object.Equals(tempArrayObj[0], obj))
			{
				tempArrayObj = null;
				return true;
			}
			for (tempI = 1; tempI < tempArrayObj.Length; ++tempI)
			{
				if (object.Equals(tempArrayObj[tempI], obj))
				{
					tempArrayObj = null;
					return true;
				}
			}
		}
		tempArrayObj = null;
		return false;
	}
	/// <summary>
	/// Compares exact runtime types. A cached Texture2D makes IsResourcesExit&lt;Texture2D&gt; true
	/// but IsResourcesExit&lt;Texture&gt; false, so a load as Texture would start a new request.
	/// </summary>
	bool IsResourcesExit<T>(string _path) where T : UnityEngine.Object
	{
		if (successResourcesRequestDict.TryGetValue(_path, out tempArrayObj))
		{
			if (tempArrayObj.Length == 0)
			{
				return false;
			}
			if (object.Equals(tempArrayObj[0].GetType(), typeof(T)))
			{
				tempArrayObj = null;
				return true;
			}
			for (tempI = 1; tempI < tempArrayObj.Length; ++tempI)
			{
				if (object.Equals(tempArrayObj[tempI].GetType(), typeof(T)))
				{
					tempArrayObj = null;
					return true;
				}
			}
		}
		tempArrayObj = null;
		return false;
	}

	#region  Get AssetBundle

	/// <summary>
	/// Replaces any earlier listener. The listener receives the mean progress of all tracked scene
	/// loads on each poll.
	/// </summary>
	public static void SetProgress(Action<float> progress)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_SetProgress(progress);
	}
	void M_SetProgress(Action<float> progress)
	{
		ProgressAction = progress;
	}

	/// <summary>
	/// Reads only the cache and never loads. It returns null when the path holds no object of
	/// exactly type T.
	/// </summary>
	public static T GetResources<T>(string path) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_GetResources<T>(path, string.Empty);
	}
	public static T GetResources<T>(string path, string key) where T : UnityEngine.Object
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		return instance.M_GetResources<T>(path, key);
	}
	T M_GetResources<T>(string path) where T : UnityEngine.Object
	{
		return M_GetResources<T>(path, string.Empty);
	}
	/// <summary>
	/// Returns the first cached object whose runtime type equals T. With a non-empty key, it also
	/// records that key against the object so a later safe unload of another key cannot release it.
	/// </summary>
	T M_GetResources<T>(string path, string key) where T : UnityEngine.Object
	{
		if (successResourcesRequestDict.TryGetValue(path, out tempArrayObj))
		{
			if (tempArrayObj.Length == 0)
			{
				return null;
			}
			if (object.Equals(tempArrayObj[0].GetType(), typeof(T)))
			{
				T t = tempArrayObj[0] as T;
				if (!string.Equals(key, string.Empty))
					CheckSuccessReqObjectReflections(key, t);
				tempArrayObj = null;
				return t;
			}
			for (tempI = 1; tempI < tempArrayObj.Length; ++tempI)
			{
				if (object.Equals(tempArrayObj[tempI].GetType(), typeof(T)))
				{
					T t = tempArrayObj[tempI] as T;
					if (!string.Equals(key, string.Empty))
						CheckSuccessReqObjectReflections(key, t);
					tempArrayObj = null;
					return t;
				}
			}
			tempArrayObj = null;
		}
		return null;
	}
	/// <summary>
	/// Adds key to the object's key list unless it is already there. Example: ["shop"] plus "bag"
	/// gives ["shop","bag"]; adding "shop" again changes nothing. An empty key or a null object is
	/// ignored.
	/// </summary>
	void CheckSuccessReqObjectReflections(string key, UnityEngine.Object obj)
	{
		if (!object.Equals(key, string.Empty) && !object.Equals(obj, null))
		{
			if (!successReqObjectReflections.TryGetValue(obj, out tempArrayStr))
			{
				successReqObjectReflections[obj] = new string[1] { key };
			}
			else
			{
				tempBool = false;
				for (tempI = 0; tempI < tempArrayStr.Length; ++tempI)
				{
					if (object.Equals(tempArrayStr[tempI], key))
					{
						tempBool = true;
						break;

					}
				}
				if (!tempBool)
				{
					Array.Resize(ref tempArrayStr, tempArrayStr.Length + 1);
					tempArrayStr[tempArrayStr.Length - 1] = key;
					successReqObjectReflections[obj] = tempArrayStr;
				}
			}
			tempArrayStr = null;
		}
	}


	/// <summary>
	/// A不safe,B safe;
	///A,B都有 unloadAsset 會 Unload;
	///B unloadAssetSafe 只有B以後unloadAsset 會 Unload
	/// </summary>
	/// <param name="_obj">_obj.</param>
	/// <param name="resourcesUnload">If set to <c>true</c> resources unload.</param>

	public static void UnloadAsset(UnityEngine.Object _obj, bool resourcesUnload = true)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_UnloadAsset(_obj, string.Empty, false, resourcesUnload);
	}
	/// <summary>
	/// Safe with an empty key: releases the object only if no key has been recorded for it.
	/// </summary>
	public static void UnLoadAssetSafe(UnityEngine.Object _obj, bool resourcesUnload = true)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_UnloadAsset(_obj, string.Empty, true, resourcesUnload);
	}
	public static void UnLoadAssetSafe(UnityEngine.Object _obj, string key, bool resourcesUnload = true)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_UnloadAsset(_obj, key, true, resourcesUnload);
	}
	/// <summary>
	/// Decides about this one object, then drains the queue. With the key-taking overload, the
	/// given key is removed from the object's list first.
	/// </summary>
	void M_UnloadAsset(UnityEngine.Object _obj, string key, bool safe, bool reaourcesUnload)
	{
		GetRemoveSuccestList(new string[1] { key }, _obj, safe);
		RemoveSuccessResources(reaourcesUnload);
	}
	/// <summary>
	/// 不safe 的直接把所有物件Unload開關成功資源表
	/// </summary>
	public static void UnloadUnusedAssets(bool resourcesUnload = true)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_UnloadUnusedAssets(false, resourcesUnload);
	}
	/// <summary>
	/// safe的 只會把currow Group Realationship 清空
	///如果資源有被其他key 呼叫過 則不會清除
	///如果當下沒人呼叫則會移除成功成功資源表
	/// </summary>

	public static void UnloadUnusedAssetsSafe(bool resourcesUnload = true)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_UnloadUnusedAssets(true, resourcesUnload);

	}
	public static void UnloadUnusedAssetsSafe(string[] key, bool resourcesUnload = true)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.M_UnloadUnusedAssets(key, true, resourcesUnload);

	}
	void M_UnloadUnusedAssets(bool safe, bool resourcesUnload)
	{
		// Wraps the empty key in a one-element array so the sweep applies the empty-key rule.
		M_UnloadUnusedAssets(new string[1] { string.Empty }, safe, resourcesUnload);
	}
	void M_UnloadUnusedAssets(string[] key, bool safe, bool resourcesUnload)
	{
		GetRemoveSuccestList(key, safe);
		RemoveSuccessResources(resourcesUnload);
	}

	#endregion

	/// <summary>
	/// Polling from both Update and FixedUpdate only checks more often. Each request is handled
	/// once through doFinsh, and callbacks are nulled after they run.
	/// </summary>
	void Update()
	{
		DoResourcesUpdate();
		DoLoadLevelUpdate();
	}
	void FixedUpdate()
	{
		DoResourcesUpdate();
		DoLoadLevelUpdate();
	}
	/// <summary>
	/// Each poll first counts how many requests each batch tag still has in the table, then handles
	/// requests that have just finished. The values are copied to an array first, because callbacks
	/// may start new loads that add to LoadResourcesRequestDict, and enumerating it directly would
	/// then throw.
	/// </summary>
	void DoResourcesUpdate()
	{
		if (doResourcesUpdate)
		{
			if (LoadResourcesRequestDict.Count > 0)
			{
				bool b = true;

				List<MResourceRequest>[] allReq = new List<MResourceRequest>[LoadResourcesRequestDict.Count];
				LoadResourcesRequestDict.Values.CopyTo(allReq, 0);
				Dictionary<string, GroupReflectionStruct> groupDic = new Dictionary<string, GroupReflectionStruct>();
				// GroupReflectionStruct is a struct, so every change to gRS below must be written
				// back into groupDic to count.
				GroupReflectionStruct gRS;
				string key = string.Empty;

				for (int i = 0; i < allReq.Length; ++i)
				{
					List<MResourceRequest> mrrs = allReq[i];
					for (int j = 0; j < mrrs.Count; ++j)
					{
						MResourceRequest mrr = mrrs[j];

						key = allReq[i][j].group;

						if (!groupDic.TryGetValue(key, out gRS))
						{
							gRS = new GroupReflectionStruct();
							gRS.tip = key;
							gRS.action = allReq[i][j].action;
							gRS.reflection++;
							groupDic[key] = gRS;
						}
						else
						{
							gRS.reflection++;
							groupDic[key] = gRS;
						}
					}
				}

				for (int i = 0; i < allReq.Length; ++i)
				{
					List<MResourceRequest> mrrs = allReq[i];
					for (int j = 0; j < mrrs.Count; ++j)
					{
						MResourceRequest mrr = mrrs[j];
						// Any unfinished request keeps the table from being cleared at the end of
						// this pass.
						if (!mrr.request.isDone)
						{
							b = false;
						}
						else if (!mrr.doFinsh)
						{
							mrr.doFinsh = true;

							// A missing path finishes with a null asset. AddSuccessResource then
							// caches nothing, and the callback receives null. Each joiner caches
							// with its own key, so all its keys are recorded on the shared object.
							AddSuccessResource<UnityEngine.Object>(mrr.key, mrr.path, mrr.request.asset);
							// Once the object is cached, the pending marker for this path and type
							// is released, so unloads stop skipping it.
							RemoveLoadReflection(mrr.path, mrr.type);
							if (mrr.action != null)
							{
								if (mrr.group != string.Empty)
								{
									if (groupDic.TryGetValue(mrr.group, out gRS))
									{
										gRS.reflection--;
										groupDic[mrr.group] = gRS;
										// The per-item callback runs before the batch check, so a
										// batch's last item callback always precedes its
										// completion callback.
										mrr.action(mrr.request.asset);
										mrr.action = null;

										if (gRS.reflection <= 0)
										{
											Action _action;
											if (groupCompletedAction.TryGetValue(mrr.group, out _action))
											{
												_action();
												groupCompletedAction[mrr.group] = null;
												groupCompletedAction.Remove(mrr.group);
												_action = null;
											}
										}
										// Clearing the tag moves this finished request out of its
										// batch's count on later polls. Example: a batch of 2
										// counts 2 and one finishes (1 left). Next poll it counts
										// only the unfinished one, which then finishes, reaching 0
										// and firing the completion callback.
										mrr.group = string.Empty;
									}
								}
								else
								{
									mrr.action(mrr.request.asset);
									mrr.action = null;
								}
							}
						}
					}
				}
				// Clears only if every request was done and no callback added a new path during
				// this pass. An added path changes Count, and clearing would drop its request.
				if (b && allReq.Length == LoadResourcesRequestDict.Count)
				{
					LoadResourcesRequestDict.Clear();
				}
			}
			else
			{
				// With nothing pending, polling stops until the next async request sets the flag
				// again.
				doResourcesUpdate = false;
			}
		}
	}
	/// <summary>
	/// Averages progress over all tracked operations and reports it. Example: 0.9 and 0.45 report
	/// 0.675. Once every operation is done, the list is emptied and the stored callback runs once.
	/// </summary>
	void DoLoadLevelUpdate()
	{
		if (doLoadLevelUpdate)
		{
			if (loadLevelAsyncOperation.Count > 0)
			{
				bool b = true;
				float temp_progress = 0f;
				float count = 0f;
				// The loop runs only when the list is non-empty, so count is at least 1 and the
				// division is safe.
				for (int i = 0; i < loadLevelAsyncOperation.Count; ++i)
				{
					var op = loadLevelAsyncOperation[i];
					count++;
					temp_progress += op.progress;
					if (!op.isDone)
					{
						b = false;
					}
				}

				var progress = temp_progress / count;
				if (ProgressAction != null)
				{
					ProgressAction(progress);
				}
				if (b)
				{
					loadLevelAsyncOperation.Clear();
					if (loadLevelAction != null)
					{
						loadLevelAction();
						loadLevelAction = null;
					}
				}
			}
		}
	}
	#endregion

	#region AssetBundle
	/// <summary>
	/// Resources.UnloadUnusedAssets 在非main thread行為不同 這裡會自己新建個 gameObject 來處理
	/// </summary>
	public static void ResourcesUnloadUnusedAssets(float time)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		instance.StartCoroutine(instance.delayUnloadUnusedAssets(time));
	}
	IEnumerator delayUnloadUnusedAssets(float time)
	{
		// A countdown already running just gets its remaining time reset, and this coroutine ends
		// without unloading.
		if (doDelayUnloadUnusedAssetsTtime > 0)
		{
			doDelayUnloadUnusedAssetsTtime = time;
			yield break;
		}
		doDelayUnloadUnusedAssetsTtime = time;
		// With time 0 or less, the loop is skipped and the unload happens at once, inside the
		// StartCoroutine call.
		while (doDelayUnloadUnusedAssetsTtime > 0)
		{
			doDelayUnloadUnusedAssetsTtime -= Time.deltaTime;
			yield return null;
		}
		Resources.UnloadUnusedAssets();
	}
	private float doDelayUnloadUnusedAssetsTtime;
	/// <summary>
	/// Loads the AssetBundle.
	/// </summary>
	/// <param name="assetBundleName">Asset bundle name.</param>
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleName, string.Empty, null, null, null, null, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, Action<AssetBundleUpdate, string[]> onCompleted, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleName, string.Empty, null, null, null, onCompleted, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleName, string.Empty, null, null, null, onCompleted, autoDestroy, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, string group, Action<AssetBundleUpdate, string[]> onCompleted, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleName, group, null, null, null, onCompleted, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, string group, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleName, group, null, null, null, onCompleted, autoDestroy, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, string group, Func<AssetBundleUpdate, IEnumerator> onNetRequestDownload, Action<AssetBundleUpdate, string[], string> onDownloadCancle, Action<AssetBundleUpdate, string[]> onUpdate, Action<AssetBundleUpdate, string[]> onCompleted, bool runInBackground = false)
	{
		return LoadAssetBundle(assetBundleName, group, onNetRequestDownload, onDownloadCancle, onUpdate, onCompleted, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, string group, Func<AssetBundleUpdate, IEnumerator> onNetRequestDownload, Action<AssetBundleUpdate, string[], string> onDownloadCancle, Action<AssetBundleUpdate, string[]> onUpdate, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		return LoadAssetBundle(new string[1] { assetBundleName }, group, false, null, onNetRequestDownload, onDownloadCancle, onUpdate, onCompleted, autoDestroy, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string assetBundleName, string group, bool useStreamingUI, Func<ITestingUI> createStreamingAssetUI, Func<AssetBundleUpdate, IEnumerator> onNetRequestDownload, Action<AssetBundleUpdate, string[], string> onDownloadCancle, Action<AssetBundleUpdate, string[]> onUpdate, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		return LoadAssetBundle(new string[1] { assetBundleName }, group, useStreamingUI, createStreamingAssetUI, onNetRequestDownload, onDownloadCancle, onUpdate, onCompleted, autoDestroy, runInBackground);
	}

	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleNames, string.Empty, null, null, null, null, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, string group, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleNames, group, null, null, null, null, true, runInBackground);
	}



	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, Action<AssetBundleUpdate, string[]> onCompleted, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleNames, string.Empty, null, null, null, onCompleted, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleNames, string.Empty, null, null, null, onCompleted, autoDestroy, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, string group, Action<AssetBundleUpdate, string[]> onCompleted, bool runInBackground = false)
	{
		return LoadAssetBundle(assetBundleNames, group, null, null, null, onCompleted, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, string group, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleNames, group, null, null, null, onCompleted, autoDestroy, runInBackground);
	}

	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, string group, Func<AssetBundleUpdate, IEnumerator> onNetRequestDownload, Action<AssetBundleUpdate, string[], string> onDownloadCancle = null, Action<AssetBundleUpdate, string[]> onUpdate = null, Action<AssetBundleUpdate, string[]> onCompleted = null, bool runInBackground = false)
	{
		return LoadAssetBundle(assetBundleNames, group, onNetRequestDownload, onDownloadCancle, onUpdate, onCompleted, true, runInBackground);
	}
	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, string group, Func<AssetBundleUpdate, IEnumerator> onNetRequestDownload, Action<AssetBundleUpdate, string[], string> onDownloadCancle, Action<AssetBundleUpdate, string[]> onUpdate, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		return LoadAssetBundle(assetBundleNames, group, false, null, onNetRequestDownload, onDownloadCancle, onUpdate, onCompleted, autoDestroy, runInBackground);
	}
	/// <summary>
	/// Every handler below compares the event key with this call's request key, so events for other
	/// requests are ignored. Download UI, download request and cancel hooks are attached only when
	/// not running in the background. All handlers are attached before LoadAssets starts, so none
	/// of its events can fire before they are in place.
	/// </summary>
	public static AssetBundleUpdate LoadAssetBundle(string[] assetBundleNames, string group, bool useStreamingUI, Func<ITestingUI> createStreamingAssetUI, Func<AssetBundleUpdate, IEnumerator> onNetRequestDownload, Action<AssetBundleUpdate, string[], string> onDownloadCancle, Action<AssetBundleUpdate, string[]> onUpdate, Action<AssetBundleUpdate, string[]> onCompleted, bool autoDestroy, bool runInBackground)
	{
		AssetBundleUpdate update = AssetBundleUpdate.CreateUpdate(true);
		string _key = update.GetNewRequestGuid();
		update.runInBackground = runInBackground;
		if (!runInBackground)
		{
			update.useTestingStreamingAssetUI = useStreamingUI;
			if (createStreamingAssetUI != null)
			{
				update.CreateStreamingAssetUI = createStreamingAssetUI;
			}
			if (onNetRequestDownload != null)
			{
				update.OnNetRequestDownloadwork[_key] = onNetRequestDownload;
			}
			if (onDownloadCancle != null)
			{
				update.OnNetDownloadCancel += onDownloadCancle;
			}
		}
		update.OnDownloadCompleted += (arg1, arg2, argKey) =>
		{
			if (argKey == _key)
			{
				if (onCompleted != null)
				{
					onCompleted(arg1, assetBundleNames);
				}
				// With autoDestroy, the update's GameObject is destroyed right after onCompleted,
				// so the callback must not keep using that object afterwards.
				if (autoDestroy)
				{
					Destroy(arg1.gameObject);
				}
			}
		};
		update.OnDownloadUpdate += (arg1, arg2, argKey) =>
		{
			if (argKey == _key)
			{
				if (onUpdate != null)
				{
					onUpdate(arg1, assetBundleNames);
				}
			}
		};
		// For each name the update passes, registers (or reuses) an operation in
		// AssetOperationLoad and tags it with this call's group. This is how bundles loaded here
		// become visible to GetBundleAsset.
		update.OnAutoLoad += (t1, t2, grgKey) =>
		{
			if (grgKey == _key)
			{
				for (int i = 0; i < t2.Length; ++i)
				{
					LoadAssetBundleAsync(t2[i], group);
				}
			}
		};
		update.LoadAssets(assetBundleNames, true, true, _key);
		return update;
	}

	/// <summary>
	/// Static scratch array filled by GetAssetDependencies; both dependency-tagging methods reuse
	/// it.
	/// </summary>
	static string[] temp_dependencies = new string[0];
	/// <summary>
	/// Makes sure the bundle has an operation and tags it and its dependencies with the group.
	/// Dependencies not yet in AssetOperationLoad give null, which TryAddBundleGroup ignores.
	/// Unlike TryAddBundleGroupDependencies, this tags the dependencies even when the bundle
	/// already had the group.
	/// </summary>
	static void LoadAssetBundleDependenciesAsync(string assetBundle, string group)
	{
		AssetBundleLoadAssetOperationLoadManager op = null;

		op = LoadAssetBundleAsync(assetBundle);

		op.Update();
		TryAddBundleGroup(op, group);
		AssetBundles.AssetBundleManager.GetAssetDependencies(assetBundle, out temp_dependencies);
		// Uses tempBGI2 because TryAddBundleGroup, called inside this loop, writes tempBGI.
		for (tempBGI2 = 0; tempBGI2 < temp_dependencies.Length; ++tempBGI2)
		{
			AssetOperationLoad.TryGetValue(temp_dependencies[tempBGI2], out tempAOpLM2);
			TryAddBundleGroup(tempAOpLM2, group);
		}
		tempAOpLM2 = null;
	}
	static AssetBundleLoadAssetOperationLoadManager tempAOpLM = null;
	static AssetBundleLoadAssetOperationLoadManager tempAOpLM2 = null;
	/// <summary>
	/// Tags only the named bundle, not its dependencies.
	/// </summary>
	static void LoadAssetBundleAsync(string assetBundle, string group)
	{
		tempAOpLM = LoadAssetBundleAsync(assetBundle);

		tempAOpLM.Update();
		TryAddBundleGroup(tempAOpLM, group);
		tempAOpLM = null;
	}
	/// <summary>
	/// Operation → group names that hold it. UnloadAssetBundle really unloads only when this list
	/// is empty. An operation with no entry here counts as loaded without a group and is unloaded
	/// directly.
	/// </summary>
	static Dictionary<AssetBundleLoadAssetOperationLoadManager, List<string>> groupAssetOperationLoad = new Dictionary<AssetBundleLoadAssetOperationLoadManager, List<string>>();

	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static UnityEngine.Object GetBundleAsset(string assetBundle, string asset)
	{
		return GetBundleAsset(assetBundle, asset, string.Empty);
	}
	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static UnityEngine.Object GetBundleAsset(string assetBundle, string asset, string group)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				UnityEngine.Object obj = tempAOpLM.GetAsset(asset);
				TryAddBundleGroupDependencies(tempAOpLM, group);
				tempAOpLM = null;
				return obj;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static T GetBundleAsset<T>(string assetBundle, string asset) where T : UnityEngine.Object
	{
		return GetBundleAsset<T>(assetBundle, asset, string.Empty);
	}

	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static T GetBundleAsset<T>(string assetBundle, string asset, string group) where T : UnityEngine.Object
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				T obj = tempAOpLM.GetAsset<T>(asset);
				TryAddBundleGroupDependencies(tempAOpLM, group);
				tempAOpLM = null;
				return obj;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static UnityEngine.Object[] GetBundleAllAsset(string assetBundle)
	{
		return GetBundleAllAsset(assetBundle, string.Empty);
	}
	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static UnityEngine.Object[] GetBundleAllAsset(string assetBundle, string group)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				UnityEngine.Object[] objs = tempAOpLM.GetAllAssets();
				TryAddBundleGroupDependencies(tempAOpLM, group);
				tempAOpLM = null;
				return objs;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static T[] GetBundleAllAsset<T>(string assetBundle) where T : UnityEngine.Object
	{
		return GetBundleAllAsset<T>(assetBundle, string.Empty);
	}
	/// <summary>
	/// 注意 使用此function 對依賴assetBundle 確定不須另unload
	/// </summary>
	public static T[] GetBundleAllAsset<T>(string assetBundle, string group) where T : UnityEngine.Object
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				T[] objs = tempAOpLM.GetAllAssets<T>();
				TryAddBundleGroupDependencies(tempAOpLM, group);
				tempAOpLM = null;
				return objs;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAsset(string assetBundle, string asset, Action<UnityEngine.Object> onCompleted)
	{
		return GetBundleAsset(assetBundle, asset, string.Empty, onCompleted);
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAsset(string assetBundle, string asset, string group, Action<UnityEngine.Object> onCompleted)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			AssetBundleLoadAssetOperationLoadManager op = tempAOpLM;
			if (op.IsDone())
			{
				if (onCompleted != null)
				{
					onCompleted(op.GetAsset(asset));
				}
				LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
				tempAOpLM = null;
				return op;
			}
			LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
			op.onCompleted.Add((_op) =>
			{
				onCompleted(_op.GetAsset(asset));
			});
			tempAOpLM = null;
			return op;
		}
		// The remapped name is registered here, so later lookups by the same remapped name find
		// this operation.
		AssetBundleLoadAssetOperationLoadManager aop = LoadAssetBundleAsync(assetBundle);
		LoadAssetBundleDependenciesAsync(aop.assetBundleName, group);
		aop.onCompleted.Add((_op) =>
		{
			onCompleted(_op.GetAsset(asset));
		});
		aop.Update();
		return aop;
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAllAsset(string assetBundle, Action<UnityEngine.Object[]> onCompleted)
	{
		return GetBundleAllAsset(assetBundle, string.Empty, onCompleted);
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAllAsset(string assetBundle, string group, Action<UnityEngine.Object[]> onCompleted)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			AssetBundleLoadAssetOperationLoadManager op = tempAOpLM;
			if (op.IsDone())
			{
				LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
				onCompleted(op.GetAllAssets());
				tempAOpLM = null;
				return op;
			}
			LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
			op.onCompleted.Add((_op) =>
			{
				onCompleted(_op.GetAllAssets());
			});
			tempAOpLM = null;
			return op;
		}
		AssetBundleLoadAssetOperationLoadManager aop = LoadAssetBundleAsync(assetBundle);
		LoadAssetBundleDependenciesAsync(aop.assetBundleName, group);
		aop.onCompleted.Add((_op) =>
		{
			onCompleted(_op.GetAllAssets());
		});
		aop.Update();
		return aop;
	}

	/// <summary>
	/// Gets the streaming asset async.
	/// 取得Asset
	/// </summary>
	/// <returns>The streaming asset async.</returns>
	/// <param name="assetBundle">Asset bundle.</param>
	/// <param name="asset">Asset.</param>
	public static AssetBundleRequest GetBundleAssetAsync(string assetBundle, string asset)
	{
		return GetBundleAssetAsync(assetBundle, asset, string.Empty);
	}
	/// <summary>
	/// Returns an async asset request from a finished operation, or null when the bundle is not
	/// registered or still loading. The group is tagged before the request is made.
	/// </summary>
	public static AssetBundleRequest GetBundleAssetAsync(string assetBundle, string asset, string group)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				TryAddBundleGroupDependencies(tempAOpLM, group);
				AssetBundleRequest request = tempAOpLM.GetAssetAsync(asset);
				tempAOpLM = null;
				return request;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	public static AssetBundleRequest GetBundleAssetAsync<T>(string assetBundle, string asset) where T : UnityEngine.Object
	{
		return GetBundleAssetAsync<T>(assetBundle, asset, string.Empty);
	}
	public static AssetBundleRequest GetBundleAssetAsync<T>(string assetBundle, string asset, string group) where T : UnityEngine.Object
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				TryAddBundleGroupDependencies(tempAOpLM, group);
				AssetBundleRequest request = tempAOpLM.GetAssetAsync<T>(asset);
				tempAOpLM = null;
				return request;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	public static AssetBundleRequest GetBundleAllAssetAsync(string assetBundle)
	{
		return GetBundleAllAssetAsync(assetBundle, string.Empty);
	}
	public static AssetBundleRequest GetBundleAllAssetAsync(string assetBundle, string group)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				TryAddBundleGroupDependencies(tempAOpLM, group);
				AssetBundleRequest request = tempAOpLM.GetAllAssetsAsync();
				tempAOpLM = null;
				return request;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	public static AssetBundleRequest GetBundleAllAssetAsync<T>(string assetBundle) where T : UnityEngine.Object
	{
		return GetBundleAllAssetAsync<T>(assetBundle, string.Empty);
	}
	public static AssetBundleRequest GetBundleAllAssetAsync<T>(string assetBundle, string group) where T : UnityEngine.Object
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			if (tempAOpLM.IsDone())
			{
				TryAddBundleGroupDependencies(tempAOpLM, group);
				AssetBundleRequest request = tempAOpLM.GetAllAssetsAsync<T>();
				tempAOpLM = null;
				return request;
			}
			else
			{
				tempAOpLM = null;
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAssetAsync<T>(string assetBundle, string asset, Action<T> onCompleted) where T : UnityEngine.Object
	{
		return GetBundleAssetAsync<T>(assetBundle, asset, string.Empty, onCompleted);
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAssetAsync<T>(string assetBundle, string asset, string group, Action<T> onCompleted) where T : UnityEngine.Object
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			AssetBundleLoadAssetOperationLoadManager op = tempAOpLM;
			if (op.IsDone())
			{
				LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
				if (onCompleted != null)
				{
					onCompleted(op.GetAsset<T>(asset));
				}
				tempAOpLM = null;
				return op;
			}
			LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
			op.onCompleted.Add((_op) =>
			{
				if (onCompleted != null)
				{
					onCompleted(_op.GetAsset<T>(asset));
				}
			});
			tempAOpLM = null;
			return op;
		}
		AssetBundleLoadAssetOperationLoadManager aop = LoadAssetBundleAsync(assetBundle);
		LoadAssetBundleDependenciesAsync(aop.assetBundleName, group);
		aop.onCompleted.Add((_op) =>
		{
			if (onCompleted != null)
			{
				onCompleted(_op.GetAsset<T>(asset));
			}
		});
		aop.Update();
		return aop;
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAllAssetAsync<T>(string assetBundle, Action<T[]> onCompleted) where T : UnityEngine.Object
	{
		return GetBundleAllAssetAsync<T>(assetBundle, string.Empty, onCompleted);
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAllAssetAsync<T>(string assetBundle, string group, Action<T[]> onCompleted) where T : UnityEngine.Object
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			AssetBundleLoadAssetOperationLoadManager op = tempAOpLM;
			if (op.IsDone())
			{
				LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
				if (onCompleted != null)
				{
					onCompleted(op.GetAllAssets<T>());
				}
				tempAOpLM = null;
				return op;
			}
			LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
			op.onCompleted.Add((_op) =>
			{
				if (onCompleted != null)
				{
					onCompleted(_op.GetAllAssets<T>());
				}
			});
			tempAOpLM = null;
			return op;
		}
		AssetBundleLoadAssetOperationLoadManager aop = LoadAssetBundleAsync(assetBundle);
		LoadAssetBundleDependenciesAsync(aop.assetBundleName, group);
		aop.onCompleted.Add((_op) =>
		{
			if (onCompleted != null)
			{
				onCompleted(_op.GetAllAssets<T>());
			}
		});
		aop.Update();
		return aop;
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAssetAsync(string assetBundle, string asset, Action<AssetBundleRequest> onCompleted)
	{
		return GetBundleAssetAsync(assetBundle, asset, string.Empty, onCompleted);
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAssetAsync(string assetBundle, string asset, string group, Action<AssetBundleRequest> onCompleted)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			AssetBundleLoadAssetOperationLoadManager op = tempAOpLM;
			if (op.IsDone())
			{
				LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
				if (onCompleted != null)
				{
					onCompleted(op.GetAssetAsync(asset));
				}
				tempAOpLM = null;
				return op;
			}
			LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
			op.onCompleted.Add((_op) =>
			{
				if (onCompleted != null)
				{
					onCompleted(_op.GetAssetAsync(asset));
				}
			});
			tempAOpLM = null;
			return op;
		}
		AssetBundleLoadAssetOperationLoadManager aop = LoadAssetBundleAsync(assetBundle);
		LoadAssetBundleDependenciesAsync(aop.assetBundleName, group);
		aop.onCompleted.Add((_op) =>
		{
			if (onCompleted != null)
			{
				onCompleted(_op.GetAssetAsync(asset));
			}
		});
		aop.Update();
		return aop;
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAllAssetAsync(string assetBundle, Action<AssetBundleRequest> onCompleted)
	{
		return GetBundleAllAssetAsync(assetBundle, string.Empty, onCompleted);
	}
	/// <param name="onCompleted">若為載入  則所有assetBundle 會一起載入</param>
	public static AssetBundleLoadAssetOperationLoadManager GetBundleAllAssetAsync(string assetBundle, string group, Action<AssetBundleRequest> onCompleted)
	{
		assetBundle = AssetBundleManager.RemapVariantName(assetBundle);
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			AssetBundleLoadAssetOperationLoadManager op = tempAOpLM;
			if (op.IsDone())
			{
				LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
				if (onCompleted != null)
				{
					onCompleted(op.GetAllAssetsAsync());
				}
				tempAOpLM = null;
				return op;
			}
			LoadAssetBundleDependenciesAsync(op.assetBundleName, group);
			op.onCompleted.Add((_op) =>
			{
				if (onCompleted != null)
				{
					onCompleted(_op.GetAllAssetsAsync());
				}
			});
			tempAOpLM = null;
			return op;
		}
		AssetBundleLoadAssetOperationLoadManager aop = LoadAssetBundleAsync(assetBundle);
		LoadAssetBundleDependenciesAsync(aop.assetBundleName, group);
		aop.onCompleted.Add((_op) =>
		{
			if (onCompleted != null)
			{
				onCompleted(_op.GetAllAssetsAsync());
			}
		});
		aop.Update();
		return aop;
	}
	#region LoadBundleLevel
	public static void LoadBundleLevel(string assetBundleName, string levelName)
	{
		LoadBundleLevel(assetBundleName, levelName, LoadSceneMode.Single);
	}
	public static void LoadBundleLevelAdditive(string assetBundleName, string levelName)
	{
		LoadBundleLevel(assetBundleName, levelName, LoadSceneMode.Additive);
	}
	/// <summary>
	/// Checks only that the bundle has a registered operation, not that it has finished. The scene
	/// is then loaded by name through SceneManager.
	/// </summary>
	public static void LoadBundleLevel(string assetBundleName, string levelName, LoadSceneMode mode)
	{
		assetBundleName = AssetBundleManager.RemapVariantName(assetBundleName);
		if (AssetOperationLoad.TryGetValue(assetBundleName, out tempAOpLM))
		{
			SceneManager.LoadScene(levelName, mode);
			tempAOpLM = null;
		}
		else
		{
			Debug.LogError("There is no load scene with name \"" + levelName + "\" in " + assetBundleName);
			return;
		}
	}
	/// <summary>
	/// Loads in Single mode through the mode-taking overload.
	/// </summary>
	public static AsyncOperation LoadBundleLevelAsync(string assetBundleName, string levelName)
	{
		return LoadBundleLevelAdditiveAsync(assetBundleName, levelName, LoadSceneMode.Single);
	}
	public static AsyncOperation LoadBundleLevelAdditiveAsync(string assetBundleName, string levelName)
	{
		return LoadBundleLevelAdditiveAsync(assetBundleName, levelName, LoadSceneMode.Additive);
	}
	/// <summary>
	/// Returns null and logs an error when the bundle is not registered. Otherwise it returns the
	/// scene's AsyncOperation, which this manager does not track.
	/// </summary>
	public static AsyncOperation LoadBundleLevelAdditiveAsync(string assetBundleName, string levelName, LoadSceneMode mode)
	{
		assetBundleName = AssetBundleManager.RemapVariantName(assetBundleName);
		if (AssetOperationLoad.TryGetValue(assetBundleName, out tempAOpLM))
		{
			tempAOpLM = null;
			return SceneManager.LoadSceneAsync(levelName, mode);
		}
		else

		{
			Debug.LogError("There is no load scene with name \"" + levelName + "\" in " + assetBundleName);
			return null;
		}
	}
	#endregion

	public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects, bool resourcesUnload = true)
	{
		UnloadAssetBundle(assetBundleName, string.Empty, unloadAllLoadedObjects, resourcesUnload);
	}
	public static void UnloadAssetBundle(string[] assetBundleNames, bool resourcesUnload = true)
	{
		UnloadAssetBundle(assetBundleNames, new string[1] { string.Empty }, false, resourcesUnload);
	}
	public static void UnloadAssetBundle(string[] assetBundleNames, string groups, bool resourcesUnload = true)
	{
		UnloadAssetBundle(assetBundleNames, new string[1] { groups }, false, resourcesUnload);
	}
	/// <summary>
	/// Applies every group to every bundle, holding back Resources.UnloadUnusedAssets until the end
	/// so it runs once. Example: 2 bundles × 2 groups make 4 calls and one unload pass.
	/// </summary>
	public static void UnloadAssetBundle(string[] assetBundleNames, string[] groups, bool unloadAllLoadedObjects, bool resourcesUnload = true)
	{
		for (int i = 0; i < assetBundleNames.Length; ++i)
		{

			for (int j = 0; j < groups.Length; ++j)
			{
				UnloadAssetBundle(assetBundleNames[i], groups[j], unloadAllLoadedObjects, false);
			}
		}
		if (resourcesUnload)
			Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Unloads the asset bundle.
	/// Group :string.Empty 自動處理  
	/// OP.GroupS:Length==0 則，直接UnloadAssetBundle
	/// </summary>
	/// <param name="assetBundleName">Asset bundle name.</param>
	public static void UnloadAssetBundle(string assetBundleName, string group, bool unloadAllLoadedObjects, bool resourcesUnload)
	{
		assetBundleName = AssetBundleManager.RemapVariantName(assetBundleName);
		List<string> groups = null;
		AssetBundleLoadAssetOperationLoadManager op = null;
		if (AssetOperationLoad.TryGetValue(assetBundleName, out op))
		{
			if (groupAssetOperationLoad.TryGetValue(op, out groups))
			{
				if (groups.Contains(group))
				{

					groups.Remove(group);
					if (groups.Count > 0)
					{
						// These early returns also skip Resources.UnloadUnusedAssets for this
						// call.
						return;
					}

					else
					{
						AssetBundleManager.UnloadAssetBundle(assetBundleName, unloadAllLoadedObjects);
						groupAssetOperationLoad.Remove(op);
						AssetOperationLoad.Remove(assetBundleName);
					}
				}
				else
				{
					if (groups.Count > 0)
					{
						return;
					}
					else
					{
						AssetBundleManager.UnloadAssetBundle(assetBundleName, unloadAllLoadedObjects);
						groupAssetOperationLoad.Remove(op);
						AssetOperationLoad.Remove(assetBundleName);
					}
				}
			}
			//當不是已讀取的AssetBundle時 當作直接Load要直接Unload
			else
			{
				AssetBundleManager.UnloadAssetBundle(assetBundleName, unloadAllLoadedObjects);
				AssetOperationLoad.Remove(assetBundleName);
			}
		}
		if (resourcesUnload)
			Resources.UnloadUnusedAssets();
	}
	public static void UnloadAssetBundleGroup(string group, bool unloadAllLoadedObjects, bool resourcesUnload = true)
	{
		UnloadAssetBundleGroup(new string[1] { group }, unloadAllLoadedObjects, resourcesUnload);
	}
	/// <summary>
	/// First collects the operations holding any of the groups, because UnloadAssetBundle removes
	/// entries from groupAssetOperationLoad and that would break a live enumerator. Only finished
	/// operations are released. Each one then gets every group removed in turn, so an operation
	/// tagged ["a","b"] released with ["a","b"] is kept after "a" and unloaded after "b".
	/// </summary>
	public static void UnloadAssetBundleGroup(string[] groups, bool unloadAllLoadedObjects, bool resourcesUnload = true)
	{
		List<AssetBundleLoadAssetOperationLoadManager> needUnLoadOpLMs = new List<AssetBundleLoadAssetOperationLoadManager>();
		var itetM = groupAssetOperationLoad.GetEnumerator();
		while (itetM.MoveNext())
		{
			for (int i = 0; i < groups.Length; ++i)
			{
				if (itetM.Current.Value.Contains(groups[i]))
				{
					needUnLoadOpLMs.Add(itetM.Current.Key);
				}
			}
		}

		if (needUnLoadOpLMs.Count > 0)
		{
			for (int i = 0; i < needUnLoadOpLMs.Count; ++i)
			{
				if (needUnLoadOpLMs[i].IsDone())
				{
					for (int j = 0; j < groups.Length; ++j)
					{
						UnloadAssetBundle(needUnLoadOpLMs[i].assetBundleName, groups[j], unloadAllLoadedObjects, false);
					}
				}
			}
		}
		if (resourcesUnload)
			Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// The keys are copied first because UnloadAssetBundle removes entries from AssetOperationLoad
	/// inside the loop. Unfinished operations are left alone. The empty group keeps any bundle
	/// still tagged with a named group.
	/// </summary>
	public static void UnloadAllAssetBundle(bool unloadAllLoadedObjects = false, bool resourcesUnload = true)
	{
		string[] strs = new string[AssetOperationLoad.Count];
		AssetOperationLoad.Keys.CopyTo(strs, 0);
		for (int i = 0; i < strs.Length; ++i)
		{
			if (AssetOperationLoad[strs[i]].IsDone())
				UnloadAssetBundle(strs[i], string.Empty, unloadAllLoadedObjects, false);
		}
		if (resourcesUnload)
			Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Releases every finished bundle with its loaded objects, whatever its groups, then forgets
	/// all operations, including pending ones. A call with no arguments binds here rather than to
	/// the two-default overload, since C# prefers the candidate that needs no default arguments.
	/// </summary>
	public static void UnloadAllAssetBundle()
	{
		string[] strs = new string[AssetOperationLoad.Count];
		AssetOperationLoad.Keys.CopyTo(strs, 0);
		for (int i = 0; i < strs.Length; ++i)
		{
			if (AssetOperationLoad[strs[i]].IsDone())
				AssetBundleManager.UnloadAssetBundle(AssetOperationLoad[strs[i]].assetBundleName, true);

		}
		AssetOperationLoad.Clear();
		Resources.UnloadUnusedAssets();
	}
	#region loadLoadsetActive
	/// <summary>
	/// 設定Load條啟用狀態;當啟動需提供資料;progress 當值不等於-1時;則進度條走到指定progress
	/// </summary>
	/// <param name="ac">If set to <c>true</c> ac.</param>
	/// <param name="progress">Progress.</param>
	public static void SetLoadUISetActive(bool ac, float progress = -1f)
	{
		if (!IsValid())
		{
			CreateInstance(true);
		}
		if (instance.LoadSceneUI != null)
		{
			instance.LoadSceneUI.SetActive(ac, progress);
		}
	}
	#endregion

	/// <summary>
	/// Checks if is in group.
	/// </summary>
	/// <returns><c>true</c>, if in group was ised, <c>false</c> otherwise.</returns>
	/// <param name="assetBundle">Asset bundle.</param>
	/// <param name="group">Group.</param>
	public static bool IsInGroup(string assetBundle, string group)
	{
		if (AssetOperationLoad.TryGetValue(assetBundle, out tempAOpLM))
		{
			return IsInGroup(tempAOpLM, group);
		}
		return false;
	}

	/// <summary>
	/// Checks if is in group.
	/// </summary>
	/// <returns><c>true</c>, if in group was ised, <c>false</c> otherwise.</returns>
	/// <param name="tempAOpLM">Op.</param>
	/// <param name="group">Group.</param>
	public static bool IsInGroup(AssetBundleLoadAssetOperationLoadManager tempAOpLM, string group)
	{
		if (groupAssetOperationLoad.TryGetValue(tempAOpLM, out tempBGStrs))
		{
			for (tempBGI = 0; tempBGI < tempBGStrs.Count; ++tempBGI)
			{
				if (object.Equals(tempBGStrs[tempBGI], group))
				{
					return true;
				}
			}
			tempBGStrs = null;
		}
		return false;
	}
	/// <summary>
	/// Static scratch fields used by the group methods. tempBGI serves TryAddBundleGroup and
	/// IsInGroup; tempBGI2 serves the dependency loops that call them.
	/// </summary>
	static List<string> tempBGStrs = null;
	static int tempBGI = 0;
	static int tempBGI2 = 0;
	/// <summary>
	/// Dependencies are tagged only when the group was newly added to the bundle itself. Repeated
	/// fetches with the same group therefore stop at the bundle. Example: the first fetch with
	/// "menu" tags the bundle and its dependencies; the second returns after finding "menu" already
	/// present.
	/// </summary>
	static void TryAddBundleGroupDependencies(AssetBundleLoadAssetOperationLoadManager aOpLM, string group)
	{
		if (TryAddBundleGroup(aOpLM, group))
		{
			AssetBundles.AssetBundleManager.GetAssetDependencies(aOpLM.assetBundleName, out temp_dependencies);
			for (tempBGI2 = 0; tempBGI2 < temp_dependencies.Length; ++tempBGI2)
			{
				AssetOperationLoad.TryGetValue(temp_dependencies[tempBGI2], out tempAOpLM2);
				TryAddBundleGroup(tempAOpLM2, group);
			}
			tempAOpLM2 = null;
		}
	}
	/// <summary>
	/// Adds the bundle group.
	/// </summary>
	/// <param name="op">Op.</param>
	/// <param name="group">Group.</param>
	static bool TryAddBundleGroup(AssetBundleLoadAssetOperationLoadManager op, string group)
	{
		if (string.IsNullOrEmpty(group) || object.Equals(op, null))
		{
			return false;
		}
		if (groupAssetOperationLoad.TryGetValue(op, out tempBGStrs))
		{
			for (tempBGI = 0; tempBGI < tempBGStrs.Count; ++tempBGI)
			{
				if (object.Equals(tempBGStrs[tempBGI], group))
				{
					tempBGI = -1;
					break;
				}
			}
			if (tempBGI >= 0)
			{
				tempBGStrs.Add(group);
				tempBGStrs = null;
				return true;
			}
			tempBGStrs = null;
			return false;
		}
		else
		{
			tempBGStrs = new List<string>();
			tempBGStrs.Add(group);
			groupAssetOperationLoad[op] = tempBGStrs;
			tempBGStrs = null;
			return true;
		}
	}
	/// <summary>
	/// Loads the asset bundle async.
	/// </summary>
	/// <returns>The asset bundle async.</returns>
	/// <param name="assetBundleName">Asset bundle name.</param>
	static AssetBundleLoadAssetOperationLoadManager LoadAssetBundleAsync(string assetBundleName)
	{
		AssetBundleLoadAssetOperationLoadManager _temp = null;
		if (!AssetOperationLoad.TryGetValue(assetBundleName, out _temp))
		{
			AssetBundleManager.LoadAssetBundle(assetBundleName);
			_temp = new AssetBundleLoadAssetOperationLoadManager(assetBundleName);
			AssetBundleManager.InProgressOperations.Add(_temp);
			AssetOperationLoad.Add(assetBundleName, _temp);
		}
		return _temp;
	}
	#endregion

	/// <summary>
	/// Only the live instance resets. The base OnDestroy then clears instance, so the next static
	/// call creates a fresh one.
	/// </summary>
	protected override void OnDestroy()
	{
		if (this == instance)
		{
			Reset();
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Clears the flag so a new instance again requires the loader bundle. It then unloads every
	/// finished bundle with its objects, forgets all operations, and drops all group tags. These
	/// maps are static and would otherwise outlive the instance.
	/// </summary>
	public void Reset()
	{
		IsLoadLoadManagerAsset = false;
		if (loadSceneUI != null)
		{
			Destroy(loadSceneUI);
			loadSceneUI = null;
		}
		if (loadResourcesUI != null)
		{
			Destroy(loadResourcesUI);
			loadResourcesUI = null;
		}
		UnloadAllAssetBundle();
		groupAssetOperationLoad.Clear();
	}
	/// <summary>
	/// Static registry: remapped bundle name → its load operation. It is shared across instances
	/// and cleared only by the parameterless UnloadAllAssetBundle or by the single-name unloads.
	/// </summary>
	private static Dictionary<string, AssetBundleLoadAssetOperationLoadManager> AssetOperationLoad = new Dictionary<string, AssetBundleLoadAssetOperationLoadManager>();

	/// <summary>
	/// Per-poll tally for one batch tag in DoResourcesUpdate. It is a struct, so a changed copy
	/// must be stored back into its dictionary.
	/// </summary>
	public struct GroupReflectionStruct
	{
		public string tip;
		public Action<UnityEngine.Object> action;
		/// <summary>
		/// Requests of this tag still counted on the current poll. When it falls to 0, the batch's
		/// completion callback runs.
		/// </summary>
		public int reflection;
	}
}
