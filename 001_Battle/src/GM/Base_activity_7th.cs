/*
 * Row of a per-day award table, where each id ties an activity aid and a day to an award string.
 */
namespace GM
{
	using SimpleSQL;

	public class Base_activity_7th {

		/* 
		 * id
		 */	
		[PrimaryKey]
		public int id {get; set;}
		/* 
		 * aid
		 */	
		public int aid {get; set;}
		/* 
		 * name
		 */	
		public string name {get; set;}
		/* 
		 * day
		 */	
		public int day {get; set;}
		/* 
		 * award
		 */	
		public string award {get; set;}

	}
}
