<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8">
    <title>Журнал документов</title>
</head>
<body>
<form id="form1" runat="server">
    <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged">
        <asp:ListItem>Входящие</asp:ListItem>
        <asp:ListItem>Исходящие</asp:ListItem>
        <asp:ListItem>Внутренние</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="DropDownList2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList2_SelectedIndexChanged"
        DataSourceID="SqlDataSource4" DataTextField="naim" DataValueField="naim" />
    <asp:DropDownList ID="DropDownList3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList3_SelectedIndexChanged">
        <asp:ListItem>Все</asp:ListItem>
        <asp:ListItem>Не исполненные</asp:ListItem>
        <asp:ListItem>На контроле</asp:ListItem>
        <asp:ListItem>Исполненные</asp:ListItem>
    </asp:DropDownList>
    <asp:Panel ID="Panel3" runat="server">
        <asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="nom" HeaderText="№" />
                <asp:BoundField DataField="datt" HeaderText="Дата" DataFormatString="{0:dd.MM.yyyy}" />
                <asp:BoundField DataField="dkk" HeaderText="Срок" DataFormatString="{0:dd.MM.yyyy}" />
                <asp:BoundField DataField="nmestonah" HeaderText="Номер" />
            </Columns>
        </asp:GridView>
        <asp:GridView ID="GridView2" runat="server" DataSourceID="SqlDataSource2" AutoGenerateColumns="false" Visible="false">
            <Columns>
                <asp:BoundField DataField="nomis" HeaderText="№" />
                <asp:BoundField DataField="datt" HeaderText="Дата" DataFormatString="{0:dd.MM.yyyy}" />
                <asp:BoundField DataField="dsk" HeaderText="Срок" DataFormatString="{0:dd.MM.yyyy}" />
                <asp:BoundField DataField="nmestonah" HeaderText="Номер" />
            </Columns>
        </asp:GridView>
        <asp:GridView ID="GridView3" runat="server" DataSourceID="SqlDataSource3" AutoGenerateColumns="false" Visible="false">
            <Columns>
                <asp:BoundField DataField="nomis" HeaderText="№" />
                <asp:BoundField DataField="datt" HeaderText="Дата" DataFormatString="{0:dd.MM.yyyy}" />
                <asp:BoundField DataField="dsk" HeaderText="Срок" DataFormatString="{0:dd.MM.yyyy}" />
                <asp:BoundField DataField="nmestonah" HeaderText="Номер" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="Panel4" runat="server" Visible="false" />
    <asp:Panel ID="Panel5" runat="server" Visible="false" />
    <asp:Panel ID="Panel6" runat="server" Visible="false" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ProviderName="Npgsql" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>" CancelSelectOnNullParameter="false"
        SelectCommand="SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dkk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dkk0, 'DD.MM.YYYY') END) AS dkk, (CASE WHEN  ( position('1' in nmestonah )>0 or position('2' in nmestonah )>0 or position('3' in nmestonah )>0 or position('4' in nmestonah )>0 or position('5' in nmestonah )>0 or position('6' in nmestonah )>0 or position('7' in nmestonah )>0 or position('8' in nmestonah )>0 or position('9' in nmestonah )>0 or position('0' in nmestonah )>0 ) THEN to_number(nmestonah, '9999999999') ELSE to_number('0', '9999999999') END) AS nmm FROM vx WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nom DESC">
        <SelectParameters>
            <asp:SessionParameter Name="bassa" SessionField="baas" />
            <asp:SessionParameter Name="uusa" SessionField="usverr" />
            <asp:SessionParameter Name="adda" SessionField="aad" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="SqlDataSource2" runat="server" ProviderName="Npgsql" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>" CancelSelectOnNullParameter="false"
        SelectCommand="SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  ( position('1' in nmestonah )>0 or position('2' in nmestonah )>0 or position('3' in nmestonah )>0 or position('4' in nmestonah )>0 or position('5' in nmestonah )>0 or position('6' in nmestonah )>0 or position('7' in nmestonah )>0 or position('8' in nmestonah )>0 or position('9' in nmestonah )>0 or position('0' in nmestonah )>0 ) THEN to_number(nmestonah, '9999999999') ELSE to_number('0', '9999999999') END) AS nmm FROM ish WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC">
        <SelectParameters>
            <asp:SessionParameter Name="bassa" SessionField="baas" />
            <asp:SessionParameter Name="uusa" SessionField="usverr" />
            <asp:SessionParameter Name="adda" SessionField="aad" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="SqlDataSource3" runat="server" ProviderName="Npgsql" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>" CancelSelectOnNullParameter="false"
        SelectCommand="SELECT *, (CASE WHEN  datt0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(datt0, 'DD.MM.YYYY') END) AS datt, (CASE WHEN  dsk0='' THEN to_date('01.01.1900', 'DD.MM.YYYY') ELSE to_date(dsk0, 'DD.MM.YYYY') END) AS dsk, (CASE WHEN  ( position('1' in nmestonah )>0 or position('2' in nmestonah )>0 or position('3' in nmestonah )>0 or position('4' in nmestonah )>0 or position('5' in nmestonah )>0 or position('6' in nmestonah )>0 or position('7' in nmestonah )>0 or position('8' in nmestonah )>0 or position('9' in nmestonah )>0 or position('0' in nmestonah )>0 ) THEN to_number(nmestonah, '9999999999') ELSE to_number('0', '9999999999') END) AS nmm FROM vnu WHERE org= @bassa and (pop1= @uusa or pop2= @uusa or pop3= @uusa or pop4= @uusa or pop5= @uusa or pop1= @adda or pop2= @adda or pop3= @adda or pop4= @adda or pop5= @adda) ORDER BY nomis DESC">
        <SelectParameters>
            <asp:SessionParameter Name="bassa" SessionField="baas" />
            <asp:SessionParameter Name="uusa" SessionField="usverr" />
            <asp:SessionParameter Name="adda" SessionField="aad" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:SqlDataSource ID="SqlDataSource4" runat="server" ProviderName="Npgsql" ConnectionString="<%$ ConnectionStrings:DefaultConnection %>"
        SelectCommand="SELECT naim FROM rekv ORDER BY nn" />
</form>
</body>
</html>
