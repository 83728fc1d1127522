using System;
using System.Windows.Forms;
using DropDownControls;
using Xunit;
using static i_diary.Tests.Harness;

namespace i_diary.Tests
{
	/// <summary>
	/// One test for each job of the program, through its forms as a user drives them.
	/// </summary>
	public class JobTests : IDisposable
	{
		private Harness harness = new Harness();

		public void Dispose()
		{
			harness.Dispose();
		}

		// J3
		[Fact]
		public void LoadWithSavedSettingsFillsObjectsAuthorsAndEntries()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();

			GroupedComboBox objects = Control<GroupedComboBox>(form, "gcmbObjectTypes");
			GroupedComboBox authors = Control<GroupedComboBox>(form, "gcmbAuthor");
			Assert.Equal(new[] { "srv-db01", "srv-web01", "vm-app01" }, Items(objects));
			Assert.Equal("srv-web01", objects.Text);
			Assert.Equal(new[] { "Anna Berger", "Tom Weber", "Tom Weber", "Ops Team" }, Items(authors));
			Assert.Equal("Tom Weber", authors.Text);
			Assert.Equal(new[] { "2026-09-18|Tom Weber|Kernel <6.1> installed", "2026-03-04|Anna Berger|Replaced disk 2 & rebuilt the RAID" }, Rows(Control<DataGridView>(form, "dgvDiary")));
			Assert.Empty(harness.Messages);
		}
	}
}
