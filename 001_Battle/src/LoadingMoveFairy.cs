/*
 * Moves fairyObj along x in its local space as loading progresses, keeping y and z fixed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingMoveFairy : MonoBehaviour
{
    public GameObject fairyObj;
    Vector3 v3 = new Vector3();
    float initX;
    float moveS = 0;

    void Start()
    {
        v3.x = fairyObj.transform.position.x;
        Debug.Log(fairyObj.transform.position.x+","+fairyObj.transform.position.y+","+fairyObj.transform.position.z);
        Debug.Log(fairyObj.transform.localPosition.x+","+fairyObj.transform.localPosition.y+","+fairyObj.transform.localPosition.z);
        v3.y = -394f;
        v3.z = -3151f;
        initX = -240f;
        moveS = 460;
    }

    public void updateMove(float value)
    {
        // Progress maps linearly from -240 to 220, so a value of 0.5 gives -240 + 230 = -10. The x
        // read in Start is replaced on the first call.
        v3.x = initX + (float) (System.Math.Round(moveS * value, 2));
        fairyObj.transform.localPosition = v3;
    }
}
