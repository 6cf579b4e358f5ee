// Stand-in for SimpleSQL's PrimaryKey attribute: marks the key column of a row class.
using System;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class PrimaryKeyAttribute : Attribute
	{
	}
}
