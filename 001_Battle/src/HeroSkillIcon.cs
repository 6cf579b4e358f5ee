/*
 * A selectable icon that shows a user skill's sprite and passes pointer down and up to optional
 * callbacks. It can also hide its own Image background and turn FollowObjRes dragging on or off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using M;
using System;

public class HeroSkillIcon : Selectable {
    public Action<HeroSkillIcon> onPointerDownIcon;
    public Action<HeroSkillIcon> onPointerUpIcon;
    private FollowObjRes followRes;
    private Image background;
    private User_skill uSkill;

    protected override void Awake() {
        base.Awake();
        background = GetComponent<Image>();
        followRes = GetComponent<FollowObjRes>();
    }

    /// <summary>
    /// Setting a skill redraws at once; null leaves the current sprite.
    /// </summary>
    public User_skill UserSkill { set {
            this.uSkill = value;
            UpdateUI();
        } get { return uSkill; } }

    private void UpdateUI() {
        if(uSkill == null) return;
        // Mystery-type skills do not load a sprite, so the icon keeps whatever sprite it already
        // has.
        if(uSkill.BSkill.type != (int)SkillType.Mystery) {  //不显示超能技能
            image.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", uSkill.BSkill.urlPic);
        }
    }

    public override void OnPointerDown(PointerEventData eventData) {
        base.OnPointerDown(eventData);
        if(onPointerDownIcon != null) {
            onPointerDownIcon(this);
        }
    }

    public override void OnPointerUp(PointerEventData eventData) {
        base.OnPointerUp(eventData);
        if(onPointerUpIcon != null) {
            onPointerUpIcon(this);
        }
    }

    public void HideBackground(bool hide) {
        background.enabled = !hide;
    }

    /// <summary>
    /// Dragging is controlled only by enabling FollowObjRes; pointer callbacks still fire.
    /// </summary>
    public void CanDrag(bool drag) {
        followRes.enabled = drag;
    }
}
