/*
 * Drives WinForms controls of the studio core the way a user's input would, through their private
 * fields and protected handlers. It then checks the state each control is left in. Field reads a
 * non-public instance field by name, and Raise calls a non-public Control method, such as
 * OnKeyDown, with one argument. Several domain objects are made with
 * FormatterServices.GetUninitializedObject, which skips the constructor, so only the members set
 * here hold values. Grid tests place the grid on a shown Form before sending it keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using FarPoint.Win.Spread.CellType;
using Xunit;

namespace Studio.Tests
{
    // The WinForms controls of the studio's core, driven as a user drives them.
    public class CoreControlsTests
    {
        /// <summary>
        /// GetField with these flags finds only fields declared on the runtime type itself, not
        /// private fields of its base classes. A wrong name gives null and then a
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        /// <summary>
        /// The method is looked up on Control. Invoke still dispatches a virtual method to the
        /// control's override.
        /// </summary>
        private static void Raise(Control control, string handler, object args) =>
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new[] { args });

        [Fact]
        public void ClickingAnItemOfAListCheckedByNameTogglesItsIndex()
        {
            // "a" is checked by name, so index 0 starts checked. Selecting index 1 in the inner
            // list toggles "b", which gives indexes 0 and 1.
            using (var control = new CheckListBoxCtrl { Items = new List<string> { "a", "b" }, CheckedItems = new List<string> { "a" } })
            {
                control.Initialize();
                Field<CheckedListBox>(control, "lstItems").SelectedIndex = 1;
                Assert.Equal(new[] { 0, 1 }, control.CheckedItemIdxs);
            }
        }

        [Fact]
        public void AFreshPrefixTextBoxHasAnEmptyText()
        {
            using (var box = new FixedPrefixTextBox())
            {
                Assert.Equal("", box.Text);
            }
        }

        [Fact]
        public void APrefixTextBoxKeepsItsTextWhenThePrefixChanges()
        {
            using (var box = new FixedPrefixTextBox())
            {
                box.Text = "abc";
                box.Prefix = "Q_";
                Assert.Equal("abc", box.Text);
            }
        }

        [Fact]
        public void ShiftInsertOfANameWithALeadingDigitIsRefused()
        {
            using (var edit = new NameMaskEdit())
            {
                Clipboard.SetText("1ab");
                var keys = new KeyEventArgs(Keys.Shift | Keys.Insert);
                // The key goes to the inner text box, where the control handles Shift+Insert as a
                // paste.
                Raise(Field<TextBox>(edit, "txtText"), "OnKeyDown", keys);
                // Handled, so the text box's own paste does not follow.
                Assert.True(keys.Handled);
                Assert.Equal("", edit.Text);
            }
        }

        [Fact]
        public void ASubsetRangeWithTheFirstAttributeBeforeTheLastPassesTheCheck()
        {
            using (var control = new CvaAttributeRandomizationControl())
            {
                // The range runs from attribute 1 to attribute 3.
                control.Initialize(RandomizationType.Range, 1, 3);
                Assert.True(control.Verify(5));
            }
        }

        [Fact]
        public void AWholeNumberTypedWithATrailingDotIsCheckedAgainstItsLimit()
        {
            // "12." must be read as 12, which is within the limit of 20.
            Assert.True(new NumericValidator { Text = "12." }.VerifyLessThanOrEqual(20));
        }

        [Fact]
        public void SpaceOnACellWithNoCheckStateLeavesItAsItIs()
        {
            using (var form = new Form())
            {
                var grid = new ImageCheckgrid();
                form.Controls.Add(grid);
                form.Show();
                // A one-row, one-column header gives the single cell [0, 0], whose Tag starts
                // null.
                grid.InitializeHeader<DataGridViewImageColumn>(new[] { "Row" }, new[] { "Column" });
                grid.CurrentCell = grid[0, 0];
                grid[0, 0].Selected = true;
                Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Space));
                // A null Tag after Space shows that the key did not give the cell a check state.
                Assert.Null(grid[0, 0].Tag);
            }
        }

        [Fact]
        public void TheSequentialRespondentNumberAmongTheUploadSymbolsIsListedOnce()
        {
            var column = new DataColumn("sys_SequentialRespNum", typeof(int));
            // The upload symbol has the same name as the data column. The list must show that name
            // once, not once for each source.
            using (var control = new ExportFieldsControl
            {
                DataFields = new List<DataColumn> { column },
                UploadSymbols = new List<UploadSymbol> { new UploadSymbol { Name = column.ColumnName } },
                DataInfo = new Dictionary<string, DataInfo> { [column.ColumnName] = new DataInfo { Name = column.ColumnName, DBInfo = column } },
                Categories = new TreeNode(),
                ExportFields = new List<DataColumn>(),
            })
            {
                control.LoadControl();
                Assert.Equal(1, Field<ListView>(control, "lvFieldsQuestionnaire").Items.Count);
            }
        }

        [Fact]
        public void ALetterTypedIntoAVariableNameCellIsEntered()
        {
            using (var form = new Form())
            {
                var grid = new DataGridView();
                grid.Columns.Add(new DataGridViewVariableNameTextBoxColumn());
                grid.Rows.Add();
                form.Controls.Add(grid);
                form.Show();
                grid.CurrentCell = grid[0, 0];
                var press = new KeyPressEventArgs('a');
                // The editing control is attached to the grid. An unhandled KeyPress means the
                // letter is accepted.
                Raise(new DataGridViewVariableNameTextBoxEditingControl { EditingControlDataGridView = grid }, "OnKeyPress", press);
                Assert.False(press.Handled);
            }
        }

        [Fact]
        public void CvaConstraintsSavedAsCustomOpenWithTheCustomOption()
        {
            using (var control = new CvaConstraintsUserControl())
            {
                control.Initialize(new AttributeManager(), true, false, new IntegerTupleList());
                Assert.False(control.UseRankOrdersAsConstraints);
            }
        }

        [Fact]
        public void AnAcbcAttributeListStartingWithAPlaceholderPassesTheModelCheck()
        {
            // The attribute list starts with a placeholder before the real attribute. The ACBC
            // attributes below mirror it: a placeholder list attribute, then one whose levels are
            // the two brands.
            var attributes = new PredefinedList("Attributes");
            attributes.Add(new ListItem { DisplayText = "Placeholder" });
            attributes.Add(new ListItem { DisplayText = "Brand" });
            var brands = new PredefinedList("Brands");
            brands.Add(new ListItem { DisplayText = "A" });
            brands.Add(new ListItem { DisplayText = "B" });
            var study = new Study { ListManager = new ListManager { attributes, brands } };
            // Made without its constructor, whose question settings hold a WPF colour that Mono cannot load.
            var exercise = (AcbcExercise)FormatterServices.GetUninitializedObject(typeof(AcbcExercise));
            exercise.AttributeListManager = new AcbcAttributeListManager(null, study) { AttributeListName = "Attributes" };
            exercise.AttributeListManager.Attributes.Add(new AcbcListAttribute { AttributeType = AcbcAttributeType.Placeholder });
            exercise.AttributeListManager.Attributes.Add(new AcbcAttribute { LevelListName = "Brands" });
            using (var view = new AcbcAttributeModelView())
            {
                view.Initialize(exercise, new AcbcExerciseAnalysisModel(study), new Dictionary<string, DataInfo>(), study);
                Assert.True(view.Verify());
            }
        }

        [Fact]
        public void AListSwitchThatAListenerCancelsLeavesTheShownListChosen()
        {
            var study = new Study { ListManager = new ListManager { new PredefinedList("Brands"), new PredefinedList("Colours") } };
            using (var control = new QuestionListUserControl())
            {
                control.Initialize(study, "Brands", "Q1");
                // Every list switch is cancelled by this listener, so choosing index 1 (Colours)
                // must not take effect.
                control.QueryListChange += (sender, e) => e.Cancel = true;
                Field<ComboBox>(control, "_listNameImageComboBox").SelectedIndex = 1;
                control.Save();
                Assert.Equal("Brands", control.ListLabel);
            }
        }

        // The dark pixels inside a cell of the script cell type painted with the value.
        private static int DarkPixelsOfASyntaxCell(Rectangle cell, object value)
        {
            // The true argument lets Activator call the type's non-public constructor.
            var cellType = (BaseCellType)Activator.CreateInstance(typeof(AttributeManager).Assembly.GetType("BRASATEC.ZaldeVia.Classes.SyntaxCellType"), true);
            // The bitmap spans from the origin to the cell's far corner, so every pixel of the
            // cell lies inside it.
            using (var bitmap = new Bitmap(cell.Right, cell.Bottom))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    cellType.PaintCell(g, cell, new FarPoint.Win.Spread.Appearance(), value, false, false, 1f);
                }
                int dark = 0;
                for (int x = cell.Left; x < cell.Right; x++)
                {
                    for (int y = cell.Top; y < cell.Bottom; y++)
                    {
                        var pixel = bitmap.GetPixel(x, y);
                        // A new bitmap is fully transparent, so only pixels the cell painted have
                        // alpha above 0. Of those, brightness below 0.5 counts as dark.
                        dark += pixel.A > 0 && pixel.GetBrightness() < 0.5f ? 1 : 0;
                    }
                }
                return dark;
            }
        }

        [Fact]
        public void AScriptCellShowsItsOwnValue()
        {
            // Any dark pixel in the 100 by 20 cell shows that the text "WWWW" was drawn.
            Assert.NotEqual(0, DarkPixelsOfASyntaxCell(new Rectangle(0, 0, 100, 20), "WWWW"));
        }

        private static List<DataColumn> AColumnOfATwoRowGrid(out Dictionary<string, DataInfo> info)
        {
            // Made without its constructor, whose label texts hold a WPF colour that Mono cannot load.
            var grid = (GridQuestion)FormatterServices.GetUninitializedObject(typeof(GridQuestion));
            grid.Name = "Q1";
            // Variables run along rows, and the question gets two numeric variables. The single
            // column, Q1_r2_c1, belongs to the second of them.
            grid.VariableDir = GridQuestionVariableDirection.Rows;
            typeof(GridQuestion).GetProperty("Variables").SetValue(grid, new GridVariableList { new GridVariableNumeric(), new GridVariableNumeric() });
            // One column only: ordering several calls a Windows string compare that Mono lacks.
            var columns = new List<DataColumn> { new DataColumn("Q1_r2_c1", typeof(int)) };
            // Each column's DataInfo points its Owner at the grid question.
            info = columns.ToDictionary(c => c.ColumnName, c => new DataInfo { Name = c.ColumnName, DBInfo = c, Owner = grid });
            return columns;
        }

        [Fact]
        public void AColumnOfAGridWithTwoVariablesIsOfferedOnceAsAWeight()
        {
            var columns = AColumnOfATwoRowGrid(out var info);
            using (var control = new RespondentWeighting(null, null, null))
            {
                control.Initialize(new DataColumn("sys_RespNum", typeof(int)), null, columns, info);
                // The combo box must hold "<None>" followed by the one column, listed once.
                Assert.Equal(new[] { "<None>", "Q1_r2_c1" }, Field<ComboBox>(control, "cboWeightVariables").Items.Cast<object>().Select(i => i.ToString()));
            }
        }

        [Fact]
        public void AColumnOfAGridWithTwoVariablesIsOfferedOnceAsAWeightInTheView()
        {
            var columns = AColumnOfATwoRowGrid(out var info);
            using (var control = new RespondentWeightingView())
            {
                control.Initialize(null, new DataColumn("sys_RespNum", typeof(int)), null, columns, info);
                // The view must give the same result as RespondentWeighting: "<None>" and then the
                // column once.
                Assert.Equal(new[] { "<None>", "Q1_r2_c1" }, Field<ComboBox>(control, "_weightVariablesComboBox").Items.Cast<object>().Select(i => i.ToString()));
            }
        }
    }
}
