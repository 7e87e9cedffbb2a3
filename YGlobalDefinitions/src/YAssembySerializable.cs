using System;

namespace YGlobalDefinitions
{
	#region "attributes"
	/// <summary>
	/// a specialized attribute class that can be attached to
	/// assemblies which have a special marshalling issue
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	[Serializable]
	public class YAssembySerializable : Attribute
	{
	}
	#endregion // attributes
} // YGlobalDefinitions
