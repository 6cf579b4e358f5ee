/*
 * Fills the public fields of any subclass by reflection from either a string-keyed dictionary or a
 * LitJson object, and can turn those fields back into a dictionary. Each field name, with an
 * optional prefix, is looked up as a key. Both constructors and both InitFromDictionary overloads
 * go through _InitFromDictionary, so a field keeps its current value when its key is absent or the
 * JSON value is not an int, string, bool, long or double. Some type mismatches are converted:
 * numeric strings, longs and bools into int fields, and ints and longs into string fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;

public class BaseData
{
	//服务端数据库中的每一个数据
	public string id = "0";
	//客户端转换，是否显示，可以根据这个变量来做一些显示隐藏控制
	public int isShow;

	public BaseData()
	{}

	/// <summary>
	/// 初始化构造
	/// </summary>
	/// <param name="data">Dictionary  [数据格式]</param>
	/// <param name="prefix">string  [返回数据列表前缀]</param>
	public BaseData(Dictionary<string, object> data, string prefix = "")
	{
		_InitFromDictionary(data, prefix);
	}
	
	public BaseData(JsonData data, string prefix = "")
	{
		_InitFromDictionary(data, prefix);
	}

	/// <summary>
	/// 初始化数据
	/// </summary>
	/// <param name="data">Dictionary [数据格式]</param>
	/// <param name="prefix">string  [返回数据列表前缀]</param>
	private void _InitFromDictionary(object data, string prefix = "")
	{
		//getfield拿到子集扩添加的元素，用起来更方便
		Type type = GetType();
		// GetFields with no flags returns the public fields, both instance and static, including
		// inherited ones such as id and isShow and those a subclass declares. Properties and
		// private fields are never filled.
		FieldInfo[] fields = type.GetFields();

		string key;
		object value = null;
		foreach (FieldInfo field in fields)
		{
			value = null;

			// Example: with prefix "hero_" the field id is looked up under the key "hero_id".
			key = prefix + field.Name;

			// The type check is exact, so a subclass of Dictionary<string, object> matches neither
			// branch; value stays null and the field is left unchanged.
			if (data.GetType() == typeof(Dictionary<string, object>))
			{
				var dic = data as Dictionary<string, object>;
				if (dic.ContainsKey(key))
				{
					value = dic[key];
				}
			}
			else if(data.GetType() == typeof(JsonData))
			{
				var json = data as JsonData;
				if (!json.Keys.Contains(key))
				{
					value = null;
				}
				else
				{
					// An int is tried before long, so only values LitJson holds as long reach the
					// long cast. Arrays and objects fall through to null and are skipped.
					if (json[key].IsInt)
						value = (int) json[key];
					else if (json[key].IsString)
						value = (string) json[key];
					else if (json[key].IsBoolean)
						value = (bool) json[key];
					else if (json[key].IsLong)
						value = (long) json[key];
					else if (json[key].IsDouble)
						value = (double) json[key];
					else
						value = null;
				}
			}

			if (value != null)
			{
				// Null was excluded just above, so this only skips DBNull, which can come from
				// dictionary input; the field then keeps its value.
				if (value == null || value.GetType() == typeof (DBNull))
				{
					continue;
				}
				else if (field.FieldType == typeof (string) && value.GetType() == typeof (string))
				{
					try
					{
						field.SetValue(this, value as string);
					}
					catch (Exception)
					{
						field.SetValue(this, string.Empty);
					}
				}
				else if (field.FieldType == typeof (int) && value.GetType() == typeof (string))
				{
					//在c#解析的时候，详细返回中int值变成了字符串,做转换判断
					try
					{
						// A string that is not a valid int, such as "12a" or "", sets the field to
						// 0 instead of leaving it unchanged.
						field.SetValue(this, int.Parse(value as string));
					}
					catch (Exception)
					{
						field.SetValue(this, 0);
					}
				}
				else if (field.FieldType == typeof(int) && value.GetType() == typeof(long))
				{
					// The long goes through its text form, so a value outside int range, such as
					// 3000000000, makes int.Parse throw OverflowException, which is not caught
					// here.
					field.SetValue(this, int.Parse(value.ToString()));
				}
				else if (field.FieldType == typeof (int) && value.GetType() == typeof (bool))
				{
					//在c#解析的时候，详细返回中int值变成了false,做转换判断
					if ((bool)value)
					{
                        // true is stored as 1 and false as 0.
                        field.SetValue(this, 1);
					}
					else
					{
                        field.SetValue(this, 0);
					}
				}
				else if (
					(value.GetType() == typeof (long) || value.GetType() == typeof (int)) &&
					field.FieldType == typeof (string)
					)
				{
					field.SetValue(this, value.ToString());
				}
				else
				{
					// All remaining pairs go to SetValue unchanged, for example a double into a
					// double field or a bool into a bool field.
					field.SetValue(this, value);
				}
			}
		}
	}

	public void InitFromDictionary(Dictionary<string, object> data, string prefix = "")
	{
		_InitFromDictionary(data, prefix);
	}

	public void InitFromDictionary(JsonData data, string prefix = "")
	{
		_InitFromDictionary(data, prefix);
	}

	/// <summary>
	/// 序列化拷贝
	/// </summary>
	/// <returns></returns>
	public Dictionary<string, object> GenerateDictionary()
	{
		var result = new Dictionary<string, object>();

		Type type = GetType();
		// Keys are the bare field names without any prefix, so a dictionary built here only maps
		// back onto the same fields when it is passed in with the empty prefix.
		FieldInfo[] fields = type.GetFields();

		foreach (FieldInfo field in fields)
		{
			result.Add(field.Name, field.GetValue(this));
		}

		return result;
	}
}
