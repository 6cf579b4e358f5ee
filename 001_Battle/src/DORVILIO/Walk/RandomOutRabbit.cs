/*
 * Switches on a random group of this object's children at random intervals. Start puts one index
 * per child into a pool. When Update's timer passes the drawn delay, it draws a new delay and
 * calls Appear. Appear moves random indices out of the pool, activates those children, then
 * returns every index, so any child can be picked again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORVILIO.Walk
{
	public class RandomOutRabbit : MonoBehaviour
	{
		/*
		 *  随机出兔子  又改了 随机出NPC
		 */
		public int maxRabbitNumber;		// 出去兔子的数量
		public float minAppearTime;
		public float maxAppearTime;

		private List<int> sourceList;
		private List<int> desList;
		private float appearTime;
		private float curTime;

		int RRange( int min, int max )
		{
			return UnityEngine.Random.Range(min :min, max:max);
		}

		float RRange( float min, float max )
		{
			return UnityEngine.Random.Range(min: min, max: max);
		}

		void Start()
		{
			sourceList = new List<int>();
			desList = new List<int>();
			var cCount = transform.childCount;
			for ( int i = 0; i < cCount; i++ )
			{
				sourceList.Add(i);
			}
			appearTime = RRange(minAppearTime, maxAppearTime);
			curTime = 0;
		}

		/// <summary>
		/// 把几个放入到指定的集合中
		/// </summary>
		void MakeNumInList( int num, List<int> slist, List<int> dlist )
		{
			for ( int i = 0; i < num; i++ )
			{
				var count = slist.Count;
				if ( count <= 0 )
					break;
				// The int overload excludes max, so id is always a valid index, and removing it
				// stops one round from picking the same child twice.
				var id = RRange(0, count);
				dlist.Add(slist[id]);
				slist.RemoveAt(id);
			}
		}

		/// <summary>
		/// 释放列表中的信息
		/// </summary>
		void ReleaseInList( List<int> slist, List<int> dlist )
		{
			var count = dlist.Count;
			for ( var i = 0; i < count; i++ )
			{
				slist.Add(dlist[i]);
			}
			dlist.Clear();
		}

		string ListString( List<int> lst )
		{
			string info = string.Empty;
			foreach ( var item in lst )
			{
				info += item + " ";
			}
			return info;
		}

		void Appear()
		{
			if ( maxRabbitNumber <= 0 )
				return;

			// Max is exclusive, so with maxRabbitNumber 3 this asks for 1 to 3 children, or fewer
			// if the pool is smaller.
			MakeNumInList(RRange(1, maxRabbitNumber + 1), sourceList, desList);

			foreach ( var item in desList )
			{
				var rab = transform.GetChild(item);
				rab.gameObject.SetActive(true);
			}
			ReleaseInList(sourceList, desList);
		}

		void Update()
		{
			curTime += Time.deltaTime;
			if ( curTime >= appearTime )
			{
				appearTime = RRange(minAppearTime, maxAppearTime);
				curTime = 0;
				Appear();
			}
		}
	}
}
