/*
 * Replaces a grid column's filter text box with a load-on-demand combo box that suggests the
 * column's distinct values. After the owning table view binds, the data source is walked and each
 * non-blank DataField value is cached once in view state. The combo lists that cache when it
 * requests items. Picking an item posts back and fires the grid's filter command with
 * FilterFunction, while the Clear link resets the filter to NoFilter and fires the same command.
 * The combo must sit at cell control index 0, since reading and writing the filter value both cast
 * that slot.
 */
namespace Telerik.Web.UI.CustomExtensions
{

	using System;
	using System.Collections.Generic;
	using System.Data;

	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using Telerik.Web.UI;

	public class SuggestiveFilteringColumn : GridBoundColumn
	{
		/// <summary>
		/// Stored in view state so it survives postbacks; falls back to EqualTo when never set.
		/// </summary>
		public Telerik.Web.UI.GridKnownFunction FilterFunction {
			get {
                if (ViewState["FF"] == null)
                    return Telerik.Web.UI.GridKnownFunction.EqualTo;
                return (Telerik.Web.UI.GridKnownFunction)ViewState["FF"];
			}
			set { ViewState["FF"] = value; }
		}

		/// <summary>
		/// Created lazily in view state, so cached suggestions persist across postbacks and
		/// accumulate with each binding; nothing shown removes entries.
		/// </summary>
		private List<string> DistinctColumnValues {
			get {
				string key = "DCV";
				if (ViewState[key] == null) {
					ViewState[key] = new List<string>();
				}
                return (List<string>)ViewState[key];
			}
		}
		#region " ICONS and CONTROLS "

		/// <summary>
		/// Suffixing DataField keeps the ID distinct per column; the Clear handler relies on this
		/// ID to find the combo in the same cell.
		/// </summary>
		private string RadComboFilterID {
			get { return "RadComboBox1" + this.DataField; }
		}

		private void Owner_DataBound(object sender, EventArgs e)
		{
            GridTableView gridView = (GridTableView)sender;
			// A table view bound without a DataSource leaves the cache untouched.
			if (gridView.DataSource != null)
				CacheDistinctColumnValues(gridView.DataSource);
		}

		protected override void SetupFilterControls(TableCell cell)
		{
			base.SetupFilterControls(cell);

            // Index 0 is swapped for the combo before index 1 is removed, so that removal hits the
            // control after the combo.
            cell.Controls.RemoveAt(0);
			cell.Controls.AddAt(0, TheFilterComboBox());

			// Remove default Button

			cell.Controls.RemoveAt(1);

			// Add Clear Filter Button

            cell.Controls.Add(new LiteralControl("<span style=\"margin-left:10px;\">"));
            cell.Controls.Add(ClearFilterButton());
            cell.Controls.Add(new LiteralControl("</span>"));

			// Wait for data to be bound before loading cache
            this.Owner.DataBound += new EventHandler(Owner_DataBound);
		}

		protected override void SetCurrentFilterValueToControl(TableCell cell)
		{
            base.SetCurrentFilterValueToControl(cell);
            RadComboBox list = (RadComboBox)cell.Controls[0];

            // An empty filter leaves the combo's existing text unchanged rather than blanking it.
            if (this.CurrentFilterValue != string.Empty)
            {
                list.Text = this.CurrentFilterValue;
            }
		}

		protected override string GetCurrentFilterValueFromControl(TableCell cell)
		{
            RadComboBox list = (RadComboBox)cell.Controls[0];

            // The typed or selected text becomes the filter value as is, with no trimming.
            return list.Text;
		}

        private void list_ItemsRequested(object o, Telerik.Web.UI.RadComboBoxItemsRequestedEventArgs e)
        {
            RadComboBox s = (RadComboBox)o;
            // The full cache is bound regardless of what was typed; MarkFirstMatch then highlights
            // the first item matching the input.
            s.DataSource = DistinctColumnValues;
            s.DataBind();
        }

        private void list_SelectedIndexChanged(object o, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
        {
            // The combo's naming container is the filtering item, which carries the filter
            // command.
            GridFilteringItem filterItem = (GridFilteringItem)((RadComboBox)o).NamingContainer;

            FireFilterCommand(filterItem);
        }

		private void clearFilterBtn_Click(object sender, System.EventArgs e)
		{
			LinkButton btn = (LinkButton)sender;

			// Remove filter values from this column
			this.CurrentFilterValue = string.Empty;
            this.CurrentFilterFunction = Telerik.Web.UI.GridKnownFunction.NoFilter;

            // Remove Filter Value from radcombobox control
			RadComboBox list = (RadComboBox)btn.Parent.FindControl(RadComboFilterID);
			list.Text = "";

			// Make a call to the OnFilter()
            GridFilteringItem filterItem = (GridFilteringItem)btn.NamingContainer;
            // The pair is (function name, column UniqueName); with NoFilter this removes the
            // column's filter.
            filterItem.FireCommandEvent(Telerik.Web.UI.RadGrid.FilterCommandName, new System.Web.UI.Pair(this.CurrentFilterFunction.ToString(), this.UniqueName));
		}

		#endregion


		#region " FUNCTIONS "


        private void FireFilterCommand(Telerik.Web.UI.GridFilteringItem filterItem)
        {
            // Uses FilterFunction rather than CurrentFilterFunction, so a selection filters with
            // EqualTo unless the property was set.
            filterItem.FireCommandEvent(Telerik.Web.UI.RadGrid.FilterCommandName, new System.Web.UI.Pair(this.FilterFunction.ToString(), this.UniqueName));
        }

        private RadComboBox TheFilterComboBox()
		{
            RadComboBox list = new RadComboBox();
			list.ID = this.RadComboFilterID;

			list.ShowToggleImage = false;
			list.Skin = "Office2007";
			list.EnableLoadOnDemand = true;

			// AutoPostBack makes a selection post back so SelectedIndexChanged runs at once.
			list.AutoPostBack = true;
            list.MarkFirstMatch = true;
            list.Height = Unit.Pixel(100);

            list.ItemsRequested += new RadComboBoxItemsRequestedEventHandler(list_ItemsRequested);
            list.SelectedIndexChanged += new RadComboBoxSelectedIndexChangedEventHandler(list_SelectedIndexChanged);

			return list;
		}

		private LinkButton ClearFilterButton()
		{
            LinkButton clearFilterButton = new LinkButton();

			clearFilterButton.Text = "Clear";
			clearFilterButton.ToolTip = string.Format("Clear the {0} filter", this.UniqueName);
			clearFilterButton.Click += new System.EventHandler(clearFilterBtn_Click);
			// Shown only while a non-blank filter is active; a value of "  " trims to empty and
			// hides the link.
			clearFilterButton.Visible = (this.CurrentFilterValue.Trim() != "");

			return clearFilterButton;
		}


		#endregion

		#region " LOAD CACHE "

		private void CacheDistinctColumnValues(object source)
		{
			if (source != null) {
				Type sourceType = source.GetType();
				// System.Collections.IEnumerable is only required when binding to an other than daTable or daView 
				// (an array for example) - in this cache whole item is cached (.ToString method of item) 
				if (sourceType.GetInterface(typeof(System.Collections.IEnumerable).Name) != null) {
					foreach (object dataBoundItem in (System.Collections.IEnumerable)source) {
						AddReflectedDistinctObjectValue(dataBoundItem);
					}

				// Binding to DataTable (or with .Select returned DataRow collection)
				} else if (sourceType == typeof(DataTable)) {
					foreach (DataRow row in ((DataTable)source).Rows) {
						object fieldValue = row[this.DataField];
                        // A database null arrives as DBNull, not null; its ToString() is empty,
                        // which CacheDistinctColumnValue then skips.
                        if (fieldValue != null)
                            CacheDistinctColumnValue(fieldValue.ToString());
					}
				}

			}
		}

        private void AddReflectedDistinctObjectValue(object o)
        {
            if (o != null) {
                // Items are read through the public property named exactly by DataField; items
                // without it contribute nothing.
                System.Reflection.PropertyInfo info = o.GetType().GetProperty(DataField);
                if (info != null) {
                    object value = info.GetValue(o, null);
                    if (value != null) {
                        CacheDistinctColumnValue(value.ToString());
                    }
                }
            }
            
        }

		private void CacheDistinctColumnValue(string Text)
		{
            // Skips null, empty and the "&nbsp;" blank-cell marker. The duplicate check is
            // case-sensitive, so "abc" and "ABC" are both kept.
            if (Text != null && Text != "&nbsp;" && !Text.Equals(string.Empty))
            {
                // Contains scans the list and new values are appended, so suggestions keep
                // first-seen order: binding "b", "a", "b" caches ["b", "a"].
                if (!DistinctColumnValues.Contains(Text))
                    DistinctColumnValues.Add(Text);
            }
		}
		#endregion
	}
}
