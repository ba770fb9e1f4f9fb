using System;
using System.Reflection;
using System.Security.Permissions;
using Infragistics.Win.UltraWinListView;

namespace Infragistics.Win.UltraWinListView.Serialization
{
    /// <summary>
    /// A formatter SerializationBinder derived class that will bind the Infragistics
    /// UltraWinListView assembly to the assembly that contains the UltraListView class which will be shipped with
    /// each product.
    /// </summary>
    /// <seealso cref="System.Runtime.Serialization.Formatters.Soap.SoapFormatter"/>
    /// <seealso cref="System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/>
    public class Binder : Infragistics.Win.Serialization.Binder
    {
        /// <summary>
        /// Overridden. Returns the type of object that will be deserialized.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly this type was serialized from</param>
        /// <param name="typeName">The name of the type to be deserialized.</param>
        /// <returns>Type to deserialize.</returns>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Only names starting with the old listview assembly name are redirected; all others
            // go straight to the base binder.
            if (assemblyName != null && assemblyName.StartsWith("Infragistics.Win.UltraWinListView"))
            {
                Type deserializedType = null;

                try
                {
                    // The type is rebound to the assembly that is loaded now, so data saved under
                    // an older version or name still loads.
                    assemblyName = typeof(UltraListView).Assembly.FullName;
                }
                catch
                {
                    // If the loaded assembly's name cannot be read, the fixed current name is used
                    // in its place.
                    assemblyName = AssemblyRef.BinderAssemblyName;
                }

                // Builds an assembly-qualified name, "TypeName, AssemblyName"; Type.GetType
                // returns null, not an exception, when nothing matches.
                deserializedType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

                // On failure the base binder gets the replaced assembly name, not the one that
                // came with the stream.
                if (deserializedType == null)
                    return base.BindToType(assemblyName, typeName);
                return deserializedType;
            }
            else
                return base.BindToType(assemblyName, typeName);

        }
    }
}
