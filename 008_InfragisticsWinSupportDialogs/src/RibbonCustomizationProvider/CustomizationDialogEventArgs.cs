using System;

namespace Infragistics.Win.SupportDialogs.RibbonCustomizationProvider
{
	/// <summary>
	/// Event data of the event that occurs before the customization dialog is displayed.
	/// </summary>
	public class BeforeCustomizationDialogDisplayedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Event data of the event that occurs after the customization dialog is closed.
	/// </summary>
	public class AfterCustomizationDialogClosedEventArgs : EventArgs
	{
	}
}
