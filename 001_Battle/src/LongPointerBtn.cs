/*
 * A Selectable that forwards pointer down and pointer up to optional callbacks, after the base
 * handling, so a caller can react to press and release separately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class LongPointerBtn : Selectable {
	public Action onPointerDown;
	public Action onPointerUp;

	protected override void Awake() {
		base.Awake();
	}

	public override void OnPointerDown(PointerEventData eventData) {
		base.OnPointerDown(eventData);
		if (onPointerDown != null) {
			onPointerDown();
		}
	}

	public override void OnPointerUp(PointerEventData eventData) {
		base.OnPointerUp(eventData);
		if (onPointerUp != null) {
			onPointerUp();
		}
	}
}
