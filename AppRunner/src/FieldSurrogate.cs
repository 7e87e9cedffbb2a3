using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Collections;
using YGlobalDefinitions;

// for serialization with no [Serializable] attribute we extend the IsurrogatesSelctor
//to save - only the attributes
namespace AppRunner
{
	// This selector selects those assemblies with YSerializable attribute
	//so they can serialized without [Serializable] attribute
	internal class AttributeSurrogateSelector : SurrogateSelector 
	{
		//----- To be set
		private FieldSurrogate m_surrogate = new FieldSurrogate(); //our surgaget
		
		public override ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
		{
			ISerializationSurrogate s = base.GetSurrogate (type, context, out selector);
			if(!type.IsArray && !type.IsEnum)
			{
				Assembly asm = Assembly.GetAssembly(type);
				object[] attributes = asm.GetCustomAttributes(typeof(YAssembySerializable), false);
				if(attributes != null && attributes.Length > 0)
					return m_surrogate;
			}

			return s;
		}
	}

	// Uisng surogate to serialize
	internal partial class FieldSurrogate : ISerializationSurrogate
	{
		//---------- To be saved
		private Hashtable m_TypesSerializeableMembers;

		//----- Helper functions
		internal FieldSurrogate()
		{
			// Construct a HashTable containing Type as key and 
			// and SerializableMembers MemberInfo's as value.
			
			m_TypesSerializeableMembers = new Hashtable();
		}

		//--- To save
		public void GetObjectData(Object obj, SerializationInfo info, StreamingContext context)
		{
			Hashtable harr = GetSerializableMembers(obj);
			
			// serialize only if NOT DNS (must check first)
			if(IsDontSerializeMeObject(obj))
				return;

			// adding each member
			foreach (DictionaryEntry de in harr) 
			{
				FieldInfo fi = (FieldInfo) harr[de.Key];
				object val = fi.GetValue(obj);
				if(!IsDontSerializeMeObject(val))
					info.AddValue((string)de.Key, val);

			}
		}
		
		//--- To read
		public object SetObjectData(Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			Hashtable harr = GetSerializableMembers(obj);
			try 
			{
				//--- Read everything spaces
				SerializationInfoEnumerator sie=info.GetEnumerator();
				while (sie.MoveNext()) 
				{
					SerializationEntry ent=sie.Current;
					try 
					{
						if(harr.Contains(ent.Name)) 
						{
							FieldInfo fi= (FieldInfo)harr[ent.Name];
							fi.SetValue(obj,ent.Value);
						}
					}
					catch(Exception) {}
				}
			}
			catch(Exception) {}

			return obj;
		}
		
		// -------------------------- Getting the serializeable !
		private Hashtable GetSerializableMembers(object o)
		{
			Hashtable harr;
			Type t = o.GetType();
			if( !m_TypesSerializeableMembers.Contains(t) ) 
			{
				MemberInfo[] mb;
				try
				{
					mb =FormatterServices.GetSerializableMembers(t);
				}
				catch(Exception e)
				{
					Utilities.AssertCondition(false, "error retrieving type members, probably no <Serializable> attribute !" +System.Environment.NewLine + e.ToString());
					return new Hashtable();
				}
				// Adding info to the Hashtable
				harr = ConvertToHashtable(mb);
				
				// Always add type and corresponding member info in HashTable
				m_TypesSerializeableMembers.Add(t, harr);
			}
			else 
			{
				harr=(Hashtable)m_TypesSerializeableMembers[t];
			}
			return harr;
		}

		// this function adds SerializeableMembers MemberInfo's to 
		// the Hashtable.
		private Hashtable ConvertToHashtable(MemberInfo [] mb)
		{
			Hashtable harr = new Hashtable();
			foreach (MemberInfo mi in mb) 
			{
				harr.Add(mi.Name, mi);
			}
			return harr;
		}
	}

}
