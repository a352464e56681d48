// Stand-in for the commercial Telerik.Web.UI combo box, which no registry serves: only the members
// this project calls. A text input whose suggestions load on demand by an ASP.NET client callback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Empty in this stub, so a handler cannot read the typed text; Telerik's event args carry it
    /// in Text.
    /// </summary>
    public class RadComboBoxItemsRequestedEventArgs : EventArgs { }

    public delegate void RadComboBoxItemsRequestedEventHandler(object o, RadComboBoxItemsRequestedEventArgs e);

    public class RadComboBoxSelectedIndexChangedEventArgs : EventArgs { }

    public delegate void RadComboBoxSelectedIndexChangedEventHandler(object o, RadComboBoxSelectedIndexChangedEventArgs e);

    public class RadComboBox : Control, IPostBackDataHandler, ICallbackEventHandler
    {
        private const string FillScript = "function RadComboBox_Fill(result, id) { var list = document.getElementById(id + '_list'); list.innerHTML = '';"
            + " result.split('\\n').forEach(function (text) { var option = document.createElement('option'); option.value = text; list.appendChild(option); }); }";
        private readonly List<string> items = new List<string>();

        public string Text { get; set; } = "";
        public object DataSource { get; set; }
        /// <summary>
        /// ShowToggleImage, Skin, MarkFirstMatch and Height are only stored here and Render ignores
        /// them, while Telerik's control uses them in its output.
        /// </summary>
        public bool ShowToggleImage { get; set; }
        public string Skin { get; set; }
        public bool EnableLoadOnDemand { get; set; }
        public bool AutoPostBack { get; set; }
        public bool MarkFirstMatch { get; set; }
        // The drop-down's height; the input keeps its own.
        public Unit Height { get; set; }
        public event RadComboBoxItemsRequestedEventHandler ItemsRequested;
        public event RadComboBoxSelectedIndexChangedEventHandler SelectedIndexChanged;

        public override void DataBind()
        {
            items.Clear();
            foreach (object item in (IEnumerable)DataSource)
                items.Add(item.ToString());
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptBlock(typeof(RadComboBox), "Fill", FillScript, true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            writer.AddAttribute("list", ClientID + "_list");
            writer.AddAttribute(HtmlTextWriterAttribute.AutoComplete, "off");
            if (EnableLoadOnDemand)
            {
                string callback = Page.ClientScript.GetCallbackEventReference(this, "this.value", "RadComboBox_Fill", "this.id", true);
                writer.AddAttribute("onfocus", callback);
                writer.AddAttribute("oninput", callback);
            }
            if (AutoPostBack)
                writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, ""));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_list");
            writer.RenderBeginTag("datalist");
            writer.RenderEndTag();
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string text = postCollection[postDataKey];
            if (text == null || text == Text)
                return false;
            Text = text;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, new RadComboBoxSelectedIndexChangedEventArgs());
        }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            if (ItemsRequested != null)
                ItemsRequested(this, new RadComboBoxItemsRequestedEventArgs());
        }

        string ICallbackEventHandler.GetCallbackResult()
        {
            // Returns every bound item whatever was typed, because the callback argument is
            // ignored; Telerik sends only the items that the ItemsRequested handler added.
            return string.Join("\n", items);
        }
    }
}
