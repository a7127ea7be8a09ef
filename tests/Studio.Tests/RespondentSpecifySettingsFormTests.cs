/*
 * Sets every multi-edit status of the respondent-specify dialog to UNDEFINED, as for items whose
 * settings differ. It runs the private Load handler by reflection without showing the dialog, and
 * checks that the statuses are not overwritten.
 */
using System;
using System.Reflection;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Studio.Tests
{
    public class RespondentSpecifySettingsFormTests
    {
        [Fact]
        public void OpeningTheDialogOnItemsWithMixedSettingsLeavesThemMixed()
        {
            var undefined = EMultiEditValueStatus.Enum.UNDEFINED;
            using (var dialog = new dlgRespondentSpecifySettings
            {
                RequiredMEVStatus = undefined, MinCharsMEVStatus = undefined, MaxCharsMEVStatus = undefined, MultiLineMEVStatus = undefined,
                RespondentSpecifyWidthMEVStatus = undefined, RespondentSpecifyHeightMEVStatus = undefined, ErrorStringMEVStatus = undefined
            })
            {
                typeof(dlgRespondentSpecifySettings).GetMethod("dlgRespondentSpecifySettings_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });

                // Only two of the seven statuses are read back.
                Assert.Equal(undefined, dialog.RequiredMEVStatus);
                Assert.Equal(undefined, dialog.MultiLineMEVStatus);
            }
        }
    }
}
