using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using YGlobalDefinitions;
using YSurgery;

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
	// Binds each type by its name in the assembly given by its short name (any version), and
	// only the types a tutorial holds: any other type in the file ends the load
	public class AssemblyTypeBinder : SerializationBinder
	{
		// the framework types that a tutorial's items, operations and arguments hold
		private static readonly Type[] FrameworkTypes = { typeof(Version), typeof(ArrayList), typeof(Stack), typeof(SortedList),
			typeof(Comparer), typeof(CompareInfo), typeof(SortVersion), typeof(Bitmap), typeof(Point), typeof(Size) };

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = null;
			try
			{
				string shortName = assemblyName.Substring(0, assemblyName.IndexOf(","));
				type = Type.GetType(String.Format("{0}, {1}", typeName , shortName ));
			}
			catch( Exception )
			{
			}

			if (type == null || !IsTutorialType(type))
				throw new SerializationException(String.Format("{0} is not a type of a tutorial file", typeName));
			return type;
		}

		private static bool IsTutorialType(Type type)
		{
			while (type.IsArray)
				type = type.GetElementType();
			Assembly asm = type.Assembly;
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || Array.IndexOf(FrameworkTypes, type) >= 0
				|| asm == typeof(DataBox).Assembly || asm == typeof(StringData).Assembly || asm == typeof(YOperation).Assembly;
		}
	}
}
