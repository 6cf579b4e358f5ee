// Stand-in for SimpleSQL's SimpleDataTable: the column names and the rows of a query, each row one value per column.
using System.Collections.Generic;

namespace SimpleSQL
{
	public class SimpleDataTable
	{
		public List<string> columns = new List<string>();
		public List<object[]> rows = new List<object[]>();
	}
}
