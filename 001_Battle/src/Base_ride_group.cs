/*
 * Represents a ride group with a sort order.
 */
using SimpleSQL;
using System.Collections.Generic;

public class Base_ride_group
{
	public Base_ride_group()
	{
		
	}
	
	/**
	 * 组id
	 */
	[SimpleSQL.PrimaryKey]
	public int id{ get; set; }

	/** 顺序*/
	public int sort
	{
		get;
		set;
	}
	
	List<Base_ride> rides;
	
	public List<Base_ride> Rides
	{
		// On first read, collects every ride in DataPort.ride.ListBase whose groupId equals this
		// id and caches that list, even when it is empty. A value assigned through the setter
		// replaces the cache.
		get{
			if (rides == null)
			{
					rides = DataPort.ride.ListBase.FindAll( d=>{return d.groupId == this.id;});
			}
			return rides;
		}
		
		set{
				rides = value;
		}
	}
	
}
