/*
 * A validator that passes only when every pet in the normal formation passes its base pet's
 * SelfCheck. An empty formation passes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace midetec
{
	public class ValidationObject_BasePet : ValidationObject
	{
		public ValidationObject_BasePet ()
		{
			
		}

		public override bool IsValid ()
		{
			List<User_pet> upList = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL);
			foreach (User_pet up in upList) {
				if (!up.BasePet.SelfCheck()) {
					// The first failing pet ends the check.
					return false;
				}
			}
			return true;
		}
	}
}
