/*
 * One row in a language list. It shows a LanguageListLabelVo's name and disables its button when
 * that vo's key equals the current key. On click, the callback passed to ViewAnswer stores the
 * chosen key in PlayerPrefs. Outside the cover scene, that callback also destroys two objects
 * found by name, logs out and sets NoticeAct_Controller.isFirst to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

using TMPro;

using UnityEngine.SceneManagement;

public class TipLanguage_CoverCell : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtName;
    [SerializeField]
    Button btn;

    private LanguageListLabelVo vo;

    private string currKey;

    bool isAwake = false;
	
	void Start ()
    {
        isAwake = false;

        updateUI();
    }


    public void SetData(LanguageListLabelVo _vo ,string _currKey)
    {
        vo = _vo;
        currKey = _currKey;
        // SetData refreshes at once, and Start refreshes again, so vo must be set before Start
        // runs or updateUI reads a null vo.
        if (isAwake) return;

        updateUI();
    }


    private void updateUI()
    {
        txtName.text = vo.name;

        if (vo.key.Equals(currKey))
        {
            btn.interactable = false;
        }
        else
        {
            btn.interactable = true;
        }
    }


    public void OnClick()
    {

        // Everything below runs only inside the callback given to ViewAnswer.
        DataPort.tip.ViewAnswer(LanguageCoverData.GetCover(160), delegate()
        {
            PlayerPrefs.SetString(TipLanguage_Cover.PlayerLanguageKey, vo.key);

            // In the cover scene only the key is saved.
            if ((SceneManager.GetActiveScene().name.Equals(DataConfig.coverName)))
            {
            }
            else
            {
                if (GameObject.Find("AssetBundleUpdate") != null)
                {
                    GameObject.Destroy(GameObject.Find("AssetBundleUpdate").gameObject);
                }
                if (GameObject.Find("ShareSDK") != null)
                {
                    GameObject.Destroy(GameObject.Find("ShareSDK").gameObject);
                }
                VelvaRaSDK.Instance.logout(true);
                NoticeAct_Controller.isFirst = 1;
            }
        }
    );

    }
}
