<%@ Page Language="C#" CodeFile="Default.aspx.cs" Inherits="DefaultPage" %>
<%@ Register TagPrefix="awe" Namespace="Omu.AwesomeWebForms" Assembly="Omu.AwesomeWebForms" %>
<!DOCTYPE html>
<html>
<head><title>Web Forms helpers</title></head>
<body>
    <form id="form1" runat="server">
        <%= this.Awe().InitAwe() %>
        <awe:Ocon ID="Name" runat="server" OnValueChanged="Changed" />
        <awe:Ocon ID="Date" runat="server" OnValueChanged="Changed" />
        <awe:Ocon ID="Time" runat="server" OnValueChanged="Changed" />
        <awe:Ocon ID="Meal" runat="server" OnValueChanged="Changed" />
        <awe:Ocon ID="Meals" runat="server" OnValueChanged="Changed" />
        <%= this.Awe().CheckBox("Vegan") %>
        <%= this.Awe().InitPopup().Name("Details").Url("Meals.ashx?details=1") %>
        <%= this.Awe().Button().Text("Details").OnClick(this.Awe().OpenPopup("Details")) %>
        <asp:Button ID="Save" runat="server" Text="Save" />
        <asp:Label ID="Log" runat="server" EnableViewState="false" />
    </form>
</body>
</html>
