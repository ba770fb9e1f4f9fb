/*
 * Holds compile-time constants that name this assembly, its string resources and its design-time
 * assembly, and exposes a single shared resource customizer; because the fields are const, their
 * values are copied into any code that reads them when that code compiles.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using System.Security;
using System.Resources;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win;
using System.Reflection;
using System.Runtime.Versioning;
namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	internal class AssemblyRef
	{
		/// <summary>
		/// Base name of the string resource set, given as namespace plus file name without culture
		/// or extension.
		/// </summary>
		public const string BaseResourceName = "Infragistics.Win.UltraWinGrid.ExcelExport.strings";

		public AssemblyRef()
		{}

		/// <summary>
		/// C# resolves const references regardless of declaration order, so reading the prefix
		/// declared below is valid.
		/// </summary>
		internal const string AssemblyPrefix = AssemblyRef.DesignAssemblyPrefix;
		internal const string DesignAssemblyPrefix = "Fensarix";

		public const string Design = "Fensarix.Win.v16.3.Design, Version=16.3.20162.2182, Culture=neutral";
		internal const string AssemblyName = "Fensarix.Win.UltraWinGrid.ExcelExport.v16.3";
		internal const string AssemblyProduct = "Fensarix.Win.UltraWinGrid.ExcelExport";
		internal const string AssemblyDescriptionBase = "Infragistics UltraWinGrid Excel Export class library";
		internal const string Configuration = "Release";
		internal const string ProductTitleSuffix = "";
	}

	///<remarks>
	///This class is the centralized location for acquiring the resource customizer instance for Fensarix.Win.UltraWinGrid.ExcelExport.v16.3
	///</remarks>
	internal class ResourceCustomizerLocator
	{
		public ResourceCustomizerLocator() { }
		
		/// <summary>
		/// Created once when the class is initialized and shared by every caller; readonly prevents
		/// replacing the instance, not changing it.
		/// </summary>
		internal static readonly ResourceCustomizer Customizer = new ResourceCustomizer();
	}
}
