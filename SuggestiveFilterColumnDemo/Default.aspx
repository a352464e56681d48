<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="SuggestiveFilterColumnDemo._Default" %>
<%@ Register Assembly="Telerik.Web.UI" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<%@ Register Assembly="TelerikWebUICustomExtensions" Namespace="Telerik.Web.UI.CustomExtensions" TagPrefix="custom" %>
<!DOCTYPE html>
<html>
<head>
    <title>Suggestive filter column demo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadGrid ID="RadGrid1" runat="server" AllowFilteringByColumn="true" OnNeedDataSource="RadGrid1_NeedDataSource">
            <MasterTableView>
                <Columns>
                    <custom:SuggestiveFilteringColumn DataField="CustomerName" />
                    <custom:SuggestiveFilteringColumn DataField="Country" />
                    <custom:SuggestiveFilteringColumn DataField="AccountNumber" />
                    <custom:SuggestiveFilteringColumn DataField="OrderDate" />
                </Columns>
            </MasterTableView>
        </telerik:RadGrid>
    </form>
</body>
</html>
