/*
 * Turns on the particle that matches a quality and hides the others; -1 hides them all.
 */
using UnityEngine;

public class CardSetQualityTW : MonoBehaviour
{
    [SerializeField]
    private GameObject[] paticles;
    int quality = -1;
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
    }
    public void setData(int _quality = -1)
    {
        quality = _quality;
        updataUI();
    }
    private void updataUI()
    {
        for (int i = 0; i < paticles.Length; i++)
        {
            paticles[i].gameObject.SetActive(false);
        }
        if (quality == -1)
        {
            return;
        }
        // Quality q maps to index q-1, so quality 5 lights paticles[4].
        paticles[quality - 1].gameObject.SetActive(true);

    }

}
