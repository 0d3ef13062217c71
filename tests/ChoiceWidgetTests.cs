/*
 * Checks each choice and text widget in both directions: a user action on the control writes the
 * stored property, and PopulateGUI shows the stored value in the control. Some widgets write only
 * when focus leaves or Enter is typed, others as soon as the control changes. List properties are
 * changed one element at a time in the same list, and a units label and a region widget are
 * checked as well.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Melmedex.TurboSystem.VistaGuiTools;
using Xunit;

namespace VistaGuiTools.Tests
{
    /// <summary>
    /// These names are in the same order as the combo items below, so High is index 2 and Medium is
    /// index 1.
    /// </summary>
    public enum Level
    {
        Low,
        Medium,
        High
    }

    public class ChoiceWidgetTests
    {
        [Fact]
        public void TextWidgetWritesOnLeaveAndEnterAndShowsStoredText()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Name", "pump");
                KeyboardTextBox box = form.Place(new KeyboardTextBox());
                form.AddWidgetToForm(new TextWidget(box, form.Context, form.Operations, "Name"));

                // Shows the stored value, pump, in the box.
                form.PopulateGUI(true);
                Assert.Equal("pump", box.Text);

                box.Text = "fan";
                form.MoveFocusFrom(box);
                Assert.Equal("fan", form.Get("Name"));

                box.Text = "impeller";
                // Typing Enter, without leaving the box, also writes the text.
                box.Type('\r');
                Assert.Equal("impeller", form.Get("Name"));
            }
        }

        [Fact]
        public void CheckBoxWidgetWritesBoolAndOneListElement()
        {
            using (TestForm form = new TestForm())
            {
                List<bool> flags = new List<bool> { false, false, true };
                form.Set("Heated", false);
                form.Set("Flags", flags);
                CheckBox heated = form.Place(new CheckBox());
                CheckBox flag = form.Place(new CheckBox());
                form.AddWidgetToForm(new CheckBoxWidget(heated, form.Context, form.Operations, "Heated"));
                // Index 1 binds this box to the middle element of Flags only.
                form.AddWidgetToForm(new CheckBoxWidget(flag, form.Context, form.Operations, "Flags", 1));

                heated.Checked = true;
                form.MoveFocusFrom(heated);
                flag.Checked = true;
                form.MoveFocusFrom(flag);

                Assert.Equal(true, form.Get("Heated"));
                Assert.Equal(new List<bool> { false, true, true }, flags);
                // The same list object stays stored with only element 1 changed, so the list is
                // edited in place, not replaced.
                Assert.Same(flags, form.Get("Flags"));
            }
        }

        [Fact]
        public void RadioBtnWidgetWritesItsListElementWhenChecked()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Modes", new List<bool> { true, false });
                RadioButton first = form.Place(new RadioButton());
                RadioButton second = form.Place(new RadioButton());
                form.AddWidgetToForm(new RadioBtnWidget(first, form.Context, form.Operations, "Modes", 0));
                form.AddWidgetToForm(new RadioBtnWidget(second, form.Context, form.Operations, "Modes", 1));
                form.PopulateGUI(true);

                // No focus move is needed: checking the second button unchecks the first, as
                // WinForms does for radio buttons in one parent, and both elements are written.
                second.Checked = true;

                Assert.Equal(new List<bool> { false, true }, form.Get("Modes"));
            }
        }

        [Fact]
        public void DropDownWidgetWritesTheChosenEnumValueAndSelectsTheStoredOne()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Level", Level.High);
                ComboBox box = form.Place(new ComboBox());
                box.DropDownStyle = ComboBoxStyle.DropDownList;
                box.Items.AddRange(new object[] { "Low", "Medium", "High" });
                form.AddWidgetToForm(new DropDownWidget(box, form.Context, form.Operations, typeof(Level), "Level"));

                form.PopulateGUI(true);
                // Stored High selects item 2, since the names and the items share one order.
                Assert.Equal(2, box.SelectedIndex);

                // Selecting an item writes its value at once, without leaving the box.
                box.SelectedIndex = 1;
                Assert.Equal(Level.Medium, form.Get("Level"));
            }
        }

        [Fact]
        public void SwitchUnitsShowsTheSiOrImperialText()
        {
            using (TestForm form = new TestForm())
            {
                Label label = form.Place(new Label());
                form.AddWidgetToForm(new UnitsWidget(label, "m/s", "ft/s"));

                // Only the label's text follows the flag; false gives the imperial text.
                form.SwitchUnits(false);
                Assert.Equal("ft/s", label.Text);
                form.SwitchUnits(true);
                Assert.Equal("m/s", label.Text);
            }
        }

        [Fact]
        public void ClickingTheRegionWritesThePendingEdit()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Name", "pump");
                ClickableGroupBox region = form.Place(new ClickableGroupBox());
                region.Height = 80;
                TextBox box = new TextBox();
                box.Top = 20;
                region.Controls.Add(box);
                form.AddWidgetToForm(new RegionWidget(region));
                form.AddWidgetToForm(new TextWidget(box, form.Context, form.Operations, "Name"));
                // The form is shown so that the text box can take focus, which a control that is
                // not shown cannot do.
                form.Show();
                box.Focus();
                box.Text = "fan";

                // Clicks inside the 80-pixel-high region, below the text box, while fan is still
                // only in the box; the click alone writes it.
                region.ClickAt(5, 70);

                Assert.Equal("fan", form.Get("Name"));
            }
        }
    }
}
