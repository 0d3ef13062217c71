/*
 * These tests drive number widgets through a test form. Each test places a control, registers a
 * widget bound to a property, a list element or a design point parameter, and then either types
 * text and moves the focus away, or asks the form to populate its inputs or results. The
 * assertions check the stored value, the messages the form records through its error overrides,
 * the control each error was reported for, and the widget's tooltip and colors. Each test builds
 * and disposes its own form, so no state carries between tests.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melmedex.Core.DataModel;
using Melmedex.TurboSystem.VistaGuiTools;
using Xunit;

namespace VistaGuiTools.Tests
{
    public class NumberWidgetTests
    {
        /// <summary>
        /// A double input from 1.5 to 10 on the property Speed, shown with two decimals.
        /// </summary>
        private static TextBox PlaceSpeedInput(TestForm form)
        {
            TextBox box = form.Place(new TextBox());
            // Speed serves both as the name in messages and as the property name. The format
            // {0:F2} gives two decimals, and "1.5" and "10" are the limits, as the tooltips and
            // errors below show.
            form.AddWidgetToForm(new DoubleInputWidget("Speed", box, form.Context, form.Operations, "Speed", "{0:F2}", form, true, "1.5", "10", form.ToolTip));
            return box;
        }

        [Fact]
        public void DoubleInputWidgetWritesValidText()
        {
            using (TestForm form = new TestForm())
            {
                // The value is set before the widget is placed. Later tests check whether this 3.0
                // survives rejected input.
                form.Set("Speed", 3.0);
                TextBox box = PlaceSpeedInput(form);

                box.Text = "4.5";
                // Leaving the box is what makes the widget parse, check and write the text. The
                // assertions only look after the focus moves.
                form.MoveFocusFrom(box);

                Assert.Equal(4.5, form.Get("Speed"));
                Assert.Empty(form.ErrorControls);
            }
        }

        [Fact]
        public void DoubleInputWidgetReportsBadInputAndKeepsTheOldValue()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Speed", 3.0);
                TextBox box = PlaceSpeedInput(form);

                // Each text fails for a different reason: 1.4 is under the minimum of 1.5, 10.1 is
                // over the maximum of 10, and "fast" is not a number.
                foreach (string text in new[] { "1.4", "10.1", "fast" })
                {
                    box.Text = text;
                    form.MoveFocusFrom(box);
                }

                Assert.Equal(3.0, form.Get("Speed"));
                // ClearGUI entries are filtered out, so only the three errors must remain, in
                // input order.
                Assert.Equal(new List<string>
                {
                    "ArgumentError: Speed is below the minimum limit. Please check the value and try again",
                    "ArgumentError: Speed is greater than the maximum limit. Please check the value and try again",
                    "FormatError: Invalid input for Speed. Please check the value and try again"
                }, form.Told.FindAll(told => told != "ClearGUI"));
                Assert.Equal(new List<Control> { box, box, box }, form.ErrorControls);
            }
        }

        [Fact]
        public void DoubleInputWidgetShowsTheFormattedValueAndIsDisabledWhileParameterized()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Speed", 3.14159);
                TextBox box = PlaceSpeedInput(form);

                // 3.14159 is formatted with {0:F2}, so the box shows "3.14", and the form logs
                // exactly one ClearGUI.
                form.PopulateGUI(true);
                Assert.Equal("3.14", box.Text);
                Assert.Equal("1.5 < value < 10", form.ToolTip.GetToolTip(box));
                Assert.True(box.Enabled);
                Assert.Equal(new List<string> { "ClearGUI" }, form.Told);

                // Once Speed is listed as parameterized, the next populate disables the box.
                form.Operations.ParameterizedProperties.Add("Speed");
                form.PopulateGUI(true);
                Assert.False(box.Enabled);
            }
        }

        [Fact]
        public void FloatInputWidgetWritesAListElementAndReportsALimitBreach()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Loads", new List<float> { 1f, 2f, 3f });
                TextBox box = form.Place(new TextBox());
                // Index 1 selects the second element of Loads, and the null minimum leaves only
                // the upper limit of 5. Typing 4.5 replaces 2, while 6 breaks the limit and leaves
                // the list unchanged.
                form.AddWidgetToForm(new FloatInputWidget("Load", box, form.Context, form.Operations, "Loads", 1, "{0}", form, true, null, "5", form.ToolTip));

                box.Text = "4.5";
                form.MoveFocusFrom(box);
                Assert.Equal(new List<float> { 1f, 4.5f, 3f }, form.Get("Loads"));

                box.Text = "6";
                form.MoveFocusFrom(box);
                Assert.Equal(new List<float> { 1f, 4.5f, 3f }, form.Get("Loads"));
                Assert.Contains("ArgumentError: Load is greater than the maximum limit. Please check the value and try again", form.Told);
            }
        }

        [Fact]
        public void IntInputParamWidgetSetsTheDesignPointParameter()
        {
            using (TestForm form = new TestForm())
            {
                DataReference designPoint = new DataReference();
                DataReference stages = new DataReference();
                // The parameter is stored as "7.6" but shows as "8" after populating. Later the
                // text 4 reads back as 4.0.
                form.Operations.SetParameterInDesignPoint(form.Context, designPoint, stages, "7.6");
                TextBox box = form.Place(new TextBox());
                form.AddWidgetToForm(new IntInputParamWidget("Stages", box, form.Context, form.Operations, stages, designPoint, form, "1", "10", form.ToolTip));

                form.PopulateGUI(true);
                Assert.Equal("8", box.Text);
                Assert.Equal("1 < value < 10", form.ToolTip.GetToolTip(box));

                box.Text = "4";
                form.MoveFocusFrom(box);
                Assert.Equal(4.0, form.Operations.GetParameterValue(form.Context, designPoint, stages));

                box.Text = "11";
                form.MoveFocusFrom(box);
                // 11 is over the maximum of 10, so the parameter keeps 4.0.
                Assert.Equal(4.0, form.Operations.GetParameterValue(form.Context, designPoint, stages));
                Assert.Contains("ArgumentError: Stages is greater than the maximum limit. Please check the value and try again", form.Told);
            }
        }

        [Fact]
        public void FloatResultWidgetShowsTheResultAndMarksItOutsideANamedLimit()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Power", 12.34f);
                form.Set("MaxPower", 10f);
                Label label = form.Place(new Label());
                // "MaxPower" names another property as the upper limit. 12.34 formatted with
                // {0:F1} shows "12.3", and the limit 10 appears as "10.0" in the tooltip. Because
                // 12.34 is over 10, the label turns white on red.
                form.AddWidgetToForm(new FloatResultWidget(label, form.Context, form.Operations, "Power", "{0:F1}", "0", "MaxPower", form.ToolTip));

                form.PopulateResults(true);
                Assert.Equal("12.3", label.Text);
                Assert.Equal("0 < value < 10.0", form.ToolTip.GetToolTip(label));
                Assert.Equal(Color.White, label.ForeColor);
                Assert.Equal(Color.Red, label.BackColor);

                // ClearResults(true) leaves the text in place. ClearResults(false) empties it and
                // resets the label to black on transparent.
                form.ClearResults(true);
                Assert.Equal("12.3", label.Text);
                form.ClearResults(false);
                Assert.Equal("", label.Text);
                Assert.Equal(Color.Black, label.ForeColor);
                Assert.Equal(Color.Transparent, label.BackColor);
            }
        }
    }
}
