/*
 * Shows each rune's property bonus as text and restarts "AttributeRune_ani" from its first frame;
 * PlayEnd hides the object again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroPetRuneTextAni : MonoBehaviour
{
    [SerializeField]
    private Text[] runeText;
    [SerializeField]
    private Animator animator;

    public void StarPlay(List<int> listRunes)
    {
        for (int i = 0, max = listRunes.Count; i < max; i++)
        {
            // Each rune's base row supplies a property JSON, which is parsed into a Property and
            // joined with "+"; runeText needs an entry for every id.
            var baseRune = DataPort.rune.SelectFirstBase(listRunes[i]);
            var p = new Property();
            p.InitValueFromJson(baseRune.property);
            runeText[i].text = p.ToStringArray("+").ToString("+");
        }
        this.gameObject.SetActive(true);
        animator.PlayInFixedTime("AttributeRune_ani", 0, 0);
    }

    public void PlayEnd()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDestory()
    {
    }
}
