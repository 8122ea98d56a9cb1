/*
 * Presents an editing dialog over the shared data instance. The constructor copies the current
 * settings into the controls, and OK copies them back, then sends brightness and each channel's
 * wavelength, units and mode through the shared comm instance. The stored model index decides how
 * each command is spelled. GetSettings must therefore have run before the dialog opens, so that
 * the lists, indexes and model agree with the instrument.
 */
namespace PMWinApp
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the settings that GetSettings read into the shared data. OK stores the changes there
    /// and sends them to the instrument in the forms GetSettings queries them; Cancel changes
    /// nothing. Channel B is offered on dual-channel models only.
    /// </summary>
    public class frmOptions : System.Windows.Forms.Form
    {
        private CInstrumentComm  m_myCommFactory;
        private CInstrumentCommInstance  m_myComm;

        private CData  m_myDataFactory;
        private CDataInstance  m_myData;

        private System.Windows.Forms.Label labelBrightness;
        private System.Windows.Forms.NumericUpDown numBrightness;
        private System.Windows.Forms.GroupBox groupCh1;
        private System.Windows.Forms.Label labelCh1Wavelength;
        private System.Windows.Forms.NumericUpDown numCh1Wavelength;
        private System.Windows.Forms.ComboBox comboCh1Units;
        private System.Windows.Forms.ComboBox comboCh1Mode;
        private System.Windows.Forms.GroupBox groupCh2;
        private System.Windows.Forms.Label labelCh2Wavelength;
        private System.Windows.Forms.NumericUpDown numCh2Wavelength;
        private System.Windows.Forms.ComboBox comboCh2Units;
        private System.Windows.Forms.ComboBox comboCh2Mode;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public frmOptions()
        {
            m_myCommFactory = new CInstrumentComm();
            m_myComm = m_myCommFactory.GetInstance();

            m_myDataFactory = new CData();
            m_myData = m_myDataFactory.GetInstance();

            // The controls exist only after InitializeComponent, so it must run before the values
            // below are loaded.
            InitializeComponent();

            // NumericUpDown throws if a value lies outside its range, so the stored brightness
            // must be within 0..7 and the wavelengths within 0..99999.
            numBrightness.Value = m_myData.m_nBrightness;
            numCh1Wavelength.Value = m_myData.m_dCh1Wavelength;
            comboCh1Units.Items.AddRange(m_myData.m_Ch1Units);
            // The list is filled before SelectedIndex is set; an index beyond the list's length
            // would throw here.
            comboCh1Units.SelectedIndex = m_myData.m_nCh1UnitsIndex;
            comboCh1Mode.Items.AddRange(m_myData.m_Ch1Mode);
            comboCh1Mode.SelectedIndex = m_myData.m_nCh1ModeIndex;

            groupCh2.Enabled = m_myData.m_bDualChannel;
            // Channel B controls are filled even when their group is disabled, so the data must
            // hold non-null channel 2 lists on single-channel models too.
            numCh2Wavelength.Value = m_myData.m_dCh2Wavelength;
            comboCh2Units.Items.AddRange(m_myData.m_Ch2Units);
            comboCh2Units.SelectedIndex = m_myData.m_nCh2UnitsIndex;
            comboCh2Mode.Items.AddRange(m_myData.m_Ch2Mode);
            comboCh2Mode.SelectedIndex = m_myData.m_nCh2ModeIndex;
        }

        private void InitializeComponent()
        {
            this.labelBrightness = new System.Windows.Forms.Label();
            this.numBrightness = new System.Windows.Forms.NumericUpDown();
            this.groupCh1 = new System.Windows.Forms.GroupBox();
            this.labelCh1Wavelength = new System.Windows.Forms.Label();
            this.numCh1Wavelength = new System.Windows.Forms.NumericUpDown();
            this.comboCh1Units = new System.Windows.Forms.ComboBox();
            this.comboCh1Mode = new System.Windows.Forms.ComboBox();
            this.groupCh2 = new System.Windows.Forms.GroupBox();
            this.labelCh2Wavelength = new System.Windows.Forms.Label();
            this.numCh2Wavelength = new System.Windows.Forms.NumericUpDown();
            this.comboCh2Units = new System.Windows.Forms.ComboBox();
            this.comboCh2Mode = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCh1Wavelength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCh2Wavelength)).BeginInit();
            this.groupCh1.SuspendLayout();
            this.groupCh2.SuspendLayout();
            this.SuspendLayout();
        // 
        // labelBrightness
        // 
            this.labelBrightness.Location = new System.Drawing.Point(12, 14);
            this.labelBrightness.Name = "labelBrightness";
            this.labelBrightness.Size = new System.Drawing.Size(140, 20);
            this.labelBrightness.Text = "Display Brightness";
        // 
        // numBrightness
        // 
            this.numBrightness.Location = new System.Drawing.Point(160, 12);
            this.numBrightness.Maximum = 7;
            this.numBrightness.Name = "numBrightness";
            this.numBrightness.Size = new System.Drawing.Size(60, 20);
            this.numBrightness.TabIndex = 0;
        // 
        // groupCh1
        // 
            this.groupCh1.Controls.Add(this.labelCh1Wavelength);
            this.groupCh1.Controls.Add(this.numCh1Wavelength);
            this.groupCh1.Controls.Add(this.comboCh1Units);
            this.groupCh1.Controls.Add(this.comboCh1Mode);
            this.groupCh1.Location = new System.Drawing.Point(12, 44);
            this.groupCh1.Name = "groupCh1";
            this.groupCh1.Size = new System.Drawing.Size(200, 130);
            this.groupCh1.TabIndex = 1;
            this.groupCh1.Text = "Channel A";
        // 
        // labelCh1Wavelength
        // 
            this.labelCh1Wavelength.Location = new System.Drawing.Point(10, 24);
            this.labelCh1Wavelength.Name = "labelCh1Wavelength";
            this.labelCh1Wavelength.Size = new System.Drawing.Size(100, 20);
            this.labelCh1Wavelength.Text = "Wavelength (nm)";
        // 
        // numCh1Wavelength
        // 
            this.numCh1Wavelength.Location = new System.Drawing.Point(110, 22);
            this.numCh1Wavelength.Maximum = 99999;
            this.numCh1Wavelength.Name = "numCh1Wavelength";
            this.numCh1Wavelength.Size = new System.Drawing.Size(80, 20);
            this.numCh1Wavelength.TabIndex = 0;
        // 
        // comboCh1Units
        // 
            this.comboCh1Units.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCh1Units.Location = new System.Drawing.Point(10, 56);
            this.comboCh1Units.Name = "comboCh1Units";
            this.comboCh1Units.Size = new System.Drawing.Size(180, 21);
            this.comboCh1Units.TabIndex = 1;
        // 
        // comboCh1Mode
        // 
            this.comboCh1Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCh1Mode.Location = new System.Drawing.Point(10, 92);
            this.comboCh1Mode.Name = "comboCh1Mode";
            this.comboCh1Mode.Size = new System.Drawing.Size(180, 21);
            this.comboCh1Mode.TabIndex = 2;
        // 
        // groupCh2
        // 
            this.groupCh2.Controls.Add(this.labelCh2Wavelength);
            this.groupCh2.Controls.Add(this.numCh2Wavelength);
            this.groupCh2.Controls.Add(this.comboCh2Units);
            this.groupCh2.Controls.Add(this.comboCh2Mode);
            this.groupCh2.Location = new System.Drawing.Point(222, 44);
            this.groupCh2.Name = "groupCh2";
            this.groupCh2.Size = new System.Drawing.Size(200, 130);
            this.groupCh2.TabIndex = 2;
            this.groupCh2.Text = "Channel B";
        // 
        // labelCh2Wavelength
        // 
            this.labelCh2Wavelength.Location = new System.Drawing.Point(10, 24);
            this.labelCh2Wavelength.Name = "labelCh2Wavelength";
            this.labelCh2Wavelength.Size = new System.Drawing.Size(100, 20);
            this.labelCh2Wavelength.Text = "Wavelength (nm)";
        // 
        // numCh2Wavelength
        // 
            this.numCh2Wavelength.Location = new System.Drawing.Point(110, 22);
            this.numCh2Wavelength.Maximum = 99999;
            this.numCh2Wavelength.Name = "numCh2Wavelength";
            this.numCh2Wavelength.Size = new System.Drawing.Size(80, 20);
            this.numCh2Wavelength.TabIndex = 0;
        // 
        // comboCh2Units
        // 
            this.comboCh2Units.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCh2Units.Location = new System.Drawing.Point(10, 56);
            this.comboCh2Units.Name = "comboCh2Units";
            this.comboCh2Units.Size = new System.Drawing.Size(180, 21);
            this.comboCh2Units.TabIndex = 1;
        // 
        // comboCh2Mode
        // 
            this.comboCh2Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCh2Mode.Location = new System.Drawing.Point(10, 92);
            this.comboCh2Mode.Name = "comboCh2Mode";
            this.comboCh2Mode.Size = new System.Drawing.Size(180, 21);
            this.comboCh2Mode.TabIndex = 2;
        // 
        // btnOK
        // 
            this.btnOK.Location = new System.Drawing.Point(256, 184);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 29);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        // 
        // btnCancel
        // 
            this.btnCancel.Location = new System.Drawing.Point(342, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 29);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // frmOptions
        // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 225);
            this.Controls.Add(this.labelBrightness);
            this.Controls.Add(this.numBrightness);
            this.Controls.Add(this.groupCh1);
            this.Controls.Add(this.groupCh2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.numBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCh1Wavelength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCh2Wavelength)).EndInit();
            this.groupCh1.ResumeLayout(false);
            this.groupCh2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stores each setting as GetSettings does and sends it with the value in place of the
        /// query's '?'. The 1830C takes brightness on its 0..100 scale and names a channel "1,n".
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Example: brightness 2 on the 1830C sends BRIGHT 29, since 2 × 14.286 = 28.572 rounds
            // to 29; brightness 7 maps to 100.
            bool b1830C = (m_myData.m_nModel == (int) EnumModels.NEW1830C);

            m_myData.m_nBrightness = (int) numBrightness.Value;
            if (b1830C)
                m_myComm.SendCmd("BRIGHT " + Convert.ToInt32(m_myData.m_nBrightness * 14.286).ToString());
            else
                m_myComm.SendCmd("DISP:BRIGHT " + m_myData.m_nBrightness.ToString());

            m_myData.m_dCh1Wavelength = numCh1Wavelength.Value;
            m_myData.m_nCh1UnitsIndex = comboCh1Units.SelectedIndex;
            // The suffix is the text of the chosen units entry, read from the same list that
            // filled the combo, so that index and text line up.
            m_myData.m_strCh1UnitsSuffix = m_myData.m_Ch1Units.GetValue(m_myData.m_nCh1UnitsIndex).ToString();
            m_myData.m_nCh1ModeIndex = comboCh1Mode.SelectedIndex;
            // SetMode updates the shared data first; SendChannel converts the index for the wire
            // separately.
            m_myData.SetMode((int)EnumChannelIndex.Channel1Index, m_myData.m_nCh1ModeIndex);
            SendChannel(b1830C ? "1,1" : "1", m_myData.m_dCh1Wavelength, m_myData.m_nCh1UnitsIndex, m_myData.m_nCh1ModeIndex);

            // On single-channel models, channel 2 edits are neither stored nor sent.
            if (m_myData.m_bDualChannel)
            {
                m_myData.m_dCh2Wavelength = numCh2Wavelength.Value;
                m_myData.m_nCh2UnitsIndex = comboCh2Units.SelectedIndex;
                m_myData.m_strCh2UnitsSuffix = m_myData.m_Ch2Units.GetValue(m_myData.m_nCh2UnitsIndex).ToString();
                m_myData.m_nCh2ModeIndex = comboCh2Mode.SelectedIndex;
                m_myData.SetMode((int)EnumChannelIndex.Channel2Index, m_myData.m_nCh2ModeIndex);
                SendChannel(b1830C ? "1,2" : "2", m_myData.m_dCh2Wavelength, m_myData.m_nCh2UnitsIndex, m_myData.m_nCh2ModeIndex);
            }

            // Close runs only after every command has been handed to SendCmd.
            this.Close();
        }

        /// <summary>
        /// GetSettings stores the instrument's mode number plus one, and on the 1815 also folds
        /// the modes above WL1811C and ATTENUATION down; this undoes both.
        /// </summary>
        private void SendChannel(string strChannel, decimal dWavelength, int nUnitsIndex, int nModeIndex)
        {
            // Example on the 1815: an index of 5 or above gets 3 added, so 5 sends mode 7. Index 4
            // becomes 5 and sends 4. Index 3 and below are unchanged, so 3 sends 2.
            int nMode = nModeIndex;
            if (m_myData.m_nModel == (int) EnumModels.NEW1815)
            {
                if (nModeIndex >= (int) EnumMode1811C.ATTENUATION)
                    nMode = nModeIndex + 3;
                else if (nModeIndex > (int) EnumMode1811C.WL1811C)
                    nMode = nModeIndex + 1;
            }

            // Each command reselects the channel first, so it stands alone whichever channel the
            // instrument had selected.
            m_myComm.SendCmd("PM:CHAN " + strChannel + ";PM:LAMBDA " + dWavelength.ToString());
            m_myComm.SendCmd("PM:CHAN " + strChannel + ";PM:UNITS " + nUnitsIndex.ToString());
            // Subtracting one removes the offset that GetSettings added, so combo index 2 sends
            // PM:MODE 1.
            m_myComm.SendCmd("PM:CHAN " + strChannel + ";PM:MODE " + (nMode - 1).ToString());
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}
