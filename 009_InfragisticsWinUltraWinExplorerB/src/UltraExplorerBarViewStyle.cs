namespace Infragistics.Win.UltraWinExplorerBar
{
	/// <summary>
	/// Represents the visual style of the control.
	/// </summary>
	/// <seealso cref="Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar.ViewStyle"></seealso>
	public enum UltraExplorerBarViewStyle
	{
		/// <summary>
		/// Default view style.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Control has an appearance similar to Microsoft Windows XP.
		/// </summary>
		XP = 1,
		/// <summary>
		/// Control has an appearance similar to the Microsoft Windows XP explorer bar.
		/// </summary>
		XPExplorerBar = 2,
		/// <summary>
		/// Control has an appearance similar to Microsoft Office 2000.
		/// </summary>
		Office2000 = 3,
		/// <summary>
		/// Control has an appearance similar to Microsoft Office 2003.
		/// </summary>
		Office2003 = 4,
		/// <summary>
		/// Control has an appearance similar to Microsoft Visual Studio 2005.
		/// </summary>
		VisualStudio2005 = 5,
		/// <summary>
		/// Control has an appearance similar to Microsoft Office 2007.
		/// </summary>
		Office2007 = 6
	}
}
