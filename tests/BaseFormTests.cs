/*
 * Tests the base form's registry of widgets: lookup by control and by design point, that
 * PopulateDataModel leaves a parameterized list element alone, and that a removed widget stops
 * writing to the data model.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Melmedex.Core.DataModel;
using Melmedex.TurboSystem.VistaGuiTools;
using Xunit;

namespace VistaGuiTools.Tests
{
    public class BaseFormTests
    {
        [Fact]
        public void WidgetsAreFoundByControlAndByDesignPoint()
        {
            using (TestForm form = new TestForm())
            {
                // Two widgets share this label: GetWidget returns the first one registered, and
                // GetWidgets returns both in registration order.
                Label shared = form.Place(new Label());
                FloatResultWidget result = new FloatResultWidget(shared, form.Context, form.Operations, "Power", "{0:F1}", null, null, form.ToolTip);
                UnitsWidget units = new UnitsWidget(shared, "kW", "hp");
                DataReference designPoint = new DataReference();
                // Only this widget has a design point; the other two are found under null.
                IntInputParamWidget stages = new IntInputParamWidget("Stages", form.Place(new TextBox()), form.Context, form.Operations, new DataReference(), designPoint, form, null, null, null);
                form.AddWidgetToForm(result);
                form.AddWidgetToForm(units);
                form.AddWidgetToForm(stages);

                Assert.Same(result, form.GetWidget(shared));
                Assert.Equal(new List<IFormWidget> { result, units }, form.GetWidgets(shared));
                Assert.Null(form.GetWidget(form.Other));
                Assert.Empty(form.GetWidgets(form.Other));
                Assert.Equal(new List<IFormWidget> { stages }, form.GetWidgets(designPoint));
                // The cast picks the DataReference overload, since a bare null would fit both the
                // control and the design-point overloads.
                Assert.Equal(new List<IFormWidget> { result, units }, form.GetWidgets((DataReference)null));
            }
        }

        [Fact]
        public void PopulateDataModelSkipsParameterizedProperties()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Speed", 1.0);
                form.Set("Loads", new List<float> { 1f, 2f });
                TextBox speedBox = form.Place(new TextBox());
                TextBox loadBox = form.Place(new TextBox());
                form.AddWidgetToForm(new DoubleInputWidget("Speed", speedBox, form.Context, form.Operations, "Speed", "{0}", form, true, null, null, form.ToolTip));
                form.AddWidgetToForm(new FloatInputWidget("Load", loadBox, form.Context, form.Operations, "Loads", 1, "{0}", form, true, null, null, form.ToolTip));
                // The mark is added after the widget is made, so the check happens when
                // PopulateDataModel runs.
                form.Operations.ParameterizedProperties.Add("Loads[1]");
                speedBox.Text = "7";
                loadBox.Text = "9";

                form.PopulateDataModel(true);

                Assert.Equal(7.0, form.Get("Speed"));
                // Element 1 stays 2 although its box holds 9, while Speed took the 7 from its box.
                Assert.Equal(new List<float> { 1f, 2f }, form.Get("Loads"));
            }
        }

        [Fact]
        public void RemovedWidgetNoLongerWrites()
        {
            using (TestForm form = new TestForm())
            {
                form.Set("Name", "pump");
                TextBox box = form.Place(new TextBox());
                TextWidget widget = new TextWidget(box, form.Context, form.Operations, "Name");
                form.AddWidgetToForm(widget);

                form.RemoveWidgetFromForm(widget);
                box.Text = "fan";
                // Leaving the box would write fan if the widget were still registered.
                form.MoveFocusFrom(box);

                Assert.Empty(form.Widgets);
                Assert.Equal("pump", form.Get("Name"));
            }
        }
    }
}
