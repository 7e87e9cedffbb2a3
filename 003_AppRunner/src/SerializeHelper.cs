using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AppRunner
{
	public class DataBoxSerializer
	{
		//===== Helper methods
		public void Save(DataBox obj, string FilePath)
		{	
			using(FileStream fs = new FileStream(FilePath, FileMode.Create))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.SurrogateSelector = new AttributeSurrogateSelector();
				formatter.Serialize(fs, obj);
			}
		}

		public DataBox Load(string FilePath)
		{
			DataBox data = null;

			try
			{
				using(FileStream fs = new FileStream(FilePath, FileMode.Open))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.SurrogateSelector = new AttributeSurrogateSelector();
					formatter.Binder			= new AssemblyTypeBinder();
					data						= (DataBox) formatter.UnsafeDeserialize(fs,null);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		
			return data;
		}
	}

	//=================================================
	//			Helper class for serialization
	//
	// Binds each type by its name in the assembly given by its short name (any version)
	public class AssemblyTypeBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			try
			{
				string shortName = assemblyName.Substring(0, assemblyName.IndexOf(","));
				return Type.GetType(String.Format("{0}, {1}", typeName , shortName ));
			}
			catch( Exception )
			{
			}

			return null;
		}
	}
}
