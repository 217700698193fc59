using System.Windows.Controls;

namespace CAMV2.NewWrapPanel
{
    /// <summary>A wrap panel whose items fill the width of each row.</summary>
    public class WrapPanelFill : Panel
    {
    }
}
