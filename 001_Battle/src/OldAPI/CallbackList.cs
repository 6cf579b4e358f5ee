/*
 * Maps signature strings to pending JsonData callbacks. Get throws if the key is absent, and Set
 * throws if the key already exists.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OldAPI
{
public class CallbackList {
	Dictionary<string,Action<JsonData>> callbackList = new Dictionary<string, Action<JsonData>>();
	public CallbackList() {}

	public Action<JsonData> Get(string key)  {
		return callbackList[key];
	}

	public void Set(string key, Action<JsonData> value)  {
		callbackList.Add(key,value);
	}

	public void Del(string key) {
		callbackList.Remove(key);
	}

	public int Count() {
		return callbackList.Count;
	}
}
}
