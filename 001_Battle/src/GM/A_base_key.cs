/*
 * Serializable pair that names a table and holds a string of keys for it.
 */
namespace GM
{
using System;

	[Serializable]
	public class A_base_key {

		/*表名*/
		public string table {get; set;}

		/*keys*/
		public string keys {get; set;}

	}

}
