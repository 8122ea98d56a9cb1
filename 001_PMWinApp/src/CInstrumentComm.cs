/*
 * Talks to power meters over USB through native usbdll.dll calls, using one shared
 * CInstrumentCommInstance handed out by CInstrumentComm. Connect initializes the driver, fills the
 * found-instrument tables, sends a beep and marks the link up. SendCmd and ReadResp then exchange
 * ASCII text with the connected device, and any negative driver result drops the link. Each public
 * operation that touches the link locks the instance with Monitor, which is reentrant, so Connect,
 * ChangeAddress and Disconnect can call SendCmd while holding the lock. Sent commands and
 * responses are appended to a log file whose size is capped.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace PMWinApp
{
  //----------------------------------------------------
  // This is a factory class, since it is a singleton.
  // There can only be one CInstrumentComm. 

  public class CInstrumentComm
  {
    /// <summary>
    /// Follows the same once-only pattern as CData: the static flag, not the field, decides whether
    /// a new instance is built.
    /// </summary>
    static CInstrumentCommInstance m_Instance;
    public static bool m_bCreated = false;

    public CInstrumentComm()
    {
      m_Instance = GetInstance();
    }

    ~CInstrumentComm()
    {
    }


    public CInstrumentCommInstance GetInstance()
    {
      if (m_bCreated == false)
      {
        m_Instance = new CInstrumentCommInstance();
        m_bCreated = true;
      }

      return m_Instance;
    }

  }//Class


  //----------------------------------------------------
  public class CInstrumentCommInstance
  {
    //--------- usbdll.dll entry points -------------

    const int MAX_USB_INSTRUMENTS = 32;
    /// <summary>
    /// Product id passed to newp_usb_init_product before each instrument list is read.
    /// </summary>
    const int m_knProductId = 0xCEC7;
    [DllImport("usbdll.dll")]
    public static extern int newp_usb_init_system();

    [DllImport("usbdll.dll")]
    public static extern int newp_usb_init_product(int productId);

    [DllImport("usbdll.dll")]
    public static extern int newp_usb_send_ascii(int DeviceID, [MarshalAs(UnmanagedType.LPStr)]String Command, int Length);

    [DllImport("usbdll.dll")]
    public static extern int newp_usb_get_ascii(int DeviceID,
          [MarshalAs(UnmanagedType.LPStr)] StringBuilder Buffer, int Length, ref UInt32 BytesRead);

    [DllImport("usbdll.dll")]
    public static extern int newp_usb_get_device_info([MarshalAs(UnmanagedType.LPStr)] StringBuilder Buffer);

    [DllImport("usbdll.dll")]
    public static extern int newp_usb_uninit_system();


    /// <summary>
    /// Receives the first element of each found-instrument array and the found count by reference;
    /// each array holds MAX_USB_INSTRUMENTS entries.
    /// </summary>
    [DllImport("usbdll.dll")]
    static extern Int32 GetInstrumentList(ref Int32 arInstruments, ref Int32 arInstrumentsModel, ref Int32 arInstrumentsSN, ref Int32 nArraySize);
    //----------------------------------------------------------------------------------

    private int m_nAddress = 1;
    /// <summary>
    /// Gate for SendCmd and ReadResp: both return -1 at once while it is false.
    /// </summary>
    private bool m_bConnected = false;

    public bool m_bShowMessages = false;
    private bool m_bLogToFile = false;
    /// <summary>
    /// Set only during AutoConnect; it stops SendCmd from calling Disconnect after a failed send
    /// and lets Connect skip a repeated driver init.
    /// </summary>
    private bool m_bAutodetecting = false;
    private bool m_bAutoFindInitialized = false;

    /// <summary>
    /// Chooses which address-change command ChangeAddress sends; Connect sets it from the model
    /// value of the connected device.
    /// </summary>
    private bool m_b2935Family = true;

    /// <summary>
    /// Parallel tables: entry x gives a found device id, its model value and its serial; -1 marks
    /// an unused slot.
    /// </summary>
    public int[] m_iInstrumentsFound = new int[MAX_USB_INSTRUMENTS];
    public int[] m_iInstrumentsFoundModel = new int[MAX_USB_INSTRUMENTS];
    public int[] m_iInstrumentsFoundSN = new int[MAX_USB_INSTRUMENTS];
    public int m_nInstrFound;    

    public CInstrumentCommInstance()
    {
      for (int count = 0; count < MAX_USB_INSTRUMENTS; count++)
      {
        m_iInstrumentsFound[count] = -1;
        m_iInstrumentsFoundModel[count] = -1;
        m_iInstrumentsFoundSN[count] = -1;
      }
    }

    /// <summary>
    /// Sends text to DeviceID under the lock. A negative driver result clears m_bConnected before
    /// Disconnect runs, so Disconnect takes its failure branch, which logs and shows a message box;
    /// during autodetection that call is skipped. A successful send is logged. The 10 ms busy wait
    /// runs while the lock is still held, which spaces out back-to-back commands.
    /// </summary>
    public int SendCmd(int DeviceID, string command)
    {

      Monitor.Enter(this);

      if (!m_bConnected)
      {
        Monitor.Exit(this);
        return -1;
      }

      int nRet = 0;

      nRet = newp_usb_send_ascii(DeviceID, command, command.Length);

      if (nRet < 0)
      {
        m_bConnected = false;
        if (!m_bAutodetecting)
        {
          Disconnect();
        }
      }
      else
      {
        WriteLog(command);
      }
      Delay(10);
      Monitor.Pulse(this);
      Monitor.Exit(this);
      return nRet;
    }

    public int SendCmd(string command)
    {
      return SendCmd(m_nAddress, command);
    }



    /// <summary>
    /// Spins on the clock instead of sleeping, so the thread stays busy for the whole delay.
    /// </summary>
    private void Delay(int nTime_ms)
    {
      DateTime sTime;
      sTime = DateTime.Now.AddMilliseconds(nTime_ms);

      do
      {
      } while (DateTime.Now < sTime);
    }


    /// <summary>
    /// Polls the connected address up to 4 times, waiting 10 ms before each read of up to 64
    /// characters, and treats a one-byte read as empty. The response is replaced only when more
    /// than 2 bytes arrive, cut at the first NUL, CR or LF: "1.23E-3\r\n" gives "1.23E-3".
    /// Otherwise response keeps the caller's value. A negative result drops the link.
    /// </summary>
    public int ReadResp(ref string response)
    {
      Monitor.Enter(this);

      if (!m_bConnected)
      {
        Monitor.Exit(this);
        return -1;
      }

      UInt32 dwCount = 0;
      StringBuilder sResponse = new StringBuilder(100);
      int nRet = 0;
      int nEmptyCount = 0;
      int nIndex = 0;

      do
      {
        Delay(10);
        ++nEmptyCount;
        nRet = newp_usb_get_ascii(m_nAddress, sResponse, 64, ref dwCount);

        if (dwCount == 1)
        {
          dwCount = 0;
          WriteLog("Empty message recieved and ignored. ======================");
        }

      } while ((dwCount < 2) && nEmptyCount < 4);

      if (dwCount > 2)
      {
        // we got a good reply
        // just get the bytes up until the CR (and throw away the rest of the array
        for (nIndex = 0; nIndex < dwCount; ++nIndex)
        {
          // Scan along the array for the first occurence of CR or NULL
          if (sResponse[nIndex].Equals('\0')) break;
          if (sResponse[nIndex].Equals('\r')) break;
          if (sResponse[nIndex].Equals('\n')) break;
        }
        response = sResponse.ToString(0, nIndex);  //The returned response
      }

      if (nRet < 0)
      {
        m_bConnected = false;
        Disconnect();
      }
      else
      {
        WriteLog("Response = \"" + response + "\" nRet= " + nRet + ", count= " + dwCount);
      }

      Monitor.Pulse(this);
      Monitor.Exit(this);
      return nRet;
    }


    //---------------------------------------------------------
    //---------------------------------------------------------
    public int Initialize()
    {
      // Initializes the driver for the product id and, if that succeeds, refreshes the
      // found-instrument tables; returns the driver result.
      Monitor.Enter(this);

      int nRet = 0;
      nRet = newp_usb_init_product(m_knProductId);
      if (nRet >= 0)
      {
        GetInstrumentList(ref m_iInstrumentsFound[0], ref m_iInstrumentsFoundModel[0], ref m_iInstrumentsFoundSN[0], ref m_nInstrFound);
      }

      Monitor.Pulse(this);
      Monitor.Exit(this);

      return nRet;
    }


    public bool Create()
    {
      return true;
    }

    public int Address
    {
      get { return m_nAddress; }
    }

    /// <summary>
    /// When connected, tells the device to take the new address and marks the link down, then
    /// reconnects at nNewAddress. The lock is released first, and Connect takes its own.
    /// </summary>
    public bool ChangeAddress(int nNewAddress)
    {
      Monitor.Enter(this);

      if (m_bConnected)
      {
        if (!m_b2935Family)
        {
          SendCmd("GPIBADDR " + nNewAddress.ToString());
        }
        else
        {
          SendCmd("ADDR " + nNewAddress.ToString());
        }

        m_bConnected = false;
      }

      Monitor.Pulse(this);
      Monitor.Exit(this);

      return Connect(nNewAddress);
    }


    /// <summary>
    /// Returns true at once if already connected, even for a different address, and fails for
    /// addresses outside 1 to 31. Unless autodetection has already initialized, the driver is
    /// initialized and the instrument list read. Address 1 stands for the first found device, whose
    /// id replaces it. The connected flag is set before the beep because SendCmd refuses to send
    /// otherwise; a failed beep leaves the link down.
    /// </summary>
    public bool Connect(int nAddress)
    {
      Monitor.Enter(this);

      if (m_bConnected)
      {
        Monitor.Exit(this);
        return m_bConnected;
      }

      if ((nAddress < 1) || (nAddress > 31))
      {
        // bad address just leave
        if (m_bShowMessages)
        {
          MessageBox.Show("Instrument Address not in range of 1 - 31.", "Instrument Communication", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        Monitor.Exit(this);
        return false;
      }

      Int32 nRet = 0;
      bool alreadyInitialized = m_bAutodetecting && m_bAutoFindInitialized;

      if (!alreadyInitialized)
      {
        nRet = newp_usb_init_product(m_knProductId);

        if (nRet >= 0)
        {
          GetInstrumentList(ref m_iInstrumentsFound[0], ref m_iInstrumentsFoundModel[0], ref m_iInstrumentsFoundSN[0], ref m_nInstrFound);
        }
      }

      if (nRet >= 0)
      {
        m_bAutoFindInitialized = true;

        // device is actually there
        if (nAddress == 1)
        {
          // If no device was found, this slot still holds -1 from the constructor.
          nAddress = m_iInstrumentsFound[0];
          m_nAddress = nAddress;
        }

        m_bConnected = true;
        String strcmd = "BEEP 1";
        nRet = SendCmd(nAddress, strcmd);

        if (nRet < 0)
        {
          m_bConnected = false;
        }
        else
        {
          WriteLog("********** New Connection ADDR " + nAddress.ToString("00") + " ***********");
          m_nAddress = nAddress;
          m_b2935Family = true;

          int nExtraModels = 0;

          for (int x = 0; x < m_nInstrFound; x++)
          {
            if (m_iInstrumentsFound[x] == nAddress)
            {
              // find the appropriate hardware type
              Math.DivRem(m_iInstrumentsFoundModel[x], 10, out nExtraModels);

              if (nExtraModels == 0)
              {
                m_b2935Family = false;
              }
              else
              {
                m_b2935Family = true;
              }
            }
          }
        }
      }
      else
      {
        // Reached only when the driver init failed; the link stays down and false is returned.
        WriteLog("Autofind: No Instrument @ ADDR " + nAddress.ToString("00"));
        if (m_bShowMessages)
        {
          MessageBox.Show("No Instrument Found", "Instrument Communication", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }


      Monitor.Pulse(this);
      Monitor.Exit(this);
      return m_bConnected;
    }





    /// <summary>
    /// Setting true connects at the stored address; setting false disconnects.
    /// </summary>
    public bool Connected
    {
      get { return m_bConnected; }
      set
      {
        if (value)
        {
          this.Connect(this.Address);
        }
        else
        {
          this.Disconnect();
        }
      }
    }

    /// <summary>
    /// On a live link, sends a beep plus the Local command and then logs the disconnect. Otherwise
    /// it logs an unexpected failure and shows a message box regardless of m_bShowMessages. Always
    /// returns true.
    /// </summary>
    public bool Disconnect()
    {
      Monitor.Enter(this);

      if (m_bConnected)
      {
        SendCmd("BEEP 2;Local");
        WriteLog("********** Disconnected ADDR " + m_nAddress.ToString("00") + " ***********");
      }
      else
      {
        WriteLog("********** Unexpected Failure ADDR " + m_nAddress.ToString("00") + " ***********");
        MessageBox.Show("Unexpected Communication Failure", "Instrument Communication", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      m_bConnected = false;

      Monitor.Pulse(this);
      Monitor.Exit(this);

      return true;
    }


    ~CInstrumentCommInstance()
    {
    }


    /// <summary>
    /// Returns true when the command contains a question mark anywhere, e.g. "PWR?".
    /// </summary>
    public bool IsQuery(string strCommand)
    {
      bool bRet = false;
      int nLength, nIndex;

      nLength = strCommand.Length;

      for (nIndex = 0; nIndex < nLength; nIndex++)
      {
        if (strCommand[nIndex] == '?')
        {
          bRet = true;
          break;
        }
      }

      return bRet;
    }

    /// <summary>
    /// Tries address 1, meaning the first found device, with message boxes suppressed and
    /// autodetection on, then restores both settings. Returns 1 on success, not the device id
    /// Connect switched to; that id is available through Address.
    /// </summary>
    public int AutoConnect(int eCommType)
    {
      m_bAutoFindInitialized = false;

      bool bConnected = false;

      int eAddress = 1;

      bool bCurrentShowMessages = m_bShowMessages;
      m_bShowMessages = false;
      m_bAutodetecting = true;
      bConnected = Connect(eAddress);
      m_bShowMessages = bCurrentShowMessages;
      m_bAutodetecting = false;
      if (bConnected)
      {
        return eAddress;
      }
      // else
      return -1;
    }


    public bool LogToFile
    {
      get { return m_bLogToFile; }
      set { m_bLogToFile = value; }
    }





    /// <summary>
    /// Appends one line of the form "Time:  hh:mm:ss:fff  - ADDR nn - text" to C:\Temp\PM_Log.log,
    /// creating the folder and file first if needed. Once the file exceeds 1048576 bytes it is
    /// renamed to PM_Log_last.log, replacing any earlier backup, so the next write starts a new
    /// file.
    /// </summary>
    private int WriteLog(int nDevice, string strLogText, int nFlags)
    {
      DateTime Now = DateTime.Now;
      int nRet = 0;
      string strFormat = "Time:  {0:D2}:{1:D2}:{2:D2}:{3:D3}  - ADDR {4:D2} - {5}";
      string strFilename = "C:\\Temp\\PM_Log.log";
      string strPath = "C:\\Temp";
      FileStream stream;
      string strBackup;
      StreamWriter streamWriter;

      // Creates Log directory and File if they do not exist
      if (!File.Exists(strFilename))
      {
        if (!Directory.Exists(strPath))
        {
          Directory.CreateDirectory(strPath);
        }

        stream = File.Create(strFilename);

        stream.Close();
      }

      // Populate and close logfile immediately after populating
      streamWriter = new StreamWriter(strFilename, true);
      streamWriter.WriteLine(strFormat, Now.Hour, Now.Minute, Now.Second,
       Now.Millisecond, nDevice, strLogText);

      // Now set up the backup file and see if we need to cycle the files


      strBackup = strFilename.Substring(0, strFilename.Length - 4) + "_last.log";

      if (streamWriter.BaseStream.Length > 1048576)
      {
        if (File.Exists(strBackup))
        {
          File.Delete(strBackup);
        }

        streamWriter.Close();
        File.Move(strFilename, strBackup);
      }
      else
      {
        streamWriter.Close();
      }

      return nRet;
    }

    /// <summary>
    /// Logs against the current address, with the flags value fixed at 0.
    /// </summary>
    private int WriteLog(string strLogText)
    {
      return WriteLog(m_nAddress, strLogText, 0);
    }

  }//Class

}
