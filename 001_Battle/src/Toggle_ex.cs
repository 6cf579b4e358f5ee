/*
 * Mirrors a Toggle on the same object with a selected object and an unselected object, and reports
 * its sign through onSwitch when it becomes selected.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Toggle_ex : MonoBehaviour
{
    public GameObject choose;
    public GameObject unChoose;
    public string sign;

    ~Toggle_ex()
    {

        onSwitch = null;
    }

    public event System.Action<string> onSwitch;
    public void setIsOn(string btn)
    {
        // Turns this toggle on only when btn equals sign, so passing another toggle's sign
        // deselects this one.
        transform.GetComponent<Toggle>().isOn = (btn == sign);
        view();
    }
    public void view()
    {
        choose.SetActive(transform.GetComponent<Toggle>().isOn);
        unChoose.SetActive(!transform.GetComponent<Toggle>().isOn);
    }
    public void handler()
    {
        // An inactive unChoose means the toggle already showed as selected. The visuals are
        // refreshed but onSwitch is not raised, so it fires only on a change into the selected
        // state.
        if (!unChoose.activeSelf)
        {
            choose.SetActive(transform.GetComponent<Toggle>().isOn);
            unChoose.SetActive(!transform.GetComponent<Toggle>().isOn);
            return;
        }
        choose.SetActive(transform.GetComponent<Toggle>().isOn);
        unChoose.SetActive(!transform.GetComponent<Toggle>().isOn);
        if (transform.GetComponent<Toggle>().isOn)
            if (onSwitch != null) onSwitch.Invoke(sign);
    }
}
