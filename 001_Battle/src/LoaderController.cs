/*
 * Shows and hides one loading overlay built from a prefab in the town/ui bundle. Show loads the
 * prefab once, keeps it in a static field, then instantiates it under the given parent and runs
 * the callback. The new object's Awake registers it as instance, and Show returns early while an
 * instance exists. Hide sets a flag so that a load still pending spawns nothing, then destroys the
 * live overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using M.Effect;

public class LoaderController : MonoBehaviour {
    public static LoaderController instance = null;
    [SerializeField] private TextMeshProUGUI txtInfo;
    [SerializeField] private Image imgLoader;

    private static GameObject res;
    private static bool isDestroy;

    void Awake() {
        instance = this;

        print("AwakeLoad");
    }

    void Start() {
        // The bar loading style shows the image with empty text. Every other style hides the image
        // and shows a localized caption.
        if (VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.BundleLoadScreenLine) {
            imgLoader.gameObject.SetActive(true);
            txtInfo.text = string.Empty;
        } else {
            imgLoader.gameObject.SetActive(false);
            txtInfo.text = I2.Loc.LocalizationManager.GetTranslation("Cover/172");
        }
    }
    public static void Show(Transform _parent, Action loadAfter = null) {
        if (instance) {
            return;
        }
        isDestroy = false;
        if (res == null) {
            AppLoad.LoadAsset("town/ui", UIViewName.LOADER, () => {
                res = LoadManager.GetBundleAsset<GameObject>("town/ui", UIViewName.LOADER);
                // Hide may run before the bundle finishes loading. In that case the prefab is
                // still cached, but no overlay is created and the callback does not run.
                if (isDestroy) {
                    return;
                }
                var try_obj = GameObject.Instantiate(res);
                try_obj.transform.SetParent(_parent, false);
                if (loadAfter != null) {
                    loadAfter();
                }
                print("创建Load");
            });
        } else {
            var try_obj = GameObject.Instantiate(res);
            try_obj.transform.SetParent(_parent, false);
            if (loadAfter != null) {
                loadAfter();
            }
            print("SSS创建Load");
        }
    }

    public static void Hide() {
        isDestroy = true;
        if (instance == null) {
            return;
        }
        print("ddd销毁Load");
        Destroy(instance.gameObject);
    }
    
    void OnDestroy() {
        print("销毁Load");
        instance = null;
    }
}
