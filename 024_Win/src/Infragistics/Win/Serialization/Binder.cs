using System;
using System.Reflection;

namespace Infragistics.Win.Serialization
{
    public class Binder : Infragistics.Shared.Serialization.Binder
    {
        /// <summary>
        /// Maps a stream of data to the instance of the object.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly to bind.</param>
        /// <param name="typeName">The name of the type to bind. </param>
        /// <returns>The unspecialized type. </returns>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Null or any name not starting with "Infragistics.Win" goes straight to the standard
            // lookup.
            if (assemblyName == null || !assemblyName.StartsWith("Infragistics.Win"))
                return base.BindToType(assemblyName, typeName);

            Type t = null;

            try
            {
                // Swaps the saved assembly name for the loaded library's full name, so data saved
                // under another version binds to the current one.
                assemblyName = typeof(Infragistics.Win.Appearance).Assembly.FullName;
            }
            catch
            {
                assemblyName = AssemblyRef.BinderAssemblyName;
            }
            // Type.GetType returns null instead of throwing when the type is missing, which the
            // check below relies on.
            t = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

            if (t == null)
                return base.BindToType(assemblyName, typeName);

            return t;
        }
    }


}
