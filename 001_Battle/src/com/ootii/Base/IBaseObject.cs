namespace com.ootii.Base
{
	/// <summary>
	/// Gets the old and then the new GUID.
	/// </summary>
	public delegate void GUIDChangedDelegate(string rOldGUID, string rNewGUID);
	/// <summary>
	/// Defines the basis members and methods of for a base object.
	/// </summary>
	public interface IBaseObject
	{
		/// <summary>
		/// Gets/Sets the unique identifier for the instance object
		/// </summary>
		string GUID { get; set; }

		/// <summary>
		/// Arbitrary name for the object.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// method to generate a unique id. This id should be consistent
		/// across clients. 
		/// </summary>
		/// <returns></returns>
		string GenerateGUID();
	}
}
