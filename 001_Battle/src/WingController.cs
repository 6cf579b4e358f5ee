/*
 * GetData sets Instance to this and, only while dataList is null, loads the base_dress rows for
 * career 0 or the role's career. It keeps those with part 2 and isOpen 1.
 */
using UnityEngine;

/// <summary>
/// 翅膀逻辑
/// <para>[单例]</para>
/// </summary>
public class WingController : DressController
{
    public override void GetData()
    {
        Instance = this;
        if (dataList == null)
        {
            int career = role.BasePet.career;
            dataList = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_dress>("base_dress", "`career`=0 OR `career`=" + career, string.Empty);
            dataList = dataList.FindAll(d =>
            {
                return d.part == 2 && d.isOpen == 1;
            });
        }
    }
}
