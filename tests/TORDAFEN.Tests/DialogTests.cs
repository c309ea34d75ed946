/*
 * Shows each dialog modeless, drives it through its controls and checks what it hands back after
 * OK. When a click opens a message box, a timer catches and closes it, so a refusal can be checked
 * without the test blocking.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    // Each dialog is shown modeless and driven through its controls, as a user would.
    public class DialogTests
    {
        private static T Control<T>(Form form, string name) where T : Control
        {
            // Searches child controls at any depth; Single throws unless exactly one control has
            // the name.
            return (T)form.Controls.Find(name, true).Single();
        }

        // Clicks the button and closes the message box the click opens; returns whether one
        // opened.
        private static bool ClickExpectingMessage(Button button)
        {
            bool shown = false;
            // A Windows Forms timer ticks on the UI thread, so it can fire only while the click is
            // pumping messages, that is while a modal message box is open. Without one, the click
            // returns, the timer is stopped and false comes back.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        shown = true;
                        timer.Stop();
                        f.Close();
                    }
                }
            };
            timer.Start();
            button.PerformClick();
            timer.Stop();
            return shown;
        }

        [Fact]
        public void RoofDialogReturnsNameAndAngleOfChosenRow()
        {
            DataTable table = new DataTable();
            table.Columns.Add("name");
            table.Columns.Add("angle");
            table.Rows.Add("3寸", "16.7");
            table.Rows.Add("4寸", "21.8");
            CalcRoofSettingDialog dialog = new CalcRoofSettingDialog(table);
            dialog.Show();
            // Row 1 is "4寸" with the angle text "21.8", which the dialog hands back as a number.
            Control<ListBox>(dialog, "angleListBox").SelectedIndex = 1;
            Control<Button>(dialog, "okButton").PerformClick();

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal("4寸", dialog.selectedAngleName);
            Assert.Equal(21.8, dialog.selectedAngleValue);
        }

        [Fact]
        public void DimensionFormRefusesEmptyWidthAndSetsTwoByThreeOnFigure()
        {
            MeasureObject figure = new MeasureObjectRectangle(Color.Green);
            DimensionForm dialog = new DimensionForm { Fig = figure };
            dialog.Show();
            Button ok = Control<Button>(dialog, "okButton");
            // Only the height is filled, so OK must be refused with a message, leave DialogResult
            // at None and set no dimensions.
            Control<TextBox>(dialog, "heightTextBox").Text = "3";
            Assert.True(ClickExpectingMessage(ok));
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            Assert.False(figure.HasDimentions);

            // With both values given, OK sets width 2 and height 3 on the figure.
            Control<TextBox>(dialog, "widthTextBox").Text = "2";
            ok.PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.True(figure.HasDimentions);
            Assert.Equal(2f, figure.Width);
            Assert.Equal(3f, figure.Height);
        }

        [Fact]
        public void DeclarationOkHandsBackRowsWithAmountOfQuantityTimesUnitPrice()
        {
            DeclarationClass statement = new DeclarationClass { TotalHeader = "合計" };
            statement.Items.Add(new WorkDeclarationClass("塗装", "A社", 1, "m2", 100));
            DeclarationForm dialog = new DeclarationForm("工事明細書", new MeasureResultFile(), new MeasureResultListClass(), statement, "", 0, new SettingsClass());
            dialog.Show();
            DataGridView grid = Control<DataGridView>(dialog, "declarationDataGridView");
            // Column 2 is the quantity and column 4 the unit price; column 5 is recomputed as 12.5
            // × 2000 = 25 000.
            grid.Rows[0].Cells[2].Value = "12.5";
            grid.Rows[0].Cells[4].Value = "2000";
            Assert.Equal(25000.0, grid.Rows[0].Cells[5].Value);
            Control<Button>(dialog, "okButton").PerformClick();

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            // The dialog hands back one item holding the edited quantity and its price.
            WorkDeclarationClass item = Assert.Single(dialog.DeclarationList.Items);
            Assert.Equal("塗装", item.Name);
            Assert.Equal(12.5, item.Area);
            Assert.Equal(25000, item.GetPrice());
        }

        [Fact]
        public void ResultFormFromANameListFilesTheResultUnderTheChosenPart()
        {
            ResultForm dialog = new ResultForm(12.5, new List<string> { "屋根", "外壁" }, new List<Color> { Color.Red, Color.Blue }, 1, 6, false, false);
            dialog.Show();
            // Only the name is entered; the part is left as the dialog set it up, and the dialog
            // must report index 1, "外壁", with that part's color, Blue.
            Control<TextBox>(dialog, "areaNameTextBox").Text = "面1";
            Control<Button>(dialog, "addDataButton").PerformClick();

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal(1, dialog.selectedPartIndex);
            Assert.Equal(Color.Blue, dialog.areaColor);
        }

        [Fact]
        public void PartSettingsFromThreeListsTakeAnEditedRow()
        {
            DisplaySettingsForm dialog = new DisplaySettingsForm(new List<string> { "屋根", "外壁" }, new List<int> { 1, 1 }, new List<Color> { Color.Red, Color.Blue });
            dialog.Show();
            DataGridView grid = Control<DataGridView>(dialog, "displayStatusDataGridView");
            // Clicks row 1 at column 3 so that the edit applies to the second part, and the
            // accepted name replaces "外壁" there.
            MainWindowFixture.ClickCell(grid, 1, 3);
            Control<TextBox>(dialog, "textBoxPartName").Text = "外壁2";
            // Accept must update both the grid and partDataList and keep the part's color.
            Control<Button>(dialog, "buttonAccept").PerformClick();

            Assert.Equal("外壁2", grid.Rows[1].Cells[1].Value);
            Assert.Equal("外壁2", dialog.partDataList[1].partName);
            Assert.Equal(Color.Blue, dialog.partDataList[1].partColor);
            // Shown modeless, so the test closes the dialog itself.
            dialog.Close();
        }
    }
}
