<%@ Page Language="C#" %>
<%@ Register Assembly="ASP.Web.UI.PopupControl" Namespace="ASP.Web.UI.PopupControl" TagPrefix="ASPP" %>
<script runat="server">
    protected void btnShow_Click(object sender, EventArgs e) {
        pupMessage.ShowPopupWindow();
    }
    protected void pupMessage_CloseWindowClick(object sender, EventArgs e) {
        lblStatus.Text = "Popup closed";
    }
    protected void btnSend_Click(object sender, EventArgs e) {
        lblStatus.Text = "You typed: " + txtMessage.Text;
        pupMessage.HidePopupWindow();
    }
    protected override bool OnBubbleEvent(object source, EventArgs args) {
        CommandEventArgs command = args as CommandEventArgs;
        if (command != null && command.CommandName == "CloseClicked") {
            lblStatus.Text += ", command CloseClicked from " + command.CommandArgument;
        }
        return base.OnBubbleEvent(source, args);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>PopupPanel example</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Button ID="btnShow" runat="server" Text="Show popup" OnClick="btnShow_Click" />
        <asp:Label ID="lblStatus" runat="server" />
        <ASPP:PopupPanel ID="pupMessage" runat="server" HeaderText="Message" OnCloseWindowClick="pupMessage_CloseWindowClick">
            <PopupWindow>
                <ASPP:PopupWindow ID="PopupWindow1" runat="server">
                    <asp:TextBox ID="txtMessage" runat="server" />
                    <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
                </ASPP:PopupWindow>
            </PopupWindow>
        </ASPP:PopupPanel>
    </form>
</body>
</html>
