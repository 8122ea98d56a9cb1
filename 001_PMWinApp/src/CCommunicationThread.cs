using System;
using System.Threading;

namespace PMWinApp
{
	public class CCommunicationThread
	{    
		//Mode Constants
		private const int ERROR = -1;       
		private const int IDLE = 0;       
		private const int COMMAND = 1;       
		private const int RESPONSE = 2;       
		private const int QUERY = 3;      

		private int m_nSizeOfStringArrays = 101;
		//Record Arrays       
		public bool m_bAlive = true;     
		public string[] m_strQuery;     
		public string[] m_strResponse;     
		public string[] m_strCommand;     
		public string[] m_strThread;     
		public bool[] m_bMav;    
		//Array Index Pointers
		
		private int m_nNextResponse;     
		private int m_nNextCommand;     
		private int m_nCurrentResponse;     
		private int m_nCurrentCommand;    
		//Instance Variables   
		private CInstrumentComm m_myCommFactory = null;       
		private CInstrumentCommInstance m_myComm = null;  
	
		private CData m_myDataFactory = null;
		private CDataInstance m_myData = null;  
    
		//Utility Variables   
		public int m_nInterval;     
		public int m_nMode;     
		public int m_nUnreadResponses;     
		public int m_nExpectedResponses;     
		private int m_nErrCount;    
		
		
    
		public CCommunicationThread()
		{   
	
			m_strQuery    = new String[m_nSizeOfStringArrays];    
			m_strResponse = new String[m_nSizeOfStringArrays];    
			m_strCommand  = new String[m_nSizeOfStringArrays];     
			m_bMav        = new Boolean[m_nSizeOfStringArrays];    
			m_strThread = new String[m_nSizeOfStringArrays];

			m_bMav.Initialize();    
			
			// get a communication instance
			m_myCommFactory = new CInstrumentComm();
			m_myComm = m_myCommFactory.GetInstance();

			m_myDataFactory = new CData();
			m_myData = m_myDataFactory.GetInstance();
		}


		public int SendCommand(string strCommand)
		{    
			m_strCommand.SetValue(strCommand, m_nNextCommand);
			// Records the calling thread's name alongside each command in the matching slot.
			m_strThread.SetValue(Thread.CurrentThread.Name , m_nNextCommand);

			// The post-increment tests the old index, so slot 100 is written and the index then
			// wraps to 0, making the arrays a 101-slot ring.
			if (m_nNextCommand++ >= (m_nSizeOfStringArrays - 1))       
			{        
				m_nNextCommand = 0;       
			}       
			
			return 0;    
		}

    

		public int ReadResponse(ref string strResponse)    
		{      
	
			// All response counters are read and changed under this object's lock.
			Monitor.Enter(this);

			// A reply already counted stays in its slot for the read below.
			if (m_nUnreadResponses == 0)
				m_strResponse[m_nCurrentResponse] = "0";  	     

			if (m_nMode != IDLE)    
			{        
				// Waits for at most 20 wake-ups. Each Wait releases the lock and blocks until
				// the comm thread counts a reply and pulses this object, or 100 ms pass.
				for(int i=0; i < 20; i++)        
				{         
					if (m_nUnreadResponses > 0)         
					{          
						break;         
					}         
				
					if ((m_nUnreadResponses > 0) && (m_nExpectedResponses == 0))         
					{			        
						break;         
					}

					Monitor.Wait(this, 100);
				}       
			}       
			
			if ( m_nUnreadResponses >0 )      
			{               
				strResponse  = m_strResponse[m_nCurrentResponse];        
				m_nUnreadResponses--;
				// Wakes another thread waiting on this object, whether a read succeeds or not.
				Monitor.Pulse(this);
				Monitor.Exit(this);           
				return 0;      
			}          
			else      
			{   
				Monitor.Pulse(this);
				Monitor.Exit(this);
				// Returns -1 when no reply became available. strResponse is then left unchanged.
				return ERROR;       
			}  
    
		}


		/// <summary>
		/// Any '?' anywhere marks a query, so "*IDN?" is a query. An empty string is not.
		/// </summary>
		public bool IsQuery (string strCommand)
		{    
			bool bTheResult = false;
    
			
			for (int i = 0; i < strCommand.Length; i++)
			{     
				if (strCommand[i] == '?')
				{   
					bTheResult = true;    
					break;
				}
			}

			return bTheResult;
		}


		/// <summary>
		/// Runs until m_bAlive is cleared, then drops its references to the comm and data
		/// instances.
		/// </summary>
		public void CommThread()
		{		// Communicates with instruments	
    
			int nReply = 0;
    
			// Mode = {idle|command|response}

			m_bAlive = true;

			
			do
			{      
				switch (m_nMode) 
				{      
					case IDLE:           
						// Commands are pending whenever the write index differs from the read
						// index; otherwise poll every 10 ms.
						if (m_nNextCommand != m_nCurrentCommand)      
						{           
							m_nMode = COMMAND;   
						}            
						else            
						{             
							Thread.Sleep(10);    
						}           
						break;      



					case COMMAND:          
						// The mode is chosen before sending, so a query always moves to reading
						// replies even if the send fails.
						if (IsQuery (m_strCommand [m_nCurrentCommand]))          
						{                  
							//at any one time this is the next reponse this thread will
							//be expected to read from the current buffer.
							//It is important to increment this value before allowing
							//a task switch to thred twos's PrintResults function.
							if (m_nNextResponse++ >= (m_nSizeOfStringArrays - 1))               
							{ 
								m_nNextResponse = 0;                      
							}           


							m_nMode = QUERY;           
							m_nExpectedResponses++;          
						}          
						else          
						{           
							m_nMode = IDLE;          
						}

						// A negative return means the send failed. The pause is 200 ms, then one
						// retry, and a second failure drops the link. The command is consumed
						// either way because the index still advances.
						nReply = m_myComm.SendCmd(m_strCommand[m_nCurrentCommand]);      
			
						if (nReply < 0)
						{
							
							Thread.Sleep(200);    

							//If a GPIB comm fails, try again. Check for stale comm.   
							// The instrument may be off line.     
            
							nReply = m_myComm.SendCmd(m_strCommand[m_nCurrentCommand]);      
               
							if (nReply < 0 ) 
							{          
								//Attempt GPIB communication legitimization     
								m_myComm.Disconnect();       
							}      
						}

						m_strCommand[m_nCurrentCommand] = "";                 
      
						if (m_nCurrentCommand++ >= (m_nSizeOfStringArrays - 1))      
						{           
							m_nCurrentCommand = 0;      
						}     
						break;     
		


					// Modes other than COMMAND and QUERY just pause briefly and return to IDLE.
					case RESPONSE:           
						Thread.Sleep(10);    

						m_nMode = IDLE;      
						break;     

    

					case QUERY:          
						// Preset to "0" so the slot holds a known value if the read does not fill
						// it.
						m_strResponse[m_nNextResponse] = "0";     
       
						nReply = m_myComm.ReadResp(ref m_strResponse[m_nNextResponse]);           

						if (nReply < 0)          
						{           
							// After more than 20 failed reads in a row, stop waiting for this
							// reply and drop the link. A successful read resets the count.
							if (++m_nErrCount > 20)           
							{            
								m_nMode = IDLE;            
								m_myComm.Disconnect();           
							}                   
						}          
						else           
						{           
							// The reply counters are changed under the lock that ReadResponse
							// holds, and a waiting reader is woken once they are.
							Monitor.Enter(this);
							if(nReply >= 0)           
							{            
								m_nErrCount = 0;            
		             
								if (m_nExpectedResponses  > 0)  
								{
									m_nExpectedResponses--;
								}

								// Each successful read makes one more reply available to
								// ReadResponse.
								m_nUnreadResponses++;           
							}           
			

							//Increment the counters on both ends as 
							//if they are running in synchronous space in time                
							if (m_nCurrentResponse++ >= (m_nSizeOfStringArrays - 1))           
							{ 
								m_nCurrentResponse = 0;        
							}      
							Monitor.Pulse(this);
							Monitor.Exit(this);

			
              
							//Read until there is nothing left to read
							if (m_nExpectedResponses == 0)           
							{          
								m_nMode = IDLE;           
							}          
						}      
						break;  
      


					case ERROR:    
						Thread.Sleep(10);  

						m_nMode = IDLE;     
						break;     
      
      
					default:     
						m_nMode = IDLE;      
						break;     
				}
			}
			while(m_bAlive);
			
			m_myComm = null;
			m_myData = null;
				
		}
	}
}
