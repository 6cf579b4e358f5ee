/*
 * Declares a single callback method that takes an integer pid.
 */
using UnityEngine;

public interface IBasePlanDataCallBack
{
  void CallForBasePlan(int pid);
}
