/*
 * Declares marker attributes that have no members: AutoBackend for classes, and Related and
 * Relating for fields or properties.
 */
using System;

namespace RelationsInspector.Backend.AutoBackend
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AutoBackendAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class RelatedAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class RelatingAttribute : Attribute
	{
	}
}
