// Stand-in for Telerik UI for WPF (commercial, not served): RadColorEditor and its event arguments, as the CAM UI
// names them. It holds the selected colour and raises the change events; it draws nothing.
using System;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.ColorEditor;

namespace Telerik.Windows.Controls
{
    public class RadColorEditor : Control
    {
        private Color _selectedColor;

        public event EventHandler<ColorChangeEventArgs> SelectedColorChanging;
        public event EventHandler<ColorChangeEventArgs> SelectedColorChanged;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                if (_selectedColor == value)
                    return;
                _selectedColor = value; // the CAM lighting pages read SelectedColor inside SelectedColorChanging
                SelectedColorChanging?.Invoke(this, new ColorChangeEventArgs(value));
                _selectedColor = value;
                SelectedColorChanged?.Invoke(this, new ColorChangeEventArgs(value));
            }
        }
    }
}

namespace Telerik.Windows.Controls.ColorEditor
{
    public class ColorChangeEventArgs : EventArgs
    {
        public ColorChangeEventArgs(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
