<%@ Page Language="C#" %>
<%@ Import Namespace="Welririx.Billing" %>
<%@ Import Namespace="Welririx.Core" %>
<script runat="server">
    private DonationSetupApplet m_Applet;

    protected void Page_Load(object sender, EventArgs e)
    {
        m_Applet = Session["DonationSetupApplet"] as DonationSetupApplet;
        if (!IsPostBack)
        {
            if (m_Applet != null)
            {
                m_Applet.Close();
            }
            m_Applet = new DonationSetupApplet();
            m_Applet.CurrentUser = new User(System.Web.Configuration.WebConfigurationManager.AppSettings["AccessIds"]);
            Session["DonationSetupApplet"] = m_Applet;
            Messages.Text = m_Applet.Open().Message;
        }
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        Messages.Text = m_Applet.DefaultSaveRule().Message;
    }

    protected void Page_PreRender(object sender, EventArgs e)
    {
        View.Visible = m_Applet.ViewPage != null;
        Heading.Text = m_Applet.ViewTabTitle;
        IDonationSetup donation = m_Applet.CompList.GetByID("DonationSetup") as IDonationSetup;
        Key.Text = donation == null ? String.Empty : donation.DonationSetupKey.ToString();
    }
</script>
<html>
<body>
    <form runat="server">
        <asp:Panel ID="View" runat="server">
            <h1><asp:Literal ID="Heading" runat="server" /></h1>
            <p>Donation setup key: <asp:Literal ID="Key" runat="server" /></p>
            <asp:Button ID="Save" runat="server" Text="Save" OnClick="Save_Click" />
        </asp:Panel>
        <p><asp:Label ID="Messages" runat="server" /></p>
    </form>
</body>
</html>
