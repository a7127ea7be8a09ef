using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Runtime.Serialization;

namespace LighthouseStudio.Core.SerializationHelpers
{
	/// <summary>
	/// Used for de-serializing data saved by older versions. 
	/// Allows you to bypass the InvalidCastException thrown by renaming Namespaces, Classes, and Tables
	/// Refuses every type the stored settings do not hold, so a database from elsewhere cannot make other objects.
	/// </summary>
	public class LighthouseToCoreBinder : SerializationBinder
	{
		private readonly string _executingAssemblyName;
		private static readonly Regex RegexLighthouseToCore = new Regex(@" (LighthouseStudio|ZaldeVia), Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null", RegexOptions.Compiled);
		private static readonly Regex RegexStripStrongNaming = new Regex(@"(.*) (BRASATECSim|CBCAnalysis)(, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=[a-z0-9]*)(]*.*)", RegexOptions.Compiled);
		private static readonly string OwnAssemblyName = typeof(LighthouseToCoreBinder).Assembly.GetName().Name;
		private static readonly HashSet<Type> StoredFrameworkTypes = new HashSet<Type>
		{
			typeof(string), typeof(decimal), typeof(DateTime),
			typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), typeof(ObservableCollection<>),
			typeof(ObservableCollection<>).GetNestedType("SimpleMonitor", BindingFlags.NonPublic),
			typeof(object).Assembly.GetType("System.Collections.Generic.GenericEqualityComparer`1"),
			typeof(object).Assembly.GetType("System.Collections.Generic.ObjectEqualityComparer`1")
		};

		public LighthouseToCoreBinder()
		{
			_executingAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;		
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// workaround for the fact that the typeName & assemblyName are full qualified names else type lookup will fail
			var lookupKey = typeName + ", " + assemblyName;

			// rename things as necessary
			lookupKey = RegexLighthouseToCore.Replace(lookupKey, $" {_executingAssemblyName}");
			lookupKey = RegexStripStrongNaming.Replace(lookupKey, "$1 $2$4");
			lookupKey = lookupKey.Replace("ProhibitionsManager", "ProhibitedCombinationInfo"); 
			lookupKey = lookupKey.Replace("BRASATECSim", "Simulation.Conjoint");

			var type = Type.GetType(lookupKey);
			if (type == null || !IsStoredSettingsType(type))
				throw new SerializationException($"Stored settings do not hold the type {typeName}, {assemblyName}.");
			return type;
		}

		// This application's own types, primitives, strings and the generic collections holding them.
		private static bool IsStoredSettingsType(Type type)
		{
			if (type.HasElementType)
				return IsStoredSettingsType(type.GetElementType());
			if (type.IsGenericType && !type.IsGenericTypeDefinition)
				return IsStoredSettingsType(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsStoredSettingsType);
			var assemblyName = type.Assembly.GetName().Name;
			return assemblyName == OwnAssemblyName || assemblyName.StartsWith(OwnAssemblyName + ".") || type.IsPrimitive || StoredFrameworkTypes.Contains(type);
		}
	}
}
