using System.Collections.Generic;
using UnityEngine.UI;
using M;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// <充能值Item
/// </summary>
public class RideItem : MonoBehaviour
{
    [SerializeField]
    private TextData td;

    [SerializeField]
    private Text text;
    [SerializeField]
    private Dropdown sd;

    private void Start()
    {
        // The id list is static, so only the first RideItem ever fills it; a later instance skips
        // the database and builds its dropdown options from the stored ids.
        if (TestUI._rideId.Count == 0)
        {
            List<Base_ride> list = DB.DBManager.I.DBH.SelectDB<Base_ride>("base_ride", "id", "");
            foreach (Base_ride milu in list)
            {
                Dropdown.OptionData option = new Dropdown.OptionData();
                option.text = milu.id + "" ;
                sd.options.Add(option);
                TestUI._rideId.Add(milu.id);
            }
        }
        else
        {
            foreach (var id in TestUI._rideId)
            {
                sd.options.Add(new Dropdown.OptionData(id + ""));
            }
        }
        text.text = TextData.RideNum + "";
      
    }
    public void SetData(int i)
    {
        text.text = sd.options[i].text;     
        // The option text is always a database id, so int.Parse only fails if options are added
        // from elsewhere.
        TextData.RideNum = int.Parse(sd.options[i].text);
    }
}
