/*
 * Shows the assigned cover object when an animation calls OnComplete.
 */
using UnityEngine;

public class CoverSceneAnimation : MonoBehaviour
{

    [SerializeField] private GameObject cover;

    public void OnComplete()
    {
        cover.SetActive(true);
    }
}
