/*
 * A serializable holder for one GameObject reference, so it can be nested in other serialized
 * data.
 */
using UnityEngine;

[System.Serializable]
public class Prefab {
    public GameObject gameObject;
}
