using UnityEngine;


/// <summary>
/// SetBahaviourData is called before IsBehavourCanDo, which judges whether the badge may trigger.
/// </summary>
public interface IRedNodeBehaviour
{
  /// <summary>
  /// 设置红点数据
  /// </summary>
  void SetBahaviourData(object obj);

  /// <summary>
  /// 判断数据并返回是否可触发
  /// </summary>
  bool IsBehavourCanDo();
}
