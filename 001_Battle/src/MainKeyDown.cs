/*
 * Registers its GameObject in a top-level view history while enabled, and removes it when disabled
 * or destroyed. It also runs the callbacks stored in its key bindings. The history key is NameMask
 * when set, otherwise the GameObject name, and adding and removing use the same expression, so the
 * two must stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainKeyDown : MonoBehaviour
{
    [SerializeField] private string NameMask;

    [SerializeField] private List<ViewKeyDownVO> keyDownListVO = new List<ViewKeyDownVO>();

    private bool isAwake = true;
    void Awake()
    {
        if (UIViewManager.instance)
        {
        }
    }

    void Start()
    {
        isAwake = false;

        if (MainTopBtn.instanceCreator != null)
        {
            // Unity calls OnEnable before Start, so on the first activation the same name is
            // registered twice.
            MainTopBtn.instanceCreator.AddViewHistory((string.IsNullOrEmpty(NameMask) ? gameObject.name : NameMask), gameObject);
        }
    }

    private void OnEnable()
    {
        if (MainTopBtn.instanceCreator != null)
        {
            MainTopBtn.instanceCreator.AddViewHistory((string.IsNullOrEmpty(NameMask) ? gameObject.name : NameMask), gameObject);
        }
    }

    private void OnDisable()
    {
       // Removal goes through MainTopBtn.instance, while registration uses
       // MainTopBtn.instanceCreator.
       if(MainTopBtn.instance!=null)
        MainTopBtn.instance.RemoveViewHistory((string.IsNullOrEmpty(NameMask) ? gameObject.name : NameMask));
    }

    /// <summary>
    /// keycode 传否则直接用unity key code
    /// </summary>
    public void keyDownCheck(int keycode = -1)
    {
        if (keyDownListVO != null)
        {
            for (int i = 0; i < keyDownListVO.Count; i++)
            {
                // With the default -1, each binding polls Input.GetKeyDown this frame; otherwise
                // the passed code is compared with the binding's KeyCode as an int. Every matching
                // binding fires, so duplicate bindings all run.
                if (keycode == -1)
                {
                    if (Input.GetKeyDown(keyDownListVO[i].key))
                    {
                        keyDownListVO[i].evt.Invoke();
                    }
                }
                else
                {
                    int key = (int)keyDownListVO[i].key;
                    if (keycode == key)
                    {
                        keyDownListVO[i].evt.Invoke();
                    }
                }

            }
        }
    }

    private void OnDestroy()
    {
        if (MainTopBtn.instance != null)
            MainTopBtn.instance.RemoveViewHistory((string.IsNullOrEmpty(NameMask) ? gameObject.name : NameMask));
    }
}
