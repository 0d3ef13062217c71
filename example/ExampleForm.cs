/*
 * Builds a demonstration window that fills one in-memory data model, lays out one input row per
 * property in a group box with a widget bound to each row's control, and draws a sample graph
 * beside it. The constructor fills the data model before it builds the rows, and the stored values
 * and results are first shown from OnLoad. The overrides at the end clear the shown results and
 * put input errors in a message box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using Melmedex.Core.DataModel;
using Melmedex.TurboSystem.VistaCommonTools;

namespace Melmedex.TurboSystem.VistaGuiTools.Example
{
    /// <summary>
    /// Kind of fluid, shown in the drop-down list.
    /// </summary>
    public enum FluidType
    {
        /// <summary>
        /// Enum.GetNames lists these names as the drop-down items in this order, so each name's
        /// position is its item index: Oil, the stored value, is index 1.
        /// </summary>
        Water,
        Oil,
        Air
    }

    /// <summary>
    /// One form with every widget and a graph, bound to a data model held as the host would hold it.
    /// </summary>
    public class ExampleForm : baseForm
    {
        /// <summary>
        /// Single context whose Project holds every property value written below; every widget gets
        /// this same instance.
        /// </summary>
        private FullContext _context = new FullContext();
        /// <summary>
        /// The DataReference made here is the edited object: GetDataReference returns it, so every
        /// SetProperty call and every widget refers to this one instance, compared by reference.
        /// </summary>
        private WorkbenchOperations _wbOperations = new WorkbenchOperations(new DataReference());
        /// <summary>
        /// One tooltip shared by the numeric input and result widgets.
        /// </summary>
        private ToolTip _toolTip = new ToolTip();
        /// <summary>
        /// Holds all input rows; AddRow puts controls inside it, so their bounds are relative to
        /// the group box.
        /// </summary>
        private GroupBox _inputs = new GroupBox();
        private CheckBox _siUnits = new CheckBox();
        /// <summary>
        /// Top of the next row; AddRow adds 34 per row, so the twelve rows start at 20, 54, ... 394
        /// and the last ends at 418, inside the 500-pixel box.
        /// </summary>
        private int _nextRow = 20;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExampleForm" /> class.
        /// </summary>
        public ExampleForm()
        {
            Text = "VistaGuiTools example";
            ClientSize = new Size(940, 520);
            _inputs.Text = "Pump";
            _inputs.SetBounds(10, 10, 400, 500);
            Controls.Add(_inputs);
            // Registered before any input widget, over the whole group box; a test shows that a
            // click on such a region writes an edit still pending in a text box.
            AddWidgetToForm(new RegionWidget(_inputs));
            // Stores every value before the widgets bound to those property names are created.
            FillDataModel();
            AddInputs();
            // The graph sits to the right of the 400-wide group box, so it goes on the form, not
            // in _inputs.
            Controls.Add(CreateGraph());
        }

        private void FillDataModel()
        {
            // Every property goes on this one reference, the same one the widgets get from
            // _wbOperations.
            DataReference data = _wbOperations.GetDataReference();
            _context.Project.SetProperty(data, "Name", "Pump A");
            _context.Project.SetProperty(data, "Heated", true);
            // One bool per radio button: index 0 is Series, 1 is Parallel, so Series starts
            // checked.
            _context.Project.SetProperty(data, "Modes", new List<bool> { true, false });
            _context.Project.SetProperty(data, "Fluid", FluidType.Oil);
            // Stored as a double for DoubleInputWidget; the loads and results below are floats,
            // matching FloatInputWidget and FloatResultWidget.
            _context.Project.SetProperty(data, "Speed", 14.5);
            _context.Project.SetProperty(data, "Loads", new List<float> { 2.5f, 4.0f });
            _context.Project.SetProperty(data, "Power", 12.5f);
            _context.Project.SetProperty(data, "Head", 35.0f);
            // Head, 35, is stored above this MaxHead of 30; the Head result widget is given the
            // name MaxHead where the Power widget is given a literal 20.
            _context.Project.SetProperty(data, "MaxHead", 30.0f);
            // In the host the user marks a property as a parameter; here the second load is one.
            _wbOperations.ParameterizedProperties.Add("Loads[1]");
        }

        /// <summary>
        /// Builds each row with AddRow and binds a widget to the control it returns, naming the
        /// property, and for lists the element index, that the widget edits.
        /// </summary>
        private void AddInputs()
        {
            TextBox name = AddRow("Name", new TextBox(), null, null);
            AddWidgetToForm(new TextWidget(name, _context, _wbOperations, "Name"));

            CheckBox heated = AddRow("Heated", new CheckBox(), null, null);
            AddWidgetToForm(new CheckBoxWidget(heated, _context, _wbOperations, "Heated"));

            // Both buttons share the group box, so WinForms keeps only one checked; each widget
            // edits its own element of Modes.
            RadioButton series = AddRow("Series", new RadioButton(), null, null);
            RadioButton parallel = AddRow("Parallel", new RadioButton(), null, null);
            AddWidgetToForm(new RadioBtnWidget(series, _context, _wbOperations, "Modes", 0));
            AddWidgetToForm(new RadioBtnWidget(parallel, _context, _wbOperations, "Modes", 1));

            ComboBox fluid = AddRow("Fluid", new ComboBox(), null, null);
            // DropDownList stops typed text, so only the enum names can be chosen.
            fluid.DropDownStyle = ComboBoxStyle.DropDownList;
            fluid.Items.AddRange(Enum.GetNames(typeof(FluidType)));
            AddWidgetToForm(new DropDownWidget(fluid, _context, _wbOperations, typeof(FluidType), "Fluid"));

            TextBox speed = AddRow("Speed", new TextBox(), "m/s", "ft/s");
            // The form itself is passed in; it is the object that overrides FormatError and
            // ArgumentError below.
            AddWidgetToForm(new DoubleInputWidget("Speed", speed, _context, _wbOperations, "Speed", "{0:F2}", this, true, "0.5", "50", _toolTip));

            TextBox load1 = AddRow("Load 1", new TextBox(), "kN", "lbf");
            AddWidgetToForm(new FloatInputWidget("Load 1", load1, _context, _wbOperations, "Loads", 0, "{0:F1}", this, true, "0", "10", _toolTip));
            TextBox load2 = AddRow("Load 2", new TextBox(), "kN", "lbf");
            // Both load widgets edit one list, elements 0 and 1; element 1 is the one marked
            // Loads[1] as a parameter in FillDataModel.
            AddWidgetToForm(new FloatInputWidget("Load 2", load2, _context, _wbOperations, "Loads", 1, "{0:F1}", this, true, "0", "10", _toolTip));

            DataReference designPoint = new DataReference();
            DataReference stagesParameter = new DataReference();
            // Stores "3" for this parameter in this design point, which GetParameterValue later
            // parses as the double 3.0; the widget must get these same two instances, because
            // stored values are keyed by reference.
            _wbOperations.SetParameterInDesignPoint(_context, designPoint, stagesParameter, "3");
            TextBox stages = AddRow("Stages", new TextBox(), null, null);
            AddWidgetToForm(new IntInputParamWidget("Stages", stages, _context, _wbOperations, stagesParameter, designPoint, this, "1", "12", _toolTip));

            Label power = AddRow("Power", new Label(), "kW", "hp");
            // Results go on Labels, not text boxes, so the user cannot type into them.
            AddWidgetToForm(new FloatResultWidget(power, _context, _wbOperations, "Power", "{0:F1}", null, "20", _toolTip));
            Label head = AddRow("Head", new Label(), "m", "ft");
            AddWidgetToForm(new FloatResultWidget(head, _context, _wbOperations, "Head", "{0:F1}", null, "MaxHead", _toolTip));

            _siUnits.Text = "SI units";
            _siUnits.Checked = true;
            // No units are given, so this row gets no UnitsWidget.
            AddRow("Units", _siUnits, null, null);
            // Subscribed only after Checked is set to true, so that first setting does not call
            // SwitchUnits; each later toggle switches every units label between its SI and
            // imperial text.
            _siUnits.CheckedChanged += (sender, e) => SwitchUnits(_siUnits.Checked);
        }

        /// <summary>
        /// Places a caption, the control and, when units are given, a units label bound to a
        /// UnitsWidget, on the next row of the group box.
        /// </summary>
        private T AddRow<T>(string caption, T control, string siUnit, string imperialUnit) where T : Control
        {
            Label label = new Label();
            label.Text = caption;
            // The caption sits 3 pixels lower so its text lines up with the 24-pixel-high control
            // beside it.
            label.SetBounds(10, _nextRow + 3, 90, 20);
            control.SetBounds(110, _nextRow, 170, 24);
            _inputs.Controls.Add(label);
            _inputs.Controls.Add(control);
            // Rows without an SI unit get no units label; imperialUnit is only used when siUnit is
            // set.
            if (siUnit != null)
            {
                Label units = new Label();
                units.SetBounds(290, _nextRow + 3, 60, 20);
                _inputs.Controls.Add(units);
                AddWidgetToForm(new UnitsWidget(units, siUnit, imperialUnit));
            }
            // One row height of 24 plus a 10-pixel gap.
            _nextRow += 34;
            return control;
        }

        private GraphPanel CreateGraph()
        {
            GraphPanel graph = new GraphPanel();
            graph.SetBounds(420, 10, 510, 500);
            graph.BackColor = Color.White;
            graph.Title = "Pump curves";
            graph.XTitle = "Flow (m3/s)";
            graph.YTitle = "Head (m)";
            graph.XUpper = 10.0F;
            graph.YUpper = 50.0F;
            graph.NTicksX = 6;
            graph.NTicksY = 6;
            graph.ShowGrid = true;
            graph.ShowLegend = true;
            graph.LegendTitle = "Speed";
            // Two keys per legend, matching the two groups and the two curves per group built
            // below.
            graph.LegendKey = new List<string> { "1450 rpm", "2900 rpm" };
            graph.LegendTitle2 = "Impeller";
            graph.LegendKey2 = new List<string> { "Design", "Trimmed" };
            // Makes two groups of two curves; each curve has five points, at flow 0, 2.5, 5, 7.5
            // and 10.
            for (int group = 0; group < 2; ++group)
            {
                List<List<PointF>> curves = new List<List<PointF>>();
                foreach (float shutOffHead in new float[] { 20.0F, 45.0F })
                {
                    List<PointF> curve = new List<PointF>();
                    for (float flow = 0.0F; flow <= 10.0F; flow += 2.5F)
                    {
                        // Head falls with the square of flow, and group 1 scales the shut-off head
                        // by 0.9: for group 1, shut-off 45 and flow 10, 45 × 0.9 − 0.15 × 100 =
                        // 25.5.
                        curve.Add(new PointF(flow, shutOffHead * (1.0F - 0.1F * group) - 0.15F * flow * flow));
                    }
                    curves.Add(curve);
                }
                graph.DataSets.Add(curves);
            }
            // At flow 5 the group 0 curve with shut-off 20 gives 20 − 3.75 = 16.25, just above
            // this duty point.
            graph.DataPoints.Add(new GraphPoint(new PointF(5.0F, 16.0F), GraphPoint.PointStyles.Square, new DataLabel("Duty point", Color.Black), Color.White));
            graph.DataPoints.Add(new GraphPoint(new PointF(3.0F, 40.0F), GraphPoint.PointStyles.Cross, new DataLabel("Test 1", Color.Black), Color.LightGreen));
            GraphPoint stale = new GraphPoint(new PointF(7.0F, 30.0F), GraphPoint.PointStyles.FilledSquare, new DataLabel("Test 2", Color.Black), Color.White);
            // A test shows that this adds ": out of date" to the label and turns both the point
            // and the label dark orange.
            stale.UpToDate = false;
            graph.DataPoints.Add(stale);
            return graph;
        }

        /// <summary>
        /// Shows the stored values and results once the form loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The base call comes first, so the Load event is raised before the controls are
            // filled.
            base.OnLoad(e);
            // Both calls take the checkbox state, true on first load, so the first display is in
            // SI units.
            PopulateGUI(_siUnits.Checked);
            PopulateResults(_siUnits.Checked);
        }

        /// <summary>
        /// Clears the results shown, which an edited input has made stale.
        /// </summary>
        public override void ClearGUI(bool switchingUnits)
        {
            // The flag is passed on unchanged.
            ClearResults(switchingUnits);
        }

        /// <summary>
        /// Shows the message of input that is no number.
        /// </summary>
        public override void FormatError(FormatException fEx, Control ctrl)
        {
            // Shown modally over this form, with the form's title as caption.
            MessageBox.Show(this, fEx.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows the message of input outside its limits.
        /// </summary>
        public override void ArgumentError(ArgumentException argEx, Control ctrl)
        {
            MessageBox.Show(this, argEx.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
