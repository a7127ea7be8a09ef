using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace BRASATEC.Extensions.Core
{
    public class ImplementationFactory<T> where T : class
    {

        public ImplementationFactory()
        {
            if (!typeof(T).IsInterface) throw new ArgumentException("The generic type must be an interface.");
        }

        public static ImplementationFactory<T> That { get { return new ImplementationFactory<T>(); } }

        /// <summary>
        /// Defaults to this assembly's folder and creates one instance of every implementing type
        /// in every dll found. A dll that can't be loaded or whose types can't be read is skipped
        /// silently, and the search goes on with the remaining dlls.
        /// </summary>
        public IEnumerable<T> Get(string path = null, object[] parameters = null)
        {
            var lst = new List<T>();

            try
            {
                // create instances of all the types implementing the requested interface
                if (path == null) path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var files = Directory.GetFiles(path, "*.dll");
                foreach (var file in files)
                {
                    Type[] types;
                    try { types = Assembly.LoadFrom(file).GetTypes(); }
                    catch { continue; } // dlls that can't be loaded or read are skipped
                    foreach (var type in types)
                    {
                        if (type != typeof(T) && typeof(T).IsAssignableFrom(type))
                        {
                            // Abstract types and types without a constructor matching parameters
                            // are skipped.
                            try { lst.Add((T)Activator.CreateInstance(type, parameters)); }
                            catch { } // some types can't be created with the given parameters; those are simply skipped here.
                        }
                    }
                }
            }
            catch { }

            return lst;
        }
    }
}
