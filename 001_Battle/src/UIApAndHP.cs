/*
 * Sets a Slider to current/total and shows "current/total" as text, so 30 of 120 gives "30/120"
 * and 0.25. Start shows a full 100/100.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIApAndHP : MonoBehaviour
{



    public Text text;
    private float width;
    private float hight;
    private float Pro;
    void Start()
    {


        this.SetNumAndText();




    }

    public void SetNumAndText(float current = 100, float total = 100)
    {
        if (text)
        {
            // The text is optional, but the Slider component must be present.
            text.text = current + "/" + total;
        }
     

        Pro = current / total;
       
        this.gameObject.GetComponent<Slider>().value = Pro;


    }
}
