namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>
    /// Provides a public interface to the resource customizer for the Brarezo.Win.UltraWinGrid.ExcelExport.v11.1 assembly.
    /// </summary>    
    public class Resources
    {
        /// <summary>
        /// Returns the singleton instance of the ResourceCustomizer used to
        /// supply customized resource strings as a function of culture.
        /// </summary>
        public static Infragistics.Shared.ResourceCustomizer Customizer
        {
            get
            {
                return ResourceCustomizerLocator.Customizer;
            }
        }

        /// <summary>
        /// Retrieves a localized string.
        /// </summary>
        /// <param name="name">Resource string identifier.</param>
        /// <param name="args">Substitution parameters.</param>
        /// <returns>A localized resource string.</returns>
        public static string GetString(string name, params object[] args)
        {
            // args are substituted into the resource text when it is formatted.
            return Infragistics.Shared.SR.GetString(name, args);
        }

        /// <summary>
        /// Retrieves an unlocalized string.
        /// </summary>
        /// <param name="name">Resource string identifier.</param>
        /// <returns>A string from the resource assembly.</returns>
		public static string GetString(string name)
        {
            return Infragistics.Shared.SR.GetString(name);
        }

		/// <summary>
		/// Retrieves an unlocalized object.
		/// </summary>
		/// <param name="name">Object identifier.</param>
		/// <returns>An object from the resource assembly.</returns>
		public static object GetObject(string name)
		{
			return Infragistics.Shared.SR.GetObject(name);
		}

	}
}
