namespace Melmedex.TurboSystem.VistaGuiTools
{
	using Melmedex.Core.DataModel;
	using System.Windows.Forms;

	/// <summary>
	/// Local Inteface for Form Widgets, referenced in VistaGUI Tools
	/// </summary>
	public interface IFormWidget
	{
		/// <summary>
		/// Gets the linked Design Point.
		/// </summary>
		DataReference DesignPoint
		{
			// The widgets shown here all return null.
			get;
		}

		/// <summary>
		/// Gets the property name.
		/// </summary>
		string PropertyName
		{
			// Widgets with no bound property return "none" rather than null.
			get;
		}

		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		int Index
		{
			// -1 means the whole property, not an element of an array property.
			get;
			set;
		}

		/// <summary>
		/// Gets the controller.
		/// </summary>
		Control Ctrl
		{
			get;
		}

		/// <summary>
		/// Update the control parameter status.
		/// </summary>
		/// <returns>-True-Value can be set as a Parameter. -False- Value cannot be set as a Parameter.</returns>
		bool Parameterized();

		/// <summary>
		/// Update the control's data.
		/// </summary>
		/// <param name="SIunits">True for SI units, false for imperial.</param>
		void PopulateDataModel(bool SIunits);

		/// <summary>
		/// Update the control's GUI
		/// </summary>
		/// <param name="SIunits">True for SI units, false for imperial.</param>
		void PopulateGUI(bool SIunits);

		/// <summary>
		/// Update the control's results.
		/// </summary>
		/// <param name="SIunits">True for SI units, false for imperial.</param>
		void PopulateResults(bool SIunits);

		/// <summary>
		/// Update the control's units.
		/// </summary>
		/// <param name="SIunits">True for SIUnits, false for Imperial.</param>
		void SwitchUnits(bool SIunits);

		/// <summary>
		/// Update the control prior to the clearing of results.
		/// </summary>
		/// <param name="unitsFlag">True for SI units, false for imperial.</param>
		void ClearResults(bool unitsFlag);

		/// <summary>
		/// Remove all event handlers.
		/// </summary>
		void RemoveEvents();
	}
}
