/*
 * Gives a lazily found single instance of the Edge component on the scene object named "edge", and
 * shows or hides its black image; startDelay hides it again after 0.1 seconds.
 */
using UnityEngine;

public class Edge : MonoBehaviour
{
    private static Edge _instance = null;
    public static Edge Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = GameObject.Find("edge").GetComponent<Edge>();
            }
            return _instance;
        }
    }
    public GameObject blackImg;

    public void setActiveObj(bool type)
    {
        blackImg.SetActive(type);
    }

    public void startDelay()
    {
        this.Invoke("endDelay", 0.1f);
    }

    void endDelay()
    {
        setActiveObj(false);
    }

}
