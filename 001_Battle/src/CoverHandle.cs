/*
 * Keeps this object's active state matching GameConfig.playCoverLogo, applying it in Awake and
 * re-applying it from Update when the cached copy differs.
 */
using UnityEngine;

public class CoverHandle : MonoBehaviour
{
    private bool playCoverLogo = false;

    void Awake()
    {
        playCoverLogo = GameConfig.playCoverLogo;
        gameObject.SetActive(playCoverLogo);
    }

    // Update is called once per frame
    void Update()
    {
        if (playCoverLogo != GameConfig.playCoverLogo)
        {
            playCoverLogo = GameConfig.playCoverLogo;
            gameObject.SetActive(playCoverLogo);
        }
    }
}
