/*
 * Keeps one database owner alive across scenes. Before the first scene loads, it spawns the
 * DBManager prefab, and Awake creates a DBHandle and parks the child SimpleSQLManager inactive.
 * InitDB then loads the "_db" text asset from the already loaded "db" asset bundle, copies the
 * inspector settings onto the SQL manager, binds the handle, reactivates the manager and sends
 * "db_init". Shutdown clears the handle and, in server mode, deletes that run's working file.
 */
using System.IO;
using System.Runtime.CompilerServices;
using AssetBundles;
using com.ootii.Messages;
using M;
using M.Common;
using SimpleSQL;
using UnityEngine;

namespace DB
{
    /// <summary>
    /// The very low execution order runs this Awake ahead of scripts left at the default order, so
    /// the handle exists before their Awake code runs.
    /// </summary>
    [DefaultExecutionOrder(-31999)]
    public class DBManager : BaseISingleton<DBManager>
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void CreateDBManager()
        {
            // The prefab copy is made only when no instance exists yet; otherwise the existing one
            // is just marked to survive scene loads.
            if (!instance)
            {
                GameObject go = Resources.Load<GameObject>("DB/DBManager");
                go = Instantiate(go);
                go.name = "DBManager";
                DontDestroyOnLoad(go);
            }
            else
            {
                DontDestroyOnLoad(instance.gameObject);
            }
        }

        DBHandle _db;

        public DBHandle DBH
        {
            get { return _db; }
        }

        public bool changeWorkingName;
        public string workingName;
        /// <summary>
        /// Set only in server mode by InitDB; OnDestroy uses it to find the file to delete.
        /// </summary>
        string serverWorkingName;
        public bool isServerMode;
        public bool overwriteIfExists;
        public bool debugTrace;
        public SimpleSQLManager sqlManager;

        /// <summary>
        /// Makes InitDB run once until ResetData clears it.
        /// </summary>
        private bool isInitDB;

        /// <summary>
        /// Lets the next InitDB call run again with a fresh database asset; the existing handle is
        /// kept and rebound there.
        /// </summary>
        public void ResetData()
        {
            isInitDB = false;
            if (sqlManager != null)
            {
                sqlManager.databaseFile = null;
            }
        }

        protected override void Awake()
        {
            // A copy that fails the singleton check skips all setup.
            if (CheckInstance() == false)
                return;
            _db = new DBHandle();
            if (sqlManager == null)
                sqlManager = GetComponentInChildren<SimpleSQLManager>(true);
            // The SQL manager stays inactive until InitDB has assigned its settings and
            // databaseFile, and is switched on only after that.
            if (sqlManager.gameObject.activeSelf)
            {
                sqlManager.gameObject.SetActive(false);
            }

            // If the loader's assets are not ready yet, InitDB is left for a later caller.
            if (LoadManager.IsLoadLoadManagerAsset && !isInitDB)
            {
                InitDB();
            }
        }

        /// <summary>
        /// Same setup as Awake, but without the singleton check, and it always initializes.
        /// </summary>
        public void InitEditorMode()
        {
            _db = new DBHandle();
            if (sqlManager == null)
                sqlManager = GetComponentInChildren<SimpleSQLManager>(true);
            if (sqlManager.gameObject.activeSelf)
            {
                sqlManager.gameObject.SetActive(false);
            }

            InitDB(true);
        }
        
        public void InitDB(bool editor = false)
        {
            if (isInitDB) return;

            // Requires the "db" bundle, after variant remapping, to be loaded already; the error
            // text is not examined.
            AssetBundleRef abr = AssetBundleManager.GetLoadedAssetBundle(AssetBundleManager.RemapVariantName("db"),
                out string error);
            var ab = abr.m_AssetBundle;

            var db = ab.LoadAsset<TextAsset>("_db");
            sqlManager.changeWorkingName = changeWorkingName;
            if (isServerMode)
            {
                // Each server run gets its own working file, named db_ followed by a new GUID and
                // .sqlite, so separate runs do not share one file.
                serverWorkingName = string.Format("db_{0}.sqlite", System.Guid.NewGuid().ToString());
                sqlManager.workingName = serverWorkingName;
            }
            else
            {
                sqlManager.workingName = workingName;
            }

            sqlManager.overwriteIfExists = overwriteIfExists;
            sqlManager.debugTrace = debugTrace;
            sqlManager.databaseFile = db;
            _db.Init(sqlManager);
            sqlManager.gameObject.SetActive(true);
            isInitDB = true;
            // Sent last, so listeners see a handle that is already bound.
            MessageDispatcher.SendMessage("db_init");
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (instance != null)
            {
                Clear();
            }

            // Removes this run's server file from persistentDataPath; a failed delete is ignored.
            if (isServerMode && !string.IsNullOrEmpty(serverWorkingName))
            {
                string filePath = Path.Combine(Application.persistentDataPath, serverWorkingName.Trim());
                bool isFileExist = File.Exists(filePath);

                try
                {
                    if (isFileExist)
                        File.Delete(filePath);
                }
                catch
                {
                }
            }
        }

        private void OnApplicationQuit()
        {
            Clear();
        }

        /// <summary>
        /// A second call does nothing, because _db is nulled, so OnDestroy after OnApplicationQuit
        /// is harmless.
        /// </summary>
        void Clear()
        {
            if (_db != null)
            {
                _db.Clear();
                _db = null;
            }
        }
    }
}
