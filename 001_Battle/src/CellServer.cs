/*
 * Fills one server row in a list from a JsonData entry and reports a click on that row. SetData
 * must run first: it stores the entry, shows either the "new" status object or the other one,
 * writes the server number (taken from "o" if present, else "id") into the zone label or in front
 * of the name, and shows a role icon and level when the account map has that server. OnClick later
 * hands the stored entry to whatever delegate the owner assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

public class CellServer : MonoBehaviour
{
	[SerializeField]
	private Text txtName;
	[SerializeField]
    private Text txtZone;
    [SerializeField]
    private GameObject status1;
    [SerializeField]
    private GameObject status2;
	[SerializeField]
    private Image imgRole;
    [SerializeField]
    private TMPro.TextMeshProUGUI txtRoleLv;
    [SerializeField]
    private Sprite[] sprRole;
    /// <summary>
    /// Stored by SetData and passed back unchanged by OnClick.
    /// </summary>
    public JsonData data;
    public delegate void OnSelect(JsonData data);
    public OnSelect delegateOnSelect;

	public void SetData(JsonData _data, Dictionary<int, JsonData> _accounts = null)
    {
        data = _data;
        gameObject.SetActive(true);
        txtName.text = (string)data["name"];
        // Appending an empty string turns both a numeric 1 and the string "1" into "1", so either
        // form counts as new.
        if (data.Contains("isNew") && (data["isNew"] + string.Empty).Equals("1"))
        {
            if(status1 != null)
                status1.gameObject.SetActive(true);
            if(status2 != null)
                status2.gameObject.SetActive(false);
        }
        else
        {
            if(status1 != null)
                status1.gameObject.SetActive(false);
            if(status2 != null)
                status2.gameObject.SetActive(true);
        }
        if (txtZone != null)
            txtZone.text = LanguageCoverData.GetCover(5);

        // "o" takes precedence over "id". Without a zone label, the number and suffix go in front
        // of the name instead.
        if (data.Contains("o"))
        {
            if (txtZone != null)
                txtZone.text = data["o"] + LanguageCoverData.GetCover(87);
            else
                txtName.text = data["o"] + LanguageCoverData.GetCover(87) + " " + txtName.text;
        }
        else
        {
            if (txtZone != null)
                txtZone.text = data["id"] + LanguageCoverData.GetCover(87);
            else
                txtName.text = data["id"] + LanguageCoverData.GetCover(87) + " " + txtName.text;
        }

        // Hidden first so that an icon from an earlier SetData call does not stay visible when
        // this entry has no matching account.
        if (imgRole != null)
            imgRole.gameObject.SetActive(false);

        if (_accounts != null && _accounts.ContainsKey(int.Parse(data["id"].ToString())))
        {
            int roleid = int.Parse(_accounts[int.Parse(data["id"].ToString())]["career"].ToString());
            // A career of zero or less returns with the icon hidden and the level text left as it
            // was.
            if (roleid <= 0)
            {
                 return;
            }
            if (imgRole != null)
                imgRole.gameObject.SetActive(true);
            int index = GetRole(roleid);
            // Guards against a sprite array shorter than the mapped index: career 3000 maps to 1,
            // but with one sprite it falls back to 0.
            index = index >= sprRole.Length ? 0 : index;
            if (imgRole != null)
                imgRole.sprite = sprRole[index];
            txtRoleLv.text = _accounts[int.Parse(data["id"].ToString())]["lv"].ToString();
        }
    }

    /// <summary>
    /// Maps 1001 to 0 and 3000 to 1; any other career gives 0.
    /// </summary>
    int GetRole(int roleId)
    {
        int index = 0;
        switch (roleId)
        {
            case 1001:
                index = 0;
                break;
            case 3000:
                index = 1;
                break;
        }
        return index;
    }
    public void OnClick()
    {
        // Does nothing when no handler has been assigned.
        if (delegateOnSelect != null)
            delegateOnSelect(data);
    }

    private void OnDestroy()
    {
        delegateOnSelect = null;
    }
}
