/*
 * Runs two serial exchanges with a connected device from a small dialog. On construction a
 * background worker sends a version request, and after the user presses Start the same worker runs
 * a firmware write sequence; txCommand picks the sequence (0 version check, 1 write) and must be
 * set before RunWorkerAsync. The worker and the serial manager's receive handlers share
 * _currentCommand, _status and _waitEvent: the worker resets the event, marks the status
 * Processing and sends, then blocks in wait() until a handler sets the status and signals, or
 * until the timeout passes. Init must have created the serial manager before the worker first
 * sends, or the run ends in the catch path. RunWorkerCompleted turns the outcome into a
 * DialogResult and a message, then either enables the buttons or closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.ComponentModel;
using System.Threading;
using System.Resources;
using System.Management;


using GARDAREL.Properties;

namespace GARDAREL
{
    /// <summary>
    /// ** PC programing software application window
    /// </summary>
    public partial class MainFrame : Form
    {
		/// <summary>
		/// Largest chunk sent in one WriteMemory command. The write loop cuts each area into pieces
		/// of this size and casts the size to byte, so the value must stay at or below 255.
		/// </summary>
		private const int MAX_WRITE_SIZE = 128;

		#region Instance Variables

        /// <summary>
        /// MainFrame window top control is Hashtable that contain is stored.
        ///   key=ControlName, value=parentControlName
        /// </summary>
        private readonly Dictionary<string, string> _MainControls;

        /// <summary>
        /// Each window control is Hashtable that contain is stored.
        /// key=windowName, value=string[] (ControlName1, ControlName2, ControlName3,...)
        /// </summary>
        private readonly Dictionary<string, string[]> _SubControls = new Dictionary<string, string[]>();

        /// <summary>
        /// Current window Form
        /// </summary>
        private Form _DispForm;

        /// <summary>
        /// Each window Form is Hashtable that contain is stored.
        /// </summary>
        private Dictionary<string, Form> _CreateForm = new Dictionary<string, Form>();

        /// <summary>
        /// Programming selection controll list
        /// </summary>
        private Dictionary<string, TreeNode> _VisibleChangeAbleTreeNode
            = new Dictionary<string, TreeNode>();

        /// <summary>
        /// Set the file name to write
        /// </summary>
        private string _FilePath = String.Empty;

        /// <summary>
        /// show items
        /// </summary>
        private List<TreeNode> _MemoryBookSubNode = new List<TreeNode>();
        
        /// <summary>
        /// Serial communication manager
        /// </summary>
        private SerialManager _serialManager = null;

        /// <summary>
        /// Command currently waiting for a response
        /// </summary>
        private SerialManager.SendCommand _currentCommand;
        
        /// <summary>
        /// Signalled when a response has been received
        /// </summary>
        private ManualResetEvent _waitEvent =new ManualResetEvent(false);
        
        /// <summary>
        /// Status of the current serial exchange
        /// </summary>
        private SerialStatus _status;

        /// <summary>
        /// 0 = version check, 1 = firmware write
        /// </summary>
        private int txCommand;

        private int _selectedID;

        private int _selectedSubID;

        #endregion Instance Variables

        #region Public

        /// <summary>
        /// Public member constructor
        /// </summary>
        public MainFrame()
        {
            // InitializeComponent must run first, because every statement below touches controls
            // and the worker that the designer creates.
            InitializeComponent();  

            // Form the Declaration

			txCommand = 0;

			// Both buttons stay disabled while the version check runs; RunWorkerCompleted enables
			// them according to the reported version.
			buttonMainFormStart.Enabled = false;
			buttonMainFormCancel.Enabled = false;

			Text = YCE01Resources.CaptionProgramToRadio;
			labelMainFormText.Text = YCE01Resources.CaptionInitialize;
			Text = YCE01Resources.CaptionStart;

            _MainControls = new Dictionary<string, string>();
            
            #region Version check process progress bar setting

            if (backgroundWorkerProgramToRadio.IsBusy)
            {
                backgroundWorkerProgramToRadio.CancelAsync();
            }
            // The bar spans 0 to MemoryMapSize, the same value passed as the worker's argument,
            // which DoWork reports at the end of a write to fill the bar.
            toolStripProgressBarA.Minimum = 0;
            toolStripProgressBarA.Maximum = YCE01Utility.MemoryMapSize;
            // Progress is reported by the worker thread.
            backgroundWorkerProgramToRadio.WorkerReportsProgress = true;
            // whether to accept cancellation
            backgroundWorkerProgramToRadio.WorkerSupportsCancellation = true;
            // Worker Thread which begins.
            backgroundWorkerProgramToRadio.RunWorkerAsync(YCE01Utility.MemoryMapSize);

            #endregion
        }

        #endregion Public

		#region Internal

        internal int SelectedID
        {
            get { return _selectedID; }
            private set { _selectedID = value; }
        }

        internal int SelectedSubID
        {
            get { return _selectedSubID; }
            private set { _selectedSubID = value; }
        }

        /// <summary>
        /// Reset the window state
        /// </summary>
        /// <returns>always true</returns>
        internal bool Initialize()
        {
            if (_DispForm != null)
            {
                _DispForm.Refresh();
            }
            // Forms are removed from Controls and disposed inside the loop, but the dictionary is
            // cleared only after it, since changing _CreateForm while enumerating its Keys would
            // throw.
            foreach (string name in _CreateForm.Keys)
            {
                //Screen management controls, and delete objects
                Controls.Remove(_CreateForm[name]);
                _CreateForm[name].Dispose();
            }
            _CreateForm.Clear();
            _DispForm = null;

            DataManager dataManager = YCE01Utility.GetDataManager();

            // Screen the File Name
			_FilePath = String.Empty;
			Text = YCE01Resources.CaptionStart;

            return true;
        }
        /// <summary>
        /// Hooks both receive events before Start, so replies that arrive right after starting
        /// reach the handlers. It returns whatever Start reports. Every send in the worker goes
        /// through this instance, so it must exist before a sequence reaches its first send.
        /// </summary>
        internal bool Init()
        {
            _serialManager = new SerialManager();
            _serialManager.DataReceived += _serialManager_DataReceived;
            _serialManager.ReadReceived += _serialManager_ReadReceived;

            return _serialManager.Start();
        }

        /// <summary>
        /// Check a received response against the current command
        /// </summary>
        /// <param name="result"></param>
        private void _serialManager_DataReceived(SerialManager.ReceiveResult result)
        {
            // Replies are judged only for commands that have a checker in SerialResultTable; for
            // any other current command the reply is dropped and the worker waits until its
            // timeout.
            if (YCE01Utility.SerialResultTable.ContainsKey(_currentCommand))
            {
                SerialResultChecker checker = YCE01Utility.SerialResultTable[_currentCommand];
                bool? returnFlag = checker.Check(result);

                // A null from the checker means the reply is not yet decisive, so the event stays
                // unset and the worker keeps waiting for more data or the timeout.
                if (returnFlag == null)
                {
                    return;
                }

                if (returnFlag == true)
                {
                    _status = SerialStatus.Success;
                }
                else
                {
                    _status = SerialStatus.Error;
                }
                // The event is set for both outcomes. The waiting sender tells success from error
                // only by _status, and sendSerial retries after Error just as it does after a
                // timeout.
                _waitEvent.Set();
            }
        }

        /// <summary>
        /// Any read reply counts as success without the data, position or size being inspected; it
        /// only releases the waiting sender.
        /// </summary>
        private void _serialManager_ReadReceived(byte[] data, int position, int size)
        {
            _status = SerialStatus.Success;
            _waitEvent.Set();
        }

        /// <summary>
        /// ** Show status bar message characters
        /// </summary>
		/// <param name="message">show message</param>
        internal void ShowStatusBar(string message)
        {
            // Writes to a control directly, so callers must be on the UI thread.
            toolStripStatusLabelStartA.Text = message;
        }

        /// <summary>
        /// ** Screen update
        /// </summary>
        /// <param name="controlName">Control name</param>
        internal void UpdateDisplay(string controlName)
        {
            YCE01Utility.SetStatusBarMessage(YCE01Resources.Status01);
        }

        #endregion Internal

        #region Protected

        /// <summary>
        /// Closing
        /// </summary>
        /// <param name="e">cancel event args</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            //Close allowed
            base.OnClosing(e);
        }

        #endregion Protected

		#region Private
		/// <summary>
		/// Start button Click event
		/// </summary>
		/// <param name="sender">event source</param>
		/// <param name="e">event data</param>
		private void buttonMainFormStart_Click(object sender, EventArgs e)
		{
			// A run already in progress makes the click do nothing, since RunWorkerAsync on a busy
			// worker throws.
			if ( backgroundWorkerProgramToRadio.IsBusy )
			{
			}
			else
			{
				// Setting txCommand to 1 before starting is what makes DoWork take the write
				// branch instead of the version request.
				txCommand = 1;

				labelMainFormText.Text = YCE01Resources.CaptionStart00 + YCE01Utility.version
						+ "\r" + YCE01Resources.CaptionStart01 + "\r\r" + YCE01Resources.Dialog01_03;
				// Both buttons stay disabled for the whole write; RunWorkerCompleted closes the
				// form afterwards whatever the result.
				buttonMainFormStart.Enabled = false;
				buttonMainFormCancel.Enabled = false;

				#region Write process progress bar setting

				toolStripProgressBarA.Minimum = 0;
				toolStripProgressBarA.Maximum = YCE01Utility.MemoryMapSize;
				// Progress is reported by the worker thread.
				backgroundWorkerProgramToRadio.WorkerReportsProgress = true;
				// whether to accept cancellation
				backgroundWorkerProgramToRadio.WorkerSupportsCancellation = true;
				// Worker Thread which begins.
				backgroundWorkerProgramToRadio.RunWorkerAsync(YCE01Utility.MemoryMapSize);

				#endregion
			}
		}

		/// <summary>
		/// Cancel button Click event
		/// </summary>
		/// <param name="sender">event source</param>
		/// <param name="e">event data</param>
		private void buttonMainFormCancel_Click(object sender, EventArgs e)
		{
			// Close raises FormClosing, which cancels a running worker and closes the serial
			// manager.
			Close();
		}
		#endregion Private

		#region Sequence
		/// <summary>
		/// Serial communication sequence
		/// </summary>
		/// <param name="sender">worker</param>
		/// <param name="e">work arguments</param>
		private void backgroundWorkerProgramToRadio_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread. e.Result stays null on success; a non-null Result is an
			// error message that RunWorkerCompleted shows, and e.Cancel marks a cancelled run.
			BackgroundWorker worker = (BackgroundWorker)sender;
			e.Result = null;

			// Let's hold the initial setting value
			int progressValue = (int)e.Argument;

			// Acquisition response latency setting value
			int retryInterval = YCE01Utility.RetryInterval;

			// Every step maps sendSerial's outcome the same way. Cancel cancels the run. Error
			// gives Dialog00_04, and Processing (no decisive reply after all retries) gives
			// Dialog00_12, both formatted with the command. Only Success goes on to the next step.
			SerialStatus returnStatus;
			try
			{
				// txCommand 0 sends the single version request; any other value runs the write
				// sequence.
				if(txCommand == 0)
				{
					// Initial setting value stabilizing
					System.Threading.Thread.Sleep(500);

					// Version request
					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.Cvrrq;

					returnStatus = sendSerial(SerialManager.SendCommand.Cvrrq);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04, _currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}
				}
				else
				{
					// The write sequence runs in a fixed order: CommandNr, FlashID, CommandMd, two
					// Sync commands, FlashErase, CheckBlank, the data writes and finally
					// CommandMdr. Steps are separated by pauses of RetryInterval milliseconds, and
					// the first step that does not succeed ends the run.
					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.CommandNr;
					returnStatus = sendSerial(SerialManager.SendCommand.CommandNr);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}

					System.Threading.Thread.Sleep(retryInterval);

					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.FlashID;

					// Get the flash ROM ID
					returnStatus = sendSerial(SerialManager.SendCommand.FlashID);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}

					// This pause is fifty times RetryInterval, for example 20 ms becomes 1000 ms,
					// much longer than the gaps between the other steps.
					System.Threading.Thread.Sleep(retryInterval*50);

					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.CommandMd;
					returnStatus = sendSerial(SerialManager.SendCommand.CommandMd);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}

					System.Threading.Thread.Sleep(retryInterval);

					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.Sync;
					returnStatus = sendSerial(SerialManager.SendCommand.Sync);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}

					System.Threading.Thread.Sleep(retryInterval);

					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					// Sync goes out a second time, with its own retries and the same pause before
					// it.
					_currentCommand = SerialManager.SendCommand.Sync;
					returnStatus = sendSerial(SerialManager.SendCommand.Sync);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}

					// Erase flash
					System.Threading.Thread.Sleep(retryInterval);

					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.FlashErase;
					returnStatus = sendSerial(SerialManager.SendCommand.FlashErase);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}

					// Blank check
					System.Threading.Thread.Sleep(retryInterval);

					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.CheckBlank;
					returnStatus = sendSerial(SerialManager.SendCommand.CheckBlank);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}

					// Write the firmware data
					DataManager dataManager = YCE01Utility.GetDataManager();
					// Each WriteArea is sent in chunks of MAX_WRITE_SIZE from Position up to
					// Position + Size, with the last chunk shortened. For Position 1000 and Size
					// 300 the chunks start at 1000, 1128 and 1256, with sizes 128, 128 and 44.
					foreach (WriteArea wa in YCE01Utility.WriteAreaTable)
					{
						int WriteEnd = wa.Position + wa.Size;
						for (int position = wa.Position;
							position < WriteEnd;
							position += MAX_WRITE_SIZE)
						{
							// Progress is the offset inside the current area, so it restarts at 0
							// for each area; ProgressChanged ignores values below the bar's
							// current one.
							worker.ReportProgress(position - wa.Position);

							//128 byte minimum writing unit
							int size = MAX_WRITE_SIZE;
							if (position + MAX_WRITE_SIZE > WriteEnd)
							{
								size = WriteEnd - position;
							}
							byte[] writeData = new byte[size];
							// The source index is the offset within the area, so each area's first
							// chunk is read from BinaryData index 0, while the absolute position
							// goes out with the command.
							Array.Copy(
								dataManager.BinaryData, 
								position - wa.Position, 
								writeData, 
								0,
								size);

							// Each chunk may be tried up to RetryCount times. Every attempt first
							// runs a full status check, and a failure or cancellation there ends
							// the run at once.
							int retryCount = 0;
							while (true)
							{
								returnStatus = sendCheckStatusSerial();
								if (returnStatus == SerialStatus.Cancel)
								{
									e.Cancel = true;
									return;
								}
								if (returnStatus == SerialStatus.Error)
								{
									e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
									return;
								}
								if (returnStatus == SerialStatus.Processing)
								{
									e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
									return;
								}
								// Serial response acknowledgment
								System.Threading.Thread.Sleep(retryInterval);

								_status = SerialStatus.Processing;
								_waitEvent.Reset();
								_currentCommand = SerialManager.SendCommand.WriteMemory;

								// A false return means no wait happens, so _status normally stays
								// Processing and the attempt counts as failed.
								if (_serialManager.SendSerial(_currentCommand, position, (byte)size, writeData))
								{
									// wait() reports only cancellation; a timeout shows up as
									// _status still being Processing.
									if (wait() == SerialStatus.Cancel)
									{
										e.Cancel = true;
										return;
									}
								}

								if (_status == SerialStatus.Success)
								{
								//Jump out while
									break;
								}
								// With RetryCount 3 a chunk is tried three times before giving up.
								// After the last attempt, Processing (no reply) gives Dialog00_12
								// and Error gives Dialog00_04.
								retryCount++;
								//Re try upper limit
								if (retryCount >= YCE01Utility.RetryCount)
								{
									//Written failure
									if (_status == SerialStatus.Processing)
									{
										e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
									}
									else
									{
										e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
									}
									return;
								}
							}
						}
					}
					// Progress information displayed on send
					worker.ReportProgress(progressValue);

					// The report just above passes progressValue, which is MemoryMapSize from
					// RunWorkerAsync, so the bar is full before the long pause and the closing
					// CommandMdr.
					System.Threading.Thread.Sleep(retryInterval*50);

					// Transmission completion
					_status = SerialStatus.Processing;
					_waitEvent.Reset();
					_currentCommand = SerialManager.SendCommand.CommandMdr;
					returnStatus = sendSerial(SerialManager.SendCommand.CommandMdr);
					if (returnStatus == SerialStatus.Cancel)
					{
						e.Cancel = true;
						return;
					}
					else if (returnStatus == SerialStatus.Error)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_04,_currentCommand);
						return;
					}
					else if (returnStatus == SerialStatus.Processing)
					{
						e.Result = String.Format(YCE01Resources.Dialog00_12,_currentCommand);
						return;
					}
	
				}
			}
			catch
			{
				// Any exception ends the sequence. When the serial manager was never created the
				// run is marked cancelled and the message shown here; otherwise the run ends with
				// Dialog01_22 as its Result.
				if (_serialManager == null)
				{
					// Because e.Cancel is set, RunWorkerCompleted only sets DialogResult to Cancel
					// and closes the form, so this is the only place the message appears in this
					// case.
					e.Cancel = true;
					e.Result = YCE01Resources.Dialog01_22;
                    MessageBox.Show(YCE01Resources.Dialog01_22, YCE01Resources.CaptionProgramToRadio, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
				else
				{
					// Here the message reaches RunWorkerCompleted through Result and is shown
					// there.
					e.Result = YCE01Resources.Dialog01_22;
				}
				return;
			}

		}
		/// <summary>
		/// Wait for the response
		/// </summary>
		/// <returns></returns>
		private SerialStatus wait()
		{
			// Blocks until a receive handler sets the event or YCE01Utility.Timeout elapses. The
			// wait's own result is ignored, so a timeout also returns Success, and callers detect
			// it by _status still being Processing. Only a pending cancellation changes the return
			// value.
			_waitEvent.WaitOne(YCE01Utility.Timeout, false);
			//cancel
			if (backgroundWorkerProgramToRadio.CancellationPending) 
			{
				return SerialStatus.Cancel;
			}
			return SerialStatus.Success;
		}

		/// <summary>
		/// Send a command and wait for its response, with retries
		/// </summary>
		/// <param name="serialCommand"></param>
		/// <returns></returns>
		private SerialStatus sendSerial(SerialManager.SendCommand serialCommand)
		{
			// Set the retry count
			int retryCount = 0;

			// The do-while makes at least one send even when RetryCount is 0 or less. With
			// RetryCount 3 a command is sent up to three times, stopping at the first Success.
			_status = SerialStatus.Processing;
			_currentCommand = serialCommand;

			do
			{
				// Reset before every send so a signal left by the previous attempt or command
				// cannot end this wait before a new reply arrives.
				_waitEvent.Reset();

				if (this._serialManager.SendSerial(serialCommand))
				{
					//Wait for the response
					if (wait() == SerialStatus.Cancel)
					{
						return SerialStatus.Cancel;
					}
				}

				if (_status == SerialStatus.Success)
				{
					return SerialStatus.Success;
				}
				retryCount++;
			}
			while(retryCount < YCE01Utility.RetryCount);

			// _status is set to Processing only once, before the loop, so it now holds the outcome
			// of the last decisive reply, or Processing if none came.
			return _status;
		}

		/// <summary>
		/// Status check
		/// </summary>
		/// <returns></returns>
		private SerialStatus sendCheckStatusSerial()
		{
			// Acquisition response latency setting value
			int retryInterval = YCE01Utility.RetryInterval;

			// Serial response acknowledgment
			System.Threading.Thread.Sleep(retryInterval);

			// Set the retry count
			int retryCount = 0;

			// Waits RetryInterval first, then doubles the pause after each failed attempt. With
			// RetryInterval 10 and RetryCount 4 the sleeps are 10, 20, 40, 80 and 160 ms.
			_status = SerialStatus.Processing;
			_currentCommand = SerialManager.SendCommand.CheckStatus;

			do
			{
				_waitEvent.Reset();

				if (this._serialManager.SendSerial(_currentCommand))
				{
					//Wait for the response
					if (wait() == SerialStatus.Cancel)
					{
						return SerialStatus.Cancel;
					}
				}

				//Acknowledge any response
				if (_status != SerialStatus.Processing)
				{
					// Any decisive reply, accepted or rejected, is answered with RepOK; the send
					// result is not checked and no reply to it is awaited.
					_serialManager.SendSerial(SerialManager.SendCommand.RepOK);
				}

				if (_status == SerialStatus.Success)
				{
					return SerialStatus.Success;
				}

				//Response wait again
				retryInterval *= 2;
				System.Threading.Thread.Sleep(retryInterval);
				retryCount++;

				//cancel
				if (backgroundWorkerProgramToRadio.CancellationPending)
				{
					// Cancellation is also checked after each backoff sleep, since these sleeps
					// can grow long and no wait() follows them.
					return SerialStatus.Cancel;
				}
			}
			while (retryCount < YCE01Utility.RetryCount);

			return _status;
		}

		/// <summary>
		/// Read memory
		/// </summary>
		/// <param name="position"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		private SerialStatus sendReadSerial(int position, byte size)
		{
			// Set the retry count
			int retryCount = 0;

			// Each attempt starts with a full status check and returns its result at once unless
			// it is Success. Then ReadMemory asks for size bytes at position, and a reply through
			// ReadReceived marks success.
			do
			{
				// Status check command transmission
				SerialStatus returnStatus = sendCheckStatusSerial();
				if(returnStatus != SerialStatus.Success)
				{
					return returnStatus;
				}
				
				_status = SerialStatus.Processing;

				_waitEvent.Reset();
				_currentCommand = SerialManager.SendCommand.ReadMemory;

				if (_serialManager.SendSerial(_currentCommand, position, size))
				{
					//Wait for the response
					if (wait() == SerialStatus.Cancel)
					{
						return SerialStatus.Cancel;
					}
				}

				//Acknowledge any response
				if (_status != SerialStatus.Processing)
				{
					_serialManager.SendSerial(SerialManager.SendCommand.RepOK);
				}

				if (_status == SerialStatus.Success)
				{
					return SerialStatus.Success;
				}

				retryCount++;
			}
			while (retryCount < YCE01Utility.RetryCount);

			return _status;
		}

		/// <summary>
		/// Progress report
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void backgroundWorkerProgramToRadio_ProgressChanged(
													object sender,
													ProgressChangedEventArgs e)
		{
			// Value only grows, so the per-area offsets reported during the write, which restart
			// at 0, cannot pull the bar back.
			if (toolStripProgressBarA.Value < e.ProgressPercentage)
			{
				toolStripProgressBarA.Value = e.ProgressPercentage;

			}
		}

		/// <summary>
		/// Sequence completed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void backgroundWorkerProgramToRadio_RunWorkerCompleted(
														object sender, 
														RunWorkerCompletedEventArgs e)
		{
			// Cancelled is tested first because reading e.Result of a cancelled run throws, and
			// the catch path in DoWork sets both Cancel and Result.
			if (e.Cancelled)
			{
				DialogResult = DialogResult.Cancel;
			}
			else if (e.Result != null)
			{
				// DoWork sets Result only to error strings, so a non-null Result here is a failure
				// message.
				DialogResult = DialogResult.Abort;
                MessageBox.Show((string)e.Result, YCE01Resources.CaptionProgramToRadio, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
			else if (e.Error != null)
			{
				DialogResult = DialogResult.Abort;
				MessageBox.Show(YCE01Resources.Dialog01_22,YCE01Resources.CaptionProgramToRadio, 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				//Complete normally
				DialogResult = DialogResult.OK;

				// Only a finished write announces completion here; a successful version check is
				// handled below.
				if (txCommand == 1)
				{
					labelMainFormText.Text = YCE01Resources.Dialog01_05;
					MessageBox.Show(YCE01Resources.Dialog00_01,
						YCE01Resources.CaptionProgramToRadio, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}

			// A successful version check keeps the form open. A version not beginning with "01"
			// enables Start and focuses it; one beginning with "01" shows Dialog01_23, leaves
			// Start disabled and focuses Cancel. Every other outcome, meaning any failure or a
			// finished write, closes the form.
			if ((DialogResult == DialogResult.OK) && (txCommand == 0))
			{
				//version check
				if (!YCE01Utility.version.StartsWith("01"))
				{
					labelMainFormText.Text = YCE01Resources.CaptionStart00 + YCE01Utility.version
						+ "\r" + YCE01Resources.CaptionStart01 + "\r\r" + YCE01Resources.Dialog01_02;
					buttonMainFormStart.Enabled = true;
					buttonMainFormCancel.Enabled = true;
					// With UseMnemonic on, the & in the new texts underlines S and C as keyboard
					// shortcuts.
					buttonMainFormStart.UseMnemonic = true;
					buttonMainFormCancel.UseMnemonic = true;
					buttonMainFormStart.Text = "&Start";
					buttonMainFormCancel.Text = "&Cancel";
					ActiveControl = buttonMainFormStart;
				}
				else
				{
					labelMainFormText.Text = YCE01Resources.CaptionStart00 + YCE01Utility.version
						+ "\r" + YCE01Resources.CaptionStart01 + "\r\r" + YCE01Resources.Dialog01_23;
					buttonMainFormStart.Enabled = false;
					buttonMainFormCancel.Enabled = true;
					buttonMainFormStart.UseMnemonic = true;
					buttonMainFormCancel.UseMnemonic = true;
					buttonMainFormStart.Text = "&Start";
					buttonMainFormCancel.Text = "&Cancel";
					ActiveControl = buttonMainFormCancel;
				}
			}
			else
			{
				//DialogResult != DialogResult.OK || txCommand == 1
				Close();
			}
		}

		private void MainFrame_Load(object sender, EventArgs e)
		{
		}

		private void MainFrame_FormClosing(object sender, FormClosingEventArgs e)
		{
			// CancelAsync only raises CancellationPending. The worker stops at its next wait()
			// return or status-check retry, so it may finish after this handler returns.
			if (backgroundWorkerProgramToRadio.IsBusy)
			{
				backgroundWorkerProgramToRadio.CancelAsync();
			}
			// _serialManager is null when Init never ran, hence the check.
			if (_serialManager != null)
			{
				_serialManager.Close();
			}
			return;
		}

		#endregion 
    }
}
