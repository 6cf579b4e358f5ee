/*
 * Fills the one-key upgrade result with before and after stat lines and with crit and gold totals.
 * It reads Property objects under property_pre and property and a JsonData reply under json.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EquipUpLvOneKeySucceedController : UIViewController<Dictionary<string,object>> {
    [SerializeField]
    private Text[] txtProp;
    [SerializeField]
    private Text txtCritNumCoin;
    [SerializeField] private RectTransform[] transPropArrow;
    [SerializeField] private RectTransform[] transPropCon;
    public override void UpdateUI()
    {
        base.UpdateUI();
        // Every key of the earlier property is also looked up in the new one, so both are expected
        // to carry the same keys.
        var propertyPre = data["property_pre"] as Property;
        var property = data["property"] as Property;

        var dictPre = propertyPre.ToDictionary();
        var dict = property.ToDictionary();

        string[] propValue = new string[dictPre.Keys.Count];
        string[] propValueNext = new string[dictPre.Keys.Count];
        int i = 0;
        foreach (var key in dictPre.Keys)
        {
            propValue[i] = key + ": " + dictPre[key];
            propValueNext[i] = dict[key];
            i++;
        }
        switch (propValue.Length)
        {
            // A single row pair is enough here, so the first container is moved to anchor x 0 and
            // the second one is hidden.
            case 1:
            {
                transPropArrow[0].SetHeight(41);
                txtProp[0].text = propValue[0];
                txtProp[1].text = propValueNext[0];
              ( transPropCon[0]).SetAnchorPositionX(0);
                transPropCon[1].gameObject.SetActive(false);

                break;
            }
            case 2:
            {
                transPropArrow[0].SetHeight(82);
                txtProp[0].text = propValue[0]+"\n"+propValue[1];
                txtProp[1].text = propValueNext[0] + "\n" + propValueNext[1];

              ( transPropCon[0]).SetAnchorPositionX(0);
                transPropCon[1].gameObject.SetActive(false);
                break;
            }
            case 3:
            {
                transPropArrow[0].SetHeight(82);
                transPropArrow[1].SetHeight(41);

                txtProp[0].text = propValue[0]+"\n"+propValue[1];
                txtProp[1].text = propValueNext[0] + "\n" + propValueNext[1];
                txtProp[2].text = propValue[2];
                txtProp[3].text = propValueNext[2];

                break;
            }
            case 4:
            {
                transPropArrow[0].SetHeight(82);
                transPropArrow[1].SetHeight(82);
                txtProp[0].text = propValue[0]+"\n"+propValue[1];
                txtProp[1].text = propValueNext[0] + "\n" + propValueNext[1];
                txtProp[2].text = propValue[2]+"\n"+propValue[3];
                txtProp[3].text = propValueNext[2] + "\n" + propValueNext[3];
                break;
            }
        }

        var json = data["json"] as JsonData;
        // Each line is added only when the reply carries that key, and the text is appended to,
        // not replaced.
        if(((IDictionary)json).Contains("crit"))
        {
            txtCritNumCoin.text += string.Format(LanguageKit.GetLabel("本次强化暴击  {0}次"), json["crit"].ToString()) + "\n";
        }
        if(((IDictionary)json).Contains("costGold"))
        {
            txtCritNumCoin.text += string.Format(LanguageKit.GetLabel("总共花费  {0}金币"), json["costGold"].ToString()) + "\n";
        }

    }
}
