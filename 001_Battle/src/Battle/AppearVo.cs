/*
 * Mutable holder for appearance data: positions, a pace string and flags, with isFirst starting
 * true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Battle{
	public class AppearVo{
		public bool isCall;
		public Vector3 creatorPos;
		public string creatorPace;
		public Vector3 armPos;
		public bool isFirst = true;
	}
}
