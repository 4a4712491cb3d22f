/*
 * Opens the About form, checks that it shows a single GroupBox titled About holding a label with
 * the version text and that it has an icon, then closes and disposes it.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class AboutTests
{
    [Fact]
    public void AboutDialogShowsItsGroupAndDisposes()
    {
        using (var about = new DORNEMEX.About())
        {
            about.Show();
            var group = about.Controls.OfType<GroupBox>().Single();
            Assert.Equal("About", group.Text);
            Assert.Contains(group.Controls.OfType<Label>(), l => l.Text.Contains("Alpha 0.1"));
            Assert.NotNull(about.Icon);
            about.Close();
        }
    }
}
