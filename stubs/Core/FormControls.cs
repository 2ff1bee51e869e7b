/*
 * Stand-in for the media-center host's configuration controls
 * (MediaPortal.UserInterface.Controls): thin subclasses of their Windows Forms counterparts.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MediaPortal.UserInterface.Controls
{
  public class MPButton : Button { }
  public class MPCheckBox : CheckBox { }
  public class MPRadioButton : RadioButton { }
  public class MPLabel : Label { }
  public class MPGroupBox : GroupBox { }
  public class MPTabControl : TabControl { }
  public class MPToolTip : ToolTip { }

  public class MPTextBox : TextBox
  {
    public Color BorderColor { get; set; }
  }

  public class MPComboBox : ComboBox
  {
    public Color BorderColor { get; set; }
  }
}
