/*
 * Registers a GameObject with the LayerManager singleton and marks its depth group for re-sorting
 * whenever it is enabled or its key changes. When data is still None, the group is taken from the
 * object's Unity layer.
 */
using UnityEngine;

namespace LayerM
{
    public class LayerItem : MonoBehaviour
    {
        private string _key;
        [HideInInspector]
        public LayerData data = LayerData.None;

        public string key
        {
            get { return _key; }
            set
            {
                // Running OnEnable here marks the current data's type as dirty, so which type gets
                // marked depends on whether data was set before the key.
                _key = value;
                OnEnable();
            }
        }

        public Transform tf { get; private set; }

        private void Awake()
        {
            if (!LayerManager.valid)
            {
                Debug.LogError("LayerManager 未生成");
            }
            else
            {
                CheckData();
                LayerManager.I.AddItem(this);
            }
            tf = transform;
        }

        private void OnEnable()
        {
            if (LayerManager.valid)
            {
                CheckData();
                LayerManager.I.UpdateLayer(data);
            }
        }

        void CheckData()
        {
            if (data == LayerData.None)
            {
                data = LayerManager.I.Layer2Data(gameObject.layer);
            }
        }

    }
}
