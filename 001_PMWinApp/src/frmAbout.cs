/*
 * Builds a fixed About dialog whose labels are filled once, in the constructor, from the
 * application's own name and assembly version and from the identity fields of the shared data
 * instance. The dialog does not refresh if those fields change while it is open.
 */
namespace PMWinApp
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the application's name and version, and the identity that GetSettings read from the
    /// instrument.
    /// </summary>
    public class frmAbout : System.Windows.Forms.Form
    {
        private CData  m_myDataFactory;
        private CDataInstance  m_myData;

        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelInstrument;
        private System.Windows.Forms.Button btnOK;

        public frmAbout()
        {
            m_myDataFactory = new CData();
            // The identity strings are only as current as the last GetSettings call; before any
            // connect they show whatever the shared data holds.
            m_myData = m_myDataFactory.GetInstance();

            InitializeComponent();

            labelProduct.Text = Application.ProductName;
            labelVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            labelInstrument.Text = "Model: " + m_myData.m_strModel +
                "\r\nFirmware Version: " + m_myData.m_strFWVersion +
                "\r\nFirmware Date: " + m_myData.m_strFWDate +
                "\r\nSerial Number: " + m_myData.m_strSerialNumber;
        }

        private void InitializeComponent()
        {
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelInstrument = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
        // 
        // labelProduct
        // 
            this.labelProduct.Location = new System.Drawing.Point(12, 12);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(360, 20);
            this.labelProduct.TabIndex = 0;
        // 
        // labelVersion
        // 
            this.labelVersion.Location = new System.Drawing.Point(12, 36);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(360, 20);
            this.labelVersion.TabIndex = 1;
        // 
        // labelInstrument
        // 
            this.labelInstrument.Location = new System.Drawing.Point(12, 68);
            this.labelInstrument.Name = "labelInstrument";
            this.labelInstrument.Size = new System.Drawing.Size(360, 80);
            this.labelInstrument.TabIndex = 2;
        // 
        // btnOK
        // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(292, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 29);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        // 
        // frmAbout
        // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(384, 197);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelInstrument);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}
