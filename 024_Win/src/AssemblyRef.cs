/*
 * Groups compile-time string constants naming this assembly, its product and description, its
 * resource bases and related design and dialog assemblies.
 */
using System;
using System.Reflection;

internal class AssemblyRef
{
	// Assembly Information
	internal const string AssemblyPrefix = "Fensarix";
	/// <summary>
	/// Constant concatenation is folded at compile time, so editing AssemblyPrefix changes this
	/// name.
	/// </summary>
	internal const string AssemblyName = AssemblyPrefix + ".Win.v16.3";
    internal const string BinderAssemblyName = "Infragistics2.Win.v16.3";
    internal const string AssemblyProduct = "Fensarix.Win";
	internal const string AssemblyDescriptionBase = "Infragistics Windows Forms class library";
	internal const string Configuration = "Release";
	internal const string ProductTitleSuffix = "";
	
	/// <summary>
	/// Two resource base names packed in one string, separated by a semicolon.
	/// </summary>
	public const string BaseResourceName = "Infragistics.Win.strings;Infragistics.Win.UltraWinForm.strings";    
	/// <summary>
	/// Assembly display name with version and culture but no public key token.
	/// </summary>
	public const string WinDesign		= "Fensarix.Win.v16.3.Design, Version="+"16.3.20162.2182"+", Culture=neutral";
	public const string SupportDialogs	= "Fensarix.Win.SupportDialogs.v16.3, Version="+"16.3.20162.2182"+", Culture=neutral";
	public const string Design			= "Fensarix.Win.v16.3.Design, Version="+"16.3.20162.2182"+", Culture=neutral";
}
