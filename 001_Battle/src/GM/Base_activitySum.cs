/*
 * Row that links an activity id aid to a sum threshold and an awards string.
 */
namespace GM
{
	using SimpleSQL;

	public class Base_activitySum {
        [PrimaryKey]
        public int id { get; set; }

        public int aid { get; set; }

        public int sum { get; set; }

        public string awards { get; set; }

	}

}
