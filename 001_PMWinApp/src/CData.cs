/*
 * Holds one process-wide set of power meter settings and readings so that every form reads and
 * writes the same values. CData only hands out the shared object: constructing it or calling
 * GetInstance returns the single CDataInstance kept in a static field, creating it on first use.
 * CDataInstance keeps per-channel mode and unit tables. SetModel swaps in one model's tables, and
 * SetMode then indexes them. AddPowerReading parses each text reading into a 100-entry ring buffer
 * per channel and rebuilds the display value and unit string with an SI prefix.
 */
using System;
using System.Linq;

namespace PMWinApp
{
  //----------------------------------------------------
  // This is a factory class, since it is a singleton.
  // There can only be one CData so that all forms in
  // an executable will use the same data.

  public class CData
  {
    /// <summary>
    /// Shared by every CData object; it is set on the first GetInstance call and returned unchanged
    /// afterwards.
    /// </summary>
    static CDataInstance m_Instance;
    /// <summary>
    /// Public and static, so clearing it makes the next GetInstance replace the shared instance
    /// with a new one.
    /// </summary>
    public static bool m_bCreated = false;

    /// <summary>
    /// Only caches the shared instance; callers still obtain it through GetInstance.
    /// </summary>
    public CData()
    {
      m_Instance = GetInstance();
    }

    ~CData()
    {
    }


    /// <summary>
    /// Creates the instance lazily, guarded by the static flag rather than by a null check on the
    /// field.
    /// </summary>
    public CDataInstance GetInstance()
    {
      if (m_bCreated == false)
      {
        m_Instance = new CDataInstance();
        m_bCreated = true;
      }

      return m_Instance;
    }

  }//Class


  //----------------------------------------------------
  public class CDataInstance
  {
    /// <summary>
    /// Per-instance flag set only by Create; it is separate from the static flag in CData.
    /// </summary>
    public bool m_bCreated = false;

    /// <summary>
    /// Unit tables per channel; SetModel replaces them with one model's table, so their contents
    /// follow the last model set.
    /// </summary>
    public string[] m_Ch1Units = { "A", "V", "W", "W/cm²", "J", "J/cm²", "dBm" };
    public string[] m_Ch2Units = { "A", "V", "W", "W/cm²", "J", "J/cm²", "dBm" }; 

    /// <summary>
    /// Declared object[] so that SetModel can store a model's string[] here through array
    /// covariance; SetMode turns the chosen entry back into text.
    /// </summary>
    public object[] m_Ch1Mode = { "Invalid/UNK", "CW CONT", "CW SINGLE", "INTEGRATE", "P-P CONT", "P-P SINGLE", "CONT PULSE", "SINGLE PULSE", "RMS"};
    public object[] m_Ch2Mode = { "Invalid/UNK", "CW CONT", "CW SINGLE", "INTEGRATE", "P-P CONT", "P-P SINGLE", "CONT PULSE", "SINGLE PULSE", "RMS" };

    /// <summary>
    /// Per-model tables; SetModel assigns these arrays themselves to the channel fields, so both
    /// channels can end up sharing one array.
    /// </summary>
    public string[] m_1930Units = { "A", "W", "dBm", "dB", "REL" };
    public string[] m_1931Units = { "A", "V", "W", "W/cm²", "J", "J/cm²", "dBm" };
    public string[] m_1935Units = { "A", "V", "W", "W/cm²", "J", "J/cm²", "dBm" };

    /// <summary>
    /// The first entry of each mode table is the unknown placeholder, so mode index 0 always maps
    /// to it.
    /// </summary>
    public string[] m_1930Mode = { "Invalid/UNK", "DC CONT", "DC SINGLE" };
    public string[] m_1931Mode = { "Invalid/UNK", "CW CONT", "CW SINGLE", "P-P CONT", "P-P SINGLE", "RMS" };
    public string[] m_1935Mode = { "Invalid/UNK", "CW CONT", "CW SINGLE", "INTEGRATE", "P-P CONT", "P-P SINGLE", "CONT PULSE", "SINGLE PULSE", "RMS" }; 


    public int m_nAddress = 1;
    // readings being received from the power meter
    public string m_strCh1Power = "0.0";
    public string m_strCh2Power = "0.0";

    public string m_strCh1Units = "W";
    public string m_strCh2Units = "W";
    // # Power data arrays
    public double[] m_dCh1Power;
    /// <summary>
    /// Ring buffers of m_nSizeOfPowerArray readings; each next-index field points at the slot to
    /// write and wraps to 0 after the last slot.
    /// </summary>
    public double[] m_dCh2Power;
    public double m_dCh1LastPower = 0;
    public double m_dCh2LastPower = 0;
    int m_nCh1NextIndex = 0;
    int m_nCh2NextIndex = 0;
    int m_nSizeOfPowerArray = 100;
    /// <summary>
    /// Shared parse target for AddPowerReading; its value is what gets stored and copied into the
    /// last-power field.
    /// </summary>
    double m_dTemp;

    public string m_strCh1UnitsPrefix = "";
    public string m_strCh2UnitsPrefix = "";
    /// <summary>
    /// Base unit appended after the SI prefix chosen in AddPowerReading; changing it changes the
    /// unit string built for later readings.
    /// </summary>
    public string m_strCh1UnitsSuffix = "W";
    public string m_strCh2UnitsSuffix = "W";
    
    // bools that are shared between forms
    public bool m_bCh1AutoRange = true;
    public bool m_bCh2AutoRange = true;
    public int m_nCh1Range = 0;
    public int m_nCh2Range = 0;
    public int m_nCh1ModeIndex = 0;
    public int m_nCh2ModeIndex = 0;
    public bool m_bCh1Attenuator = false;
    public bool m_bCh2Attenuator = false;
    public int m_nCh1UnitsIndex = 0;
    public int m_nCh2UnitsIndex = 0;
    public int m_nCommTypeIndex = 0;
    public bool m_bCh1NoDetector = false;
    public bool m_bCh2NoDetector = false;
    public bool m_bShowTerminal = false;

    // strings that are shared between forms
    public string m_strIDN = "N/A";
    public string m_strSerialNumber = "";    
    public string m_strModel = "N/A";
    public string m_strFWVersion = "N/A";
    public string m_strFWDate = "";
    public string m_strCh1Mode = "";
    public string m_strCh2Mode = "";
    public decimal m_dCh1Wavelength = 400;
    public decimal m_dCh2Wavelength = 400;
    public string m_strCh1CommType = "USB";
    public string m_strCh2CommType = "USB";

    // Hardware model info
    public bool m_bDualChannel, m_bSupportAtten;

    // Demo Mode
    public bool m_bDemoMode = false;
    public int m_nDemoScreen = -1;
    public int m_nDemoDelay = 0;

    public int m_nModel = 0;

    public bool m_bCh1VoltAmpDetector = false;
    public bool m_bCh2VoltAmpDetector = false;

    // LCD brightness setting
    public int m_nBrightness = 2;

    
    /// <summary>
    /// Allocates both 100-entry buffers; new double arrays already hold zeros, so the buffers start
    /// as all-zero readings.
    /// </summary>
    public CDataInstance()
    {
      m_bCreated = false;
      m_dCh1Power = new double[m_nSizeOfPowerArray];
      m_dCh2Power = new double[m_nSizeOfPowerArray];

      m_dCh1Power.Initialize();
      m_dCh2Power.Initialize();
      m_dCh1Power[0] = 0;
      m_dCh2Power[0] = 0;
    }

    /// <summary>
    /// Sets only the instance flag and always returns true.
    /// </summary>
    public bool Create()
    {
      m_bCreated = true;

      return m_bCreated;
    }


    ~CDataInstance()
    {
    
    }

    /// <summary>
    /// Copies the text of entry nModeIndex from the channel's current mode table into that
    /// channel's mode string. Returns -1 for a channel other than 1 or 2, and 0 otherwise. The
    /// index must fit the table SetModel installed last, e.g. 0 to 2 after model index 0; a larger
    /// index makes the array access throw.
    /// </summary>
    public int SetMode(int nChannel, int nModeIndex)
    {
      switch (nChannel)
      {
        case 1:
          {
            m_strCh1Mode = m_Ch1Mode[nModeIndex].ToString();
            break;
          }
        case 2:
          {
            m_strCh2Mode = m_Ch2Mode[nModeIndex].ToString();
            break;
          }
        default:
          {
            return -1;
          }
      }

      return 0;
    }


    /// <summary>
    /// Points a channel's mode and unit tables at one model's tables. Model index 0 selects the
    /// 1930 tables, 2 selects the 1931 tables, and 1, 3 or 4 select the 1935 tables. Any other
    /// model index or channel returns -1 and changes nothing.
    /// </summary>
    public int SetModel(int nChannel, int nModelIndex)
    {
      switch (nChannel)
      {
        case 1:
          {
            switch (nModelIndex)
            {
              case 0:
                // 1930C
                m_Ch1Mode = m_1930Mode;
                m_Ch1Units = m_1930Units;
                break;
              case 2:
                // 1931C
                m_Ch1Mode = m_1931Mode;
                m_Ch1Units = m_1931Units;
                break;
              case 1:
              case 3:
              case 4:
                // 1935
                m_Ch1Mode = m_1935Mode;
                m_Ch1Units = m_1935Units;
                break;
              default:
                return -1;
            }
            break;
          }
        case 2:
          {
            switch (nModelIndex)
            {
              case 0:
                // 1930C
                m_Ch2Mode = m_1930Mode;
                m_Ch2Units = m_1930Units;
                break;
              case 2:
                // 1931C
                m_Ch2Mode = m_1931Mode;
                m_Ch2Units = m_1931Units;
                break;
              case 1:
              case 3:
              case 4:
                // 1935
                m_Ch2Mode = m_1935Mode;
                m_Ch2Units = m_1935Units;
                break;
              default:
                return -1;
            }
            break;
          }
        default:
          {
            return -1;
          }
      }

      return 0;
    }




    /// <summary>
    /// Parses one reading for channel 1 or 2 in Float style using the current culture. A value
    /// above 1E10 means no detector: 0 is stored, and the text becomes "No Det." with empty units.
    /// Any other value is stored and scaled into display text with three decimals. Text that does
    /// not parse is dropped, and the method still returns 0; only a bad channel returns -1.
    /// </summary>
    public int AddPowerReading(int nChannel, string strReading)
    {
      string strDecimalMask;

      switch (nChannel)
      {
        case 1:
          {
            if (double.TryParse(strReading, System.Globalization.NumberStyles.Float, null, out m_dTemp))
            {
              if (m_dTemp > 1E10)
              {
                m_dTemp = 0.0;
                // The post-increment writes the current slot and then advances the index, so index
                // - 1 below names the value just written.
                m_dCh1Power.SetValue(m_dTemp, m_nCh1NextIndex++);
                m_bCh1NoDetector = true;
                m_strCh1Power = "No Det.";
                m_strCh1Units = "";
              }
              else
              {
                strDecimalMask = "#0.000";
                m_dCh1Power.SetValue(m_dTemp, m_nCh1NextIndex++);
                m_bCh1NoDetector = false;

                // Picks the first scale whose magnitude exceeds 1: none, ×1E3, ×1E6, or else ×1E9,
                // keeping the sign. Example: 0.00123 fails the first test and gives 1.23 at the
                // second, so the text is "1.230". A value of 5E-10 falls through to "0.500".
                m_strCh1Power = (Math.Abs(m_dCh1Power[m_nCh1NextIndex - 1]) > 1) ? (m_dCh1Power[m_nCh1NextIndex - 1]).ToString(strDecimalMask) :
                  (Math.Abs(m_dCh1Power[m_nCh1NextIndex - 1] * 1E3) > 1) ? (m_dCh1Power[m_nCh1NextIndex - 1] * 1E3).ToString(strDecimalMask) :
                  (Math.Abs(m_dCh1Power[m_nCh1NextIndex - 1]) * 1E6 > 1) ? (m_dCh1Power[m_nCh1NextIndex - 1] * 1E6).ToString(strDecimalMask) :
                   (m_dCh1Power[m_nCh1NextIndex - 1] * 1E9).ToString(strDecimalMask);

                // Uses the same thresholds as above, and each branch stores the prefix as a side
                // effect. The unit string this yields is replaced on the next line. For 0.00123
                // the prefix is "m", so with suffix "W" the units become "mW".
                m_strCh1Units = (Math.Abs(m_dCh1Power[m_nCh1NextIndex - 1]) > 1) ? m_strCh1UnitsPrefix = "" :
                  (Math.Abs(m_dCh1Power[m_nCh1NextIndex - 1]) * 1E3 > 1) ? (m_strCh1UnitsPrefix = "m") :
                  (Math.Abs(m_dCh1Power[m_nCh1NextIndex - 1]) * 1E6 > 1) ? m_strCh1UnitsPrefix = "u" :
                  m_strCh1UnitsPrefix = "n";

                m_strCh1Units = m_strCh1UnitsPrefix + m_strCh1UnitsSuffix;
              }


              // After a no-detector reading this holds 0, not the raw parsed value.
              m_dCh1LastPower = m_dTemp;

              // The last index has just been written, so the ring restarts at 0.
              if (m_nCh1NextIndex >= m_nSizeOfPowerArray)
              {
                // reset the pointer to the start
                m_nCh1NextIndex = 0;
              }
            }

            break;
          }

        case 2:
          {
            // Channel 2 repeats channel 1 step for step, using its own fields.
            if (double.TryParse(strReading, System.Globalization.NumberStyles.Float, null, out m_dTemp))
            {
              if (m_dTemp > 1E10)
              {
                m_dTemp = 0;
                m_dCh2Power.SetValue(m_dTemp, m_nCh2NextIndex++);
                m_bCh2NoDetector = true;
                m_strCh2Power = "No Det.";
                m_strCh2Units = "";
              }
              else
              {
                strDecimalMask = "#0.000";
                m_dCh2Power.SetValue(m_dTemp, m_nCh2NextIndex++);
                m_bCh2NoDetector = false;

                m_strCh2Power = (Math.Abs(m_dCh2Power[m_nCh2NextIndex - 1]) > 1) ? (m_dCh2Power[m_nCh2NextIndex - 1]).ToString(strDecimalMask) :
                 (Math.Abs(m_dCh2Power[m_nCh2NextIndex - 1] * 1E3) > 1) ? (m_dCh2Power[m_nCh2NextIndex - 1] * 1E3).ToString(strDecimalMask) :
                 (Math.Abs(m_dCh2Power[m_nCh2NextIndex - 1]) * 1E6 > 1) ? (m_dCh2Power[m_nCh2NextIndex - 1] * 1E6).ToString(strDecimalMask) :
                 (m_dCh2Power[m_nCh2NextIndex - 1] * 1E9).ToString(strDecimalMask);

                m_strCh2Units = (Math.Abs(m_dCh2Power[m_nCh2NextIndex - 1]) > 1) ? m_strCh2UnitsPrefix = "" :
                  (Math.Abs(m_dCh2Power[m_nCh2NextIndex - 1]) * 1E3 > 1) ? (m_strCh2UnitsPrefix = "m") :
                  (Math.Abs(m_dCh2Power[m_nCh2NextIndex - 1]) * 1E6 > 1) ? m_strCh2UnitsPrefix = "u" :
                  m_strCh2UnitsPrefix = "n";

                m_strCh2Units = m_strCh2UnitsPrefix + m_strCh2UnitsSuffix;
              }

              m_dCh2LastPower = m_dTemp;

              // Example: after the slot at index 99 is written, the index is 100 and wraps to 0,
              // so the oldest reading is overwritten next.
              if (m_nCh2NextIndex >= m_nSizeOfPowerArray)
              {
                // reset the pointer to the start
                m_nCh2NextIndex = 0;
              }
            }

            break;
          }
        default:
          {
            return -1;
          }
      }

      return 0;
    }


  }

}
