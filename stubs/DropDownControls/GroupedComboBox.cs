// Stand-in for the DropDownControls library, which no package registry serves: a ComboBox whose
// list shows the items of each group together under a caption holding the group's value.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DropDownControls
{
	public class GroupedComboBox : ComboBox
	{
		// name of the item property that holds the group
		public string GroupMember { get; set; } = "";

		public GroupedComboBox()
		{
			DrawMode = DrawMode.OwnerDrawVariable;
		}

		/// <summary>
		/// Binds a copy of the list in which the items of each group follow each other, groups in
		/// the order of their first item.
		/// </summary>
		public new object DataSource
		{
			get { return base.DataSource; }
			set
			{
				IList list = value as IList;
				if (list == null || GroupMember == "")
				{
					base.DataSource = value;
					return;
				}
				ArrayList groups = new ArrayList();
				foreach (object item in list)
				{
					if (!groups.Contains(groupOf(item)))
					{
						groups.Add(groupOf(item));
					}
				}
				ArrayList grouped = new ArrayList();
				foreach (object group in groups)
				{
					foreach (object item in list)
					{
						if (Equals(groupOf(item), group))
						{
							grouped.Add(item);
						}
					}
				}
				base.DataSource = grouped;
				// Mono opens a list without a scroll bar ItemHeight × item count high, whatever the
				// items measure: share the captions' height out among the items so that all rows show
				if (grouped.Count > 0)
				{
					ItemHeight = ((grouped.Count + groups.Count) * Font.Height + grouped.Count - 1) / grouped.Count;
				}
			}
		}

		private object groupOf(object item)
		{
			return FilterItemOnProperty(item, GroupMember);
		}

		// the first item of a group in the list carries the caption above it
		private bool startsGroup(int index)
		{
			return GroupMember != "" && index >= 0 && index < Items.Count && (index == 0 || !Equals(groupOf(Items[index]), groupOf(Items[index - 1])));
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = startsGroup(e.Index) ? 2 * Font.Height : Font.Height;
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				Rectangle bounds = e.Bounds;
				if (startsGroup(e.Index) && (e.State & DrawItemState.ComboBoxEdit) == 0)
				{
					using (Font bold = new Font(Font, FontStyle.Bold))
					{
						e.Graphics.FillRectangle(SystemBrushes.Window, bounds.X, bounds.Y, bounds.Width, Font.Height);
						TextRenderer.DrawText(e.Graphics, groupOf(Items[e.Index]).ToString(), bold, new Point(bounds.X, bounds.Y), SystemColors.GrayText);
					}
					bounds = new Rectangle(bounds.X, bounds.Y + Font.Height, bounds.Width, bounds.Height - Font.Height);
				}
				TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, new Point(bounds.X + 8, bounds.Y), (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor);
			}
			base.OnDrawItem(e);
		}
	}
}
