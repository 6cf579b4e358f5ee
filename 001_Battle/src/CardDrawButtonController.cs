/*
 * Drives a two-button switch where index (0 or 1) is the selected side. Clicking the selected side
 * forwards index to OnClickButton. Clicking the other side starts the "CardDrawButton" animation
 * and ignores further clicks until ChangeState clears isAnimationPlay. OnSwitchButtonLayer flips
 * index and reorders the siblings. OnAnimationEnd then repaints so the selected group is bright
 * and the other dark.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDrawButtonVo
{
}

public class CardDrawButtonController : MonoBehaviour
{
    [SerializeField]
    GameObject[] buttonGroup;
    [SerializeField]
    GameObject[] imageButton;
    int index = 0;
    bool isAnimationPlay = false;
    [SerializeField]
    Animator animator;
    public System.Action<int> OnClickButton;
    // Start is called before the first frame update
    void Start()
    {
        ChangeState(index);
    }

    public void SetData(CardDrawButtonVo vo)
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Play()
    {
        animator.Play("CardDrawButton", 0, 0);
        isAnimationPlay = true;
    }

    public void OnSwitchButtonLayer()
    {
        switch (index)
        {
            case 0:
                // Sibling order sets draw order among the parent's children, so moving the other
                // side's button and image to position 1 changes which one overlaps.
                buttonGroup[1].transform.SetSiblingIndex(1);
                imageButton[1].transform.SetSiblingIndex(1);
                index = 1;
                break;
            case 1:
                buttonGroup[0].transform.SetSiblingIndex(1);
                imageButton[0].transform.SetSiblingIndex(1);
                index = 0;
                break;
        }
    }

    public void OnAnimationEnd()
    {
        ChangeState(index);
    }

    public void ChangeState(int value)
    {
        // Clearing the flag here is what re-enables OnClickButtonAction after a switch animation.
        isAnimationPlay = false;
        // Colours follow the stored index field, which OnSwitchButtonLayer has already flipped by
        // the time OnAnimationEnd calls this.
        switch (index)
        {
            case 0:
                Func.SetColor(buttonGroup[0].gameObject, 0xffffffff);
                Func.SetColor(buttonGroup[1].gameObject, 0x3a3333ff);
                break;
            case 1:
                Func.SetColor(buttonGroup[0].gameObject, 0x3a3333ff);
                Func.SetColor(buttonGroup[1].gameObject, 0xffffffff);
                break;
        }
    }
    public void OnClickButtonAction(int value)
    {
        // Ignoring clicks during the animation keeps a second click from starting another switch
        // mid-way.
        if (isAnimationPlay)
        {
            return;
        }

        if (value == index)
        {
            if (OnClickButton != null)
            {
                OnClickButton(index);
            }
        }
        else
        {
            Play();
        }
    }
}
