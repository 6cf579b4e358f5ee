/*
 * Shows a progress slider. Init loads the Fight bundle, instantiates the boarroad prefab under the
 * given parent and publishes it in roarIU once the load completes; delete destroys it and clears
 * that field.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public  class BoarUIRoad : MonoBehaviour
{
    [SerializeField]
    Slider slider;

	public static BoarUIRoad roarIU;

	public bool SetRoad(float current, float maxRoad)
    {
        // The ratio drives the slider. For example, 30 of 40 sets 0.75 and returns false, while 40
        // of 40 returns true.
        slider.value = current / maxRoad;
        if (slider.value >= 1)
            return true;
        return false;
    }

    public void delete()
    {
        Destroy(this.gameObject);
        roarIU = null;
    }

    public static void Init(Transform parent)
    {

        AppLoad.LoadAsset("fight/ui", "Fight", delegate ()
        {
            var prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", "boarroad");
            BoarUIRoad bir = GameObject.Instantiate(prefab).GetComponent<BoarUIRoad>();
            bir.transform.SetParent(parent, false);
            // roarIU stays null until this callback runs.
            roarIU = bir;
        });
    }
}
