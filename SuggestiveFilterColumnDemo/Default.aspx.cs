/*
 * Fills the page's grid with an in-memory list of sales records. RadGrid1_NeedDataSource gives the
 * grid the list built by GetCustomers. That list has eighteen SalesInfo records that cycle through
 * three name and account pairs, with order dates set relative to the current time; four of them
 * have UK as the country. GetCustomersDT copies the same records into a DataTable with matching
 * column names and types. Page_Load is empty, so the grid gets its data only when it raises its
 * data-source event.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data;

namespace SuggestiveFilterColumnDemo
{
    public partial class _Default : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The sender is the grid itself, so the cast lets this handler serve any RadGrid wired to
        /// it. DataBind is not called here; the grid binds to the data once the event returns.
        /// </summary>
        protected void RadGrid1_NeedDataSource(object source, GridNeedDataSourceEventArgs e)
        {
            ((RadGrid)source).DataSource = GetCustomers();
        }

        /// <summary>
        /// Builds a new list on every call and reads DateTime.Now for each record, so two calls can
        /// give slightly different order times. Identical customer, country and account
        /// combinations appear more than once.
        /// </summary>
        public List<SalesInfo> GetCustomers()
        {
            List<SalesInfo> list = new List<SalesInfo>();
            
            // SalesInfo is a struct, so list.Add stores a copy. Each later "si = new SalesInfo()"
            // starts from default fields: null strings and DateTime.MinValue. Changing si after
            // Add never alters a record already in the list.
            SalesInfo si = new SalesInfo();

            si.CustomerName = "Some Guy";
            si.Country = "USA";
            si.AccountNumber = "K12343566";
            // Now includes the time of day. The records dated -4 and -24 days keep roughly that
            // same time, so a date filter that compares full timestamps needs to allow for it.
            si.OrderDate = System.DateTime.Now;
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Lady";
            si.Country = "USA";
            si.AccountNumber = "w324234234";
            si.OrderDate = System.DateTime.Now.AddDays(-4);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Ricky Ricardo";
            si.Country = "USA";
            si.AccountNumber = "B234234234";
            si.OrderDate = System.DateTime.Now.AddDays(-24);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Guy";
            si.Country = "UK";
            si.AccountNumber = "K12343566";
            si.OrderDate = System.DateTime.Now;
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Lady";
            si.Country = "USA";
            si.AccountNumber = "w324234234";
            si.OrderDate = System.DateTime.Now.AddDays(-4);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Ricky Ricardo";
            si.Country = "USA";
            si.AccountNumber = "B234234234";
            si.OrderDate = System.DateTime.Now.AddDays(-24);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Guy";
            si.Country = "USA";
            si.AccountNumber = "K12343566";
            si.OrderDate = System.DateTime.Now;
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Lady";
            si.Country = "USA";
            si.AccountNumber = "w324234234";
            si.OrderDate = System.DateTime.Now.AddDays(-4);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Ricky Ricardo";
            si.Country = "UK";
            si.AccountNumber = "B234234234";
            si.OrderDate = System.DateTime.Now.AddDays(-24);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Guy";
            si.Country = "USA";
            si.AccountNumber = "K12343566";
            si.OrderDate = System.DateTime.Now;
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Lady";
            si.Country = "UK";
            si.AccountNumber = "w324234234";
            si.OrderDate = System.DateTime.Now.AddDays(-4);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Ricky Ricardo";
            si.Country = "USA";
            si.AccountNumber = "B234234234";
            si.OrderDate = System.DateTime.Now.AddDays(-24);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Guy";
            si.Country = "USA";
            si.AccountNumber = "K12343566";
            si.OrderDate = System.DateTime.Now;
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Lady";
            si.Country = "USA";
            si.AccountNumber = "w324234234";
            si.OrderDate = System.DateTime.Now.AddDays(-4);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Ricky Ricardo";
            si.Country = "UK";
            si.AccountNumber = "B234234234";
            si.OrderDate = System.DateTime.Now.AddDays(-24);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Guy";
            si.Country = "USA";
            si.AccountNumber = "K12343566";
            si.OrderDate = System.DateTime.Now;
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Some Lady";
            si.Country = "USA";
            si.AccountNumber = "w324234234";
            si.OrderDate = System.DateTime.Now.AddDays(-4);
            list.Add(si);


            si = new SalesInfo();

            si.CustomerName = "Ricky Ricardo";
            si.Country = "USA";
            si.AccountNumber = "B234234234";
            si.OrderDate = System.DateTime.Now.AddDays(-24);
            list.Add(si);

            return list;
        }

        /// <summary>
        /// Gives the same data in tabular form for consumers that need a DataTable instead of a
        /// list of objects.
        /// </summary>
        public DataTable GetCustomersDT()
        {
            // The column order set here must match the indexes 0 to 3 used when the rows are
            // filled below. Typing OrderDate as DateTime keeps date sorting and comparison in the
            // table.
            DataTable dt = new DataTable();
            dt.Columns.Add("CustomerName", typeof(string));
            dt.Columns.Add("Country", typeof(string));
            dt.Columns.Add("AccountNumber", typeof(string));
            dt.Columns.Add("OrderDate", typeof(DateTime));

            DataRow r;

            // Calls GetCustomers again rather than reusing an earlier list, so the rows get fresh
            // Now-based dates.
            foreach (SalesInfo si in GetCustomers())
            {
                r = dt.NewRow();

                r[0] = si.CustomerName;
                r[1] = si.Country;
                r[2] = si.AccountNumber;
                r[3] = si.OrderDate;

                // NewRow only creates a row that uses this table's schema. The row is not part of
                // the table until it is added here.
                dt.Rows.Add(r);
            }

            return dt;
        }

    }

    /// <summary>
    /// A value type: copies are independent, and a default SalesInfo has null strings and
    /// DateTime.MinValue as its order date.
    /// </summary>
    public struct SalesInfo
    {
        private string _customerName;
        private string _accountNumber;
        private DateTime _orderDate;
        private string _country;

        /// <summary>
        /// Backed by _customerName; the property name, not the field, is what the grid and the data
        /// table column bind to.
        /// </summary>
        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
            set { _accountNumber = value; }
        }

        /// <summary>
        /// The only non-string field. The grid and the DataTable treat it as a date, not as text.
        /// </summary>
        public DateTime OrderDate
        {
            get { return _orderDate; }
            set { _orderDate = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }


    }
}
