/*
 * Keeps a list of data-bound widgets on a Windows form and passes each bulk operation on to all of
 * them: switching units, clearing results, copying control values into the project data model, and
 * filling controls or result labels from it. The derived form adds and removes widgets, and
 * lookups find them by the control they wrap or by design point. Derived forms must supply
 * ClearGUI, FormatError and ArgumentError, because the input widgets call back into those methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melmedex.Core.Commands;
using Melmedex.Core.DataModel;

namespace Melmedex.TurboSystem.VistaGuiTools
{
    public class baseForm : Form
    {
        /// <summary>
        /// Every loop below calls the widgets in insertion order. Nothing stops two widgets from
        /// wrapping the same control, which is why GetWidgets(Control) can return more than one.
        /// </summary>
        private List<IFormWidget> _widgets = new List<IFormWidget>();
        public List<IFormWidget> Widgets
        {
            get { return _widgets; }
        }

        public void AddWidgetToForm(IFormWidget widget)
        {
            _widgets.Add(widget);
        }

        /// <summary>
        /// Detaches the widget's control event handlers as well as dropping it from the list, so
        /// the control stops writing to the data model.
        /// </summary>
        public void RemoveWidgetFromForm(IFormWidget widget)
        {
            _widgets.Remove(widget);
            widget.RemoveEvents();
            widget = null;
        }

        /// <summary>
        /// Returns the first widget whose control is ctrl, or null if none matches;
        /// GetWidgets(Control) returns every match.
        /// </summary>
        public IFormWidget GetWidget(Control ctrl)
        {
            foreach (IFormWidget widget in _widgets)
            {
                if (widget.Ctrl == ctrl)
                {
                    return widget;
                }
            }
            return null;
        }

        public List<IFormWidget> GetWidgets(Control ctrl)
        {
            List<IFormWidget> widgets = new List<IFormWidget>();
            foreach (IFormWidget widget in _widgets)
            {
                if (widget.Ctrl == ctrl)
                {
                    widgets.Add(widget);
                }
            }
            return widgets;
        }

        /// <summary>
        /// Compares with ==. All the widget classes in these files report a null DesignPoint, so
        /// passing null matches every one of them.
        /// </summary>
        public List<IFormWidget> GetWidgets(DataReference designPoint)
        {
            List<IFormWidget> widgets = new List<IFormWidget>();
            foreach (IFormWidget widget in _widgets)
            {
                if (widget.DesignPoint == designPoint)
                {
                    widgets.Add(widget);
                }
            }
            return widgets;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            base.Dispose();
        }

        public void SwitchUnits(bool SIunits)
        {
            foreach (IFormWidget widget in _widgets)
            {
                widget.SwitchUnits(SIunits);
            }
        }

        public void ClearResults(bool unitsFlag)
        {
            foreach (IFormWidget widget in _widgets)
            {
                widget.ClearResults(unitsFlag);
            }
        }

        /// <summary>
        /// Parameterized widgets are skipped so that their model values are not overwritten from
        /// the controls.
        /// </summary>
        public void PopulateDataModel(bool SIunits)
        {
            foreach (IFormWidget widget in _widgets)
            {
                if (!widget.Parameterized())
                {
                    widget.PopulateDataModel(SIunits);
                }
            }
        }

        public void PopulateGUI(bool SIunits)
        {
            foreach (IFormWidget widget in _widgets)
            {
                widget.PopulateGUI(SIunits);
            }
        }

        public void PopulateResults(bool SIunits)
        {
            foreach (IFormWidget widget in _widgets)
            {
                widget.PopulateResults(SIunits);
            }
        }

        /// <summary>
        /// Throws unless overridden. The input widgets call this on every text change, so any form
        /// hosting them must override it.
        /// </summary>
        public virtual void ClearGUI(bool switchingUnits)
        {
            throw new NotImplementedException("The virtual method ClearGUI needs to be overriden in the GUIForm");
        }

        /// <summary>
        /// Receives parse failures from input widgets together with the control that held the bad
        /// text; throws unless overridden.
        /// </summary>
        public virtual void FormatError(FormatException fEx, Control ctrl)
        {
            throw new NotImplementedException("The virtual method FormatError needs to be overridden in the GUIForm");
        }

        public virtual void ArgumentError(ArgumentException argEx, Control ctrl)
        {
            throw new NotImplementedException("The virtual method ArgumentError needs to be overridden in the GUIForm");
        }

        /// <summary>
        /// Hides the form before the base closing logic and its handlers run.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            base.OnClosing(e);
        }
    }
}
