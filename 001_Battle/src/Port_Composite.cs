/*
 * Holds one User_composite built from JSON; each element of an array payload is applied in turn to
 * that same object, and onValueChanged is raised after each one.
 */
using System;
using LitJson;
using UnityEngine;

public class Port_Composite {
	public User_composite userComposite;

	public event Action<User_composite> onValueChanged;

	public Port_Composite() {

	}

	~Port_Composite() {
		onValueChanged = null;
	}

	private void OnDestroy() {

	}

	public void Load(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(int k = 0; k < jsonData.Count; k++) {
				AddUserEquip(jsonData[k]);
			}
		} else {
			AddUserEquip(jsonData);
		}
	}

	private void AddUserEquip(JsonData jsonData) {
		// The first record creates the object; later ones reuse it through SetData, so listeners
		// always get the same reference.
		if(userComposite == null) {
			userComposite = new User_composite(jsonData);
		} else {
			userComposite.SetData(jsonData);
		}

		if(onValueChanged != null) {
			onValueChanged(userComposite);
		}
	}

}
