/*
 * Builds three WinForms forms without showing them and, through their private fields, checks that
 * the images loaded from embedded resources are present. It then reads one bitmap straight from
 * the studio assembly's resource class. Field finds a private instance field by name, so renaming
 * a designer field breaks these tests.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Forms;
using Xunit;

namespace Studio.Tests
{
    // The forms read their images and texts from the resources embedded under their full names
    // (the images are blank placeholders).
    public class FormResourcesTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        [Fact]
        public void TheQuestionnaireWriterListManagerAndCrashReportFormsFindTheirImages()
        {
            using (var writer = new WriteQuestionnaireForm())
            {
                Assert.NotNull(writer.Icon);
                Assert.NotNull(Field<Button>(writer, "_listsButton").Image);
            }

            using (var lists = new ListManagerForm())
            {
                Assert.NotNull(Field<Button>(lists, "_pasteListButton").Image);
                var icons = Field<ImageList>(lists, "_iconsImageList");
                // The image list must hold exactly two images, and one of them is keyed
                // "constructed".
                Assert.Equal(2, icons.Images.Count);
                Assert.NotNull(icons.Images["constructed"]);
            }

            using (var crash = new CrashReportForm())
            {
                Assert.NotNull(Field<PictureBox>(crash, "pictureBox1").Image);
            }

            // The resource class is found by its full name, and its non-public static property is
            // read to show that the bitmap loads.
            var studioResources = typeof(WriteQuestionnaireForm).Assembly.GetType("LighthouseStudio.Core.Properties.Resources");
            var book = studioResources.GetProperty("book_24", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.IsType<Bitmap>(book);
        }
    }
}
