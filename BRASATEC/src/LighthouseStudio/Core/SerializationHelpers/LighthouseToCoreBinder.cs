using System;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Runtime.Serialization;

namespace LighthouseStudio.Core.SerializationHelpers
{
	/// <summary>
	/// Used for de-serializing data saved by older versions. 
	/// Allows you to bypass the InvalidCastException thrown by renaming Namespaces, Classes, and Tables
	/// </summary>
	public class LighthouseToCoreBinder : SerializationBinder
	{
		private readonly string _executingAssemblyName;
		private static readonly Regex RegexLighthouseToCore = new Regex(@" (LighthouseStudio|ZaldeVia), Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null", RegexOptions.Compiled);
		private static readonly Regex RegexStripStrongNaming = new Regex(@"(.*) (BRASATECSim|CBCAnalysis)(, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=[a-z0-9]*)(]*.*)", RegexOptions.Compiled);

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

			return Type.GetType(lookupKey);
		}
	}
}
