/*
 * flyingEnd turns off the load display, sets ControllerMap.curSence to 2 and loads the main scene;
 * the other two methods both close scene two.
 */
using UnityEngine;

public class FirstInSceneRole : MonoBehaviour
{
    public void flyingEnd()
    {
        LoadProgressUI.isShowLoad = false;
        ControllerMap.curSence = 2;
        MainController.loadMainScene();
    }
    public void sceneTwoLand()
    {
        FirstInSceneTwo.instance.sceneTwoClose();
    }
    public void sceneTwoEnd()
    {
        FirstInSceneTwo.instance.sceneTwoClose();
    }
}
