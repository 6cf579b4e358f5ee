/*
 * Shows one reward entry, given as an "id:count" string, as an icon with a count label and then
 * moves itself under the given parent. Base ids of 10 or less, and 12, get a sprite from the money
 * icon bundle on picCont's own Image. Any other id gets a CommonCell child, built on first need
 * and reused on later init calls. The label format depends on the number format in the version
 * settings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionAwardCellViewPresenter : MonoBehaviour
{
    public Transform picCont;
    public Text num;
    private CommonCell cell;

    public void init(string award, Transform _parent)
    {
        this.gameObject.SetActive(true);
        Image ima = picCont.GetComponent<Image>();

        // The award string must split on ':' into at least two parts, because index 1 is read as
        // the count.
        string[] tempArr = award.ToArray(':', true, true);
        num.text = Func.Obj2StringNumber(tempArr[1]);
        CommonCellData data = new CommonCellData(award, 0);

        data.num = 0;
        // The two branches are exclusive: the Image is hidden while the CommonCell is shown, and
        // the reverse, so a reused presenter never shows both.
        if (data.baseId <= 10 || data.baseId == 12)
        {
            ima.enabled = true;
            ima.sprite = LoadManager.GetBundleAsset<Sprite>("icon/money", data.urlPic.ToString());
            if (cell != null)
            {
                cell.gameObject.SetActive(false);
            }
        }
        else
        {
            ima.enabled = false;
            if (cell == null)
            {
                cell = CommonCell.Create(picCont);
                // The click handler does nothing, so tapping a reward icon here has no effect.
                cell.onPointerClick = delegate (CommonCell p)
                {
                    return;
                };
            }

            cell.Data = data;
            cell.gameObject.SetActive(true);
        }


        
        if(VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.Float)
        {
            num.text = "X" + Func.NumAddUintComm(int.Parse(tempArr[1]), true, 1);

        }
        else
        {
            // Counts of 10000 or more are shown in units of ten thousand by integer division, for
            // example 25000 becomes "x2" followed by the text from Language.Get(12).
            if (int.Parse(num.text) >= 10000)
            {
                num.text = "x" + (int.Parse(num.text) / 10000) + Language.Get(12);
            }
            else
            {
                num.text = "x" + num.text;
            }

        }
        // Passing false keeps the local layout values, so the cell sits in the parent's coordinate
        // space rather than keeping its world position.
        this.transform.SetParent(_parent, false);
    }


    private void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        GameObject.Destroy(this);
    }
}
