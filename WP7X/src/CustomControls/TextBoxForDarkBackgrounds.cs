/*
 * A TextBox subclass whose constructor sets DefaultStyleKey to its own type, so its default style
 * is looked up under this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WP7X.CustomControls
{
    public class TextBoxForDarkBackgrounds : TextBox
    {
        public TextBoxForDarkBackgrounds()
            : base()
        {
            this.DefaultStyleKey = typeof(TextBoxForDarkBackgrounds);
        }
    }
}
