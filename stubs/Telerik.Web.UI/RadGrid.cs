// Stand-in for the commercial Telerik.Web.UI grid, which no registry serves: only the members this
// project calls. It binds, builds the filter row and filters rows by equal value; nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Only two functions exist here; Telerik's GridKnownFunction also has Contains, StartsWith,
    /// GreaterThan and others.
    /// </summary>
    public enum GridKnownFunction { NoFilter, EqualTo }

    public class GridNeedDataSourceEventArgs : EventArgs { }

    public delegate void GridNeedDataSourceEventHandler(object source, GridNeedDataSourceEventArgs e);

    [ParseChildren(true)]
    public class RadGrid : Control, INamingContainer
    {
        public const string FilterCommandName = "Filter";
        private readonly GridTableView masterTableView = new GridTableView();

        public object DataSource { get; set; }
        public bool AllowFilteringByColumn { get; set; }
        public event GridNeedDataSourceEventHandler NeedDataSource;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return masterTableView; } }

        private List<GridBoundColumn> Columns { get { return masterTableView.Columns; } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            foreach (GridBoundColumn column in Columns)
                column.Owner = masterTableView;
        }

        // On a postback the filter row must stand before post data and events reach its controls.
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Page.IsPostBack)
                Build(null);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (NeedDataSource != null)
                NeedDataSource(this, new GridNeedDataSourceEventArgs());
            masterTableView.DataSource = DataSource;
            IListSource listSource = DataSource as IListSource;
            Build(listSource != null ? listSource.GetList() : (IEnumerable)DataSource);
            masterTableView.OnDataBound();
        }

        private void Build(IEnumerable items)
        {
            Controls.Clear();
            Table table = new Table();
            table.EnableViewState = false;
            Controls.Add(table);
            TableRow header = new TableRow();
            table.Rows.Add(header);
            foreach (GridBoundColumn column in Columns)
                header.Cells.Add(new TableHeaderCell { Text = HttpUtility.HtmlEncode(column.UniqueName) });
            if (AllowFilteringByColumn)
            {
                GridFilteringItem filterItem = new GridFilteringItem { ID = "FilterItem" };
                table.Rows.Add(filterItem);
                foreach (GridBoundColumn column in Columns)
                {
                    TableCell cell = new TableCell();
                    filterItem.Cells.Add(cell);
                    column.SetupFilterControls(cell);
                    column.SetCurrentFilterValueToControl(cell);
                }
            }
            if (items == null)
                return;
            foreach (object item in items)
            {
                TableRow row = new TableRow();
                bool shown = true;
                foreach (GridBoundColumn column in Columns)
                {
                    string value = Convert.ToString(DataBinder.GetPropertyValue(item, column.DataField));
                    // Any function but EqualTo lets the row through, and EqualTo compares the
                    // value's string form with the filter text exactly; Telerik applies each of
                    // its filter functions.
                    shown &= column.CurrentFilterFunction != GridKnownFunction.EqualTo || value == column.CurrentFilterValue;
                    row.Cells.Add(new TableCell { Text = HttpUtility.HtmlEncode(value) });
                }
                if (shown)
                    table.Rows.Add(row);
            }
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs command = args as CommandEventArgs;
            if (command == null || command.CommandName != FilterCommandName)
                return false;
            Pair pair = (Pair)command.CommandArgument;
            GridBoundColumn column = Columns.Find(c => c.UniqueName == (string)pair.Second);
            string value = column.GetCurrentFilterValueFromControl(((GridFilteringItem)source).Cells[Columns.IndexOf(column)]);
            column.CurrentFilterValue = value;
            column.CurrentFilterFunction = (GridKnownFunction)Enum.Parse(typeof(GridKnownFunction), (string)pair.First);
            return true;
        }

        // Each column's state is saved whole, so a list changed in place lasts too.
        protected override object SaveViewState()
        {
            object[] state = new object[Columns.Count];
            for (int i = 0; i < state.Length; i++)
            {
                Hashtable values = new Hashtable();
                foreach (string key in Columns[i].ViewState.Keys)
                    values[key] = Columns[i].ViewState[key];
                state[i] = values;
            }
            return state;
        }

        protected override void LoadViewState(object savedState)
        {
            object[] state = (object[])savedState;
            for (int i = 0; i < state.Length; i++)
                foreach (DictionaryEntry entry in (Hashtable)state[i])
                    Columns[i].ViewState[(string)entry.Key] = entry.Value;
        }
    }

    [ParseChildren(true)]
    public class GridTableView
    {
        private readonly List<GridBoundColumn> columns = new List<GridBoundColumn>();

        public object DataSource { get; set; }
        public event EventHandler DataBound;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<GridBoundColumn> Columns { get { return columns; } }

        internal void OnDataBound()
        {
            if (DataBound != null)
                DataBound(this, EventArgs.Empty);
        }
    }

    public class GridBoundColumn
    {
        private readonly StateBag viewState = new StateBag();
        private string uniqueName;

        public string DataField { get; set; }
        public GridTableView Owner { get; internal set; }

        public string UniqueName
        {
            get { return uniqueName ?? DataField; }
            set { uniqueName = value; }
        }

        public string CurrentFilterValue
        {
            get { return (string)ViewState["CurrentFilterValue"] ?? ""; }
            set { ViewState["CurrentFilterValue"] = value; }
        }

        public GridKnownFunction CurrentFilterFunction
        {
            get { return (GridKnownFunction?)ViewState["CurrentFilterFunction"] ?? GridKnownFunction.NoFilter; }
            set { ViewState["CurrentFilterFunction"] = value; }
        }

        protected internal StateBag ViewState { get { return viewState; } }

        protected internal virtual void SetupFilterControls(TableCell cell)
        {
            // A text box and a plain button stand in for Telerik's filter box and filter menu
            // button.
            cell.Controls.Add(new TextBox());
            cell.Controls.Add(new Button());
        }

        protected internal virtual void SetCurrentFilterValueToControl(TableCell cell)
        {
            TextBox box = cell.Controls[0] as TextBox;
            if (box != null)
                box.Text = CurrentFilterValue;
        }

        protected internal virtual string GetCurrentFilterValueFromControl(TableCell cell)
        {
            return ((TextBox)cell.Controls[0]).Text;
        }
    }

    public class GridFilteringItem : TableRow, INamingContainer
    {
        public void FireCommandEvent(string commandName, object commandArgument)
        {
            RaiseBubbleEvent(this, new CommandEventArgs(commandName, commandArgument));
        }
    }
}
