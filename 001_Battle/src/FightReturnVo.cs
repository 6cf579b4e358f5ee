/*
 * Holds a view name, empty by default, and an untyped data object, null by default.
 */
using System;

public class FightReturnVo
{
    public string viewName = string.Empty;
    public System.Object data;
}
