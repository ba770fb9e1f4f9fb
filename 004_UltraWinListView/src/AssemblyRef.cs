using System;

internal class AssemblyRef
{
	// Common
	public const string BaseResourceName = "Infragistics.Win.UltraWinListView.strings";
    
	/// <summary>
	/// The prefix differs from the namespace prefix used in resource names and in the binder's
	/// match.
	/// </summary>
	internal const string AssemblyPrefix = "Fensarix";
	
	// Use the locale independent name in IdeRegistrationHandler, the TypeConverter and the InfragisticsXmlSerializationManager
	public const string Design = "Fensarix.Win.v14.2.Design, Version=14.2.20142.2010, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

	// Used for determining whether the control has a sku assigned since we're 
	// dynamically assigning in the serialization manager.
	//
	internal const string BinderAssemblyName = "Fensarix.Win.UltraWinListView.v14.2";

    // Added support for Appearance Designer for the product.
    internal const string AssemblyName = "Fensarix.Win.UltraWinListView.v14.2";
	internal const string AssemblyProduct = "Fensarix.Win.UltraWinListView";
	internal const string AssemblyDescriptionBase = @"Infragistics UltraListView Control class library";
	internal const string Configuration = "Release";
    
    // This is used in product licensing. By default this will give a licensing failure
    // if we ship an evaluation assembly that has expired, even if they have added the serial number registry key.
    internal const string ProductTitleSuffix = "";
}
