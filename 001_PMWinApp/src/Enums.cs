namespace PMWinApp
{
  //----------------------------------------------------
  // Index values shared by the forms. Model indexes are the ones CDataInstance.SetModel takes:
  // 0 picks the 1930 lists, 2 the 1931 lists, and 1, 3 and 4 the 1935 lists.

  public enum EnumModels
  {
    NEW1830C = 0,
    NEW1815 = 1,
    NEW1931C = 2,
    NEW1830P = 3,
    NEW1811 = 4
  }

  public enum EnumChannelIndex
  {
    Channel1Index = 1,
    Channel2Index = 2
  }

  // Fields of the poll reply, in the order of the query: P?, LAMBDA?, RANGE?, AUTO?, AMP:MODE?,
  // ERRSTR?.
  public enum EnumCh1Resp
  {
    Ch1Power = 0,
    Ch1Lambda,
    Ch1Range,
    Ch1AutoRange,
    Ch1Amplifier,
    Ch1ErrorString
  }

  public enum EnumCh2Resp
  {
    Ch2Power = 0,
    Ch2Lambda,
    Ch2Range,
    Ch2AutoRange,
    Ch2Amplifier,
    Ch2ErrorString
  }

  // Space-separated fields of the *IDN? reply.
  public enum EnumIDN
  {
    CompanyName = 0,
    Model,
    FirmwareVersion,
    Date,
    SerialNumber
  }

  // The highest units index, the last entry of the units lists.
  public enum EnumPowerUnits
  {
    Euro = 6
  }

  // The highest mode index, the last entry of the longest mode list.
  public enum EnumModes
  {
    FPSLOW = 8
  }

  public enum EnumMode1811C
  {
    WL1811C = 3,
    ATTENUATION = 5
  }

  // Demo screens: all above 100, so that a step from one of them sends DISP:SCR.
  public enum EnumDemoPage
  {
    DispScreen0 = 101,
    DispScreen1,
    DispScreen2,
    DispScreen3,
    EvtStartScreen1,
    EvtStartScreen2,
    EvtStartScreen3,
    EvtScreen1,
    EvtScreen2,
    EvtScreen3,
    GenDisp
  }

  // Demo countdown marks, in polls: each screen starts at DEMO_GEN_DELAY and counts down to 0.
  public enum EnumDemoDelay
  {
    DEMO_STOP_MODE_DELAY = 0,
    DEMO_RUN_MODE_DELAY = 2,
    DEMO_GEN_DELAY = 4
  }
}
