/*
 * Gives the link and edit_icon bitmaps, each looked up by name on every get from the embedded
 * i_diary.Properties.Resources set through one shared ResourceManager.
 */
using System.Drawing;
using System.Resources;

namespace i_diary.Properties
{
	/// <summary>
	/// The images of Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceManager = new ResourceManager("i_diary.Properties.Resources", typeof(Resources).Assembly);

		internal static Bitmap link
		{
			get { return (Bitmap)resourceManager.GetObject("link"); }
		}

		internal static Bitmap edit_icon
		{
			get { return (Bitmap)resourceManager.GetObject("edit_icon"); }
		}
	}
}
