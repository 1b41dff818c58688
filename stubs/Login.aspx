<%-- Stand-in for the sign-in service: no password, no account check. It starts the session
     afresh, keeps the typed login9 name in Session["usverr"] and goes to Default.aspx. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Enter_Click(object sender, EventArgs e)
    {
        Session.Clear();
        Session["usverr"] = UserName.Text;
        Response.Redirect("~/Default.aspx");
    }
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8"><title>Вход</title></head>
<body>
<form id="form1" runat="server">
    <asp:TextBox ID="UserName" runat="server" />
    <asp:Button ID="Enter" runat="server" Text="Войти" OnClick="Enter_Click" />
</form>
</body>
</html>
