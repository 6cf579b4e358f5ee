/*
 * Drives a button's colour tint by hand. Pointer and selection events pick a target colour from
 * the button's ColorBlock. A coroutine then fades every graphic listed in the sibling TargetImages
 * component from the current colour toward that target. ChangeColor restarts the fade on each
 * call, and a second coroutine stops the fade once fadeDuration has passed. The isDown, isEnter
 * and isClick flags carry pointer state between events, so that pressing, leaving, re-entering and
 * releasing choose the pressed, highlighted or normal colour. Start must run before any colour
 * change, because it fills the graphic list the fade writes to.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DORVILIO.UI
{
    [RequireComponent(typeof(TargetImages))]
    public class ColorButton : Button
    {
        /// <summary>
        /// Graphics tinted together. They are taken from TargetImages in Start, so this stays null
        /// until then.
        /// </summary>
        UnityEngine.UI.Graphic[] imgs;

        /// <summary>
        /// Seconds elapsed in the current fade; ChangeColor resets it to zero.
        /// </summary>
        private float curtime;
        /// <summary>
        /// Colour last written to the graphics. The next fade starts from it, so a fade cut off
        /// midway continues from where it stopped.
        /// </summary>
        private Color curColor;

        /// <summary>
        /// Handles kept so ChangeColor can stop a running fade and its timer before starting new
        /// ones.
        /// </summary>
        private Coroutine changeCoroutine;
        private Coroutine durationCoroutine;

        private bool isDown;
        private bool isEnter;

        private bool isClick;


        /// <summary>
        /// Loops until stopped. Color.Lerp clamps its t to one, so after duration the graphics hold
        /// the target until DelayTime stops this coroutine. Example: duration 0.1 with frames of
        /// 0.02 seconds reaches the target on the fifth frame.
        /// </summary>
        IEnumerator UpdateColor(Color from, Color to, float duration)
        {
            while (true)
            {
                curtime += Time.deltaTime;
                curColor = Color.Lerp(from, to, curtime / duration);

                for (int i = 0; i < imgs.Length; i++)
                {
                    imgs[i].color = curColor;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Runs action once, after time seconds; ChangeColor uses it as the timer that ends a fade.
        /// </summary>
        IEnumerator DelayTime(float time,System.Action action)
        {
            yield return new WaitForSeconds(time);
            if (action != null) action();
        }


        /// <summary>
        /// Both earlier coroutines stop first. Otherwise two fades would write the graphics at
        /// once. The old timer's lambda also reads the changeCoroutine field, so it would stop the
        /// new fade early.
        /// </summary>
        void ChangeColor(Color c)
        {
            curtime = 0;
            if (changeCoroutine != null) StopCoroutine(changeCoroutine);
            if (durationCoroutine != null) StopCoroutine(durationCoroutine);

            changeCoroutine = StartCoroutine(UpdateColor(curColor, c, colors.fadeDuration));
            durationCoroutine = StartCoroutine(DelayTime(colors.fadeDuration, () => StopCoroutine(changeCoroutine)));
        }

        /// <summary>
        /// These four helpers fade to the matching ColorBlock colour multiplied by colorMultiplier.
        /// </summary>
        public void PressColor()
        {
            ChangeColor(colors.pressedColor * colors.colorMultiplier);
        }
        public void NormalColor()
        {
            ChangeColor(colors.normalColor * colors.colorMultiplier);
        }
        public void HightLightColor()
        {
            ChangeColor(colors.highlightedColor * colors.colorMultiplier);
        }
        public void DisableColor()
        {
            ChangeColor(colors.disabledColor * colors.colorMultiplier);
        }

        /// <summary>
        /// Sets interactable, then fades at once to the normal colour or the disabled colour to
        /// match.
        /// </summary>
        public new bool interactables
        {
            get
            {
                return interactable;
            }
            set
            {
                interactable = value;
                if (value)
                {
                    NormalColor();
                }
                else
                {
                    DisableColor();
                }
            }
        }

        /// <summary>
        /// Switching to ColorTint restarts a fade to curColor itself, which leaves the colour
        /// unchanged. Any other transition fades to the normal colour.
        /// </summary>
        public new Selectable.Transition transitions
        {
            get
            {
                return transition;
            }
            set
            {
                transition = value;
                if (transition == Selectable.Transition.ColorTint)
                {
                    ChangeColor(curColor);
                }else
                {
                    NormalColor();
                }
            }
        }

        /// <summary>
        /// curColor is seeded from the button's own image, not from the graphics list.
        /// </summary>
        void Start()
        {
            curColor = image.color;
            imgs = GetComponent<TargetImages>().imgs;
        }

        /// <summary>
        /// A left click highlights. isClick is set only when navigation is on, so the highlight can
        /// outlast the pointer leaving until OnDeselect clears it.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && transition == Transition.ColorTint && eventData.button == PointerEventData.InputButton.Left)
            {
                if (navigation.mode != Navigation.Mode.None)
                {
                    isClick = true;
                }
                HightLightColor();
            }
            base.OnPointerClick(eventData);
        }
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (interactable && transition == Transition.ColorTint && eventData.button == PointerEventData.InputButton.Left)
            {
                isDown = true;
                PressColor();
            }
            base.OnPointerDown(eventData);
        }
        /// <summary>
        /// After a press, releasing outside keeps the colour when navigation is on and fades to
        /// normal otherwise. Releasing inside always fades to normal.
        /// </summary>
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (interactable && transition == Transition.ColorTint && eventData.button == PointerEventData.InputButton.Left)
            {
                if (isDown && !isEnter)
                {
                    if (navigation.mode != Navigation.Mode.None)
                    {
                        isClick = true;
                    }
                    else
                    {
                        NormalColor();
                    }
                }
                isDown = false;
                if (isEnter)
                {
                    NormalColor();
                }
            }
            base.OnPointerUp(eventData);
        }

        /// <summary>
        /// Entering while the button is still held shows the pressed colour again; otherwise the
        /// button highlights.
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (interactable && transition == Transition.ColorTint && eventData.button == PointerEventData.InputButton.Left)
            {
                isEnter = true;
                if (isDown)
                {
                    PressColor();
                }
                else
                {
                    HightLightColor();
                }
            }
            base.OnPointerEnter(eventData);
        }
         
        /// <summary>
        /// Leaving while held drops to the highlight. Leaving unheld returns to normal, unless a
        /// click with navigation has kept the highlight.
        /// </summary>
        public override void OnPointerExit(PointerEventData eventData)
        {
            if (interactable && transition == Transition.ColorTint && eventData.button == PointerEventData.InputButton.Left)
            {
                isEnter = false;
                if (isDown)
                {
                    HightLightColor();
                }
                else if(!isClick)
                {
                    NormalColor();
                }
            }
             base.OnPointerExit(eventData);
        }

        /// <summary>
        /// Losing selection clears the kept highlight and returns the graphics to normal.
        /// </summary>
        public override void OnDeselect(BaseEventData eventData)
        {
            if (interactable && transition == Transition.ColorTint)
            {
                isClick = false;
                NormalColor();
            }
            base.OnDeselect(eventData);
        }
    }
}
