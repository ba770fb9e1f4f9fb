/// <summary>
/// Holds the single shared ResourceCustomizer instance that Resources.Customizer returns.
/// </summary>
class ResourceCustomizerLocator
{
    internal static readonly Infragistics.Shared.ResourceCustomizer Customizer = new Infragistics.Shared.ResourceCustomizer();

}
