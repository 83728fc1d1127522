using System.Drawing;
using System.Windows.Forms;
using DropDownControls;

namespace i_diary.CheckTheValidationOfTheInputFields
{
	/// <summary>
	/// Marks an input field LightCoral when it is not valid and gives it its normal colour back
	/// when it is. Each check returns the state it was given.
	/// </summary>
	public class Validation
	{
		public bool checkRichTextBox(bool valid, RichTextBox richTextBox)
		{
			return mark(valid, richTextBox);
		}

		public bool checkComboBox(bool valid, GroupedComboBox comboBox)
		{
			return mark(valid, comboBox);
		}

		private bool mark(bool valid, Control control)
		{
			control.BackColor = valid ? SystemColors.Window : Color.LightCoral;
			return valid;
		}
	}
}
