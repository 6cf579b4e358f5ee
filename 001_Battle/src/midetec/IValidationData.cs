using UnityEngine;

namespace midetec
{
  /// <summary>
  /// SelfCheck returns true when the data is valid and false to report an error.
  /// </summary>
  public interface IValidationData
  {
    /// <summary>
    /// 数据自检.
    /// </summary>
    /// <returns>返回判断的结果，true正常 false报错.</returns>
    bool SelfCheck();
  }
}
