/*
 * Downloads a unit's data recorder and then its alarm recorder over CAN into two files named from
 * a timestamp taken at construction: a .ADX file with a text header and a .AAX file. Extract
 * starts a BackgroundWorker, and its DoWork runs PerformExtraction on the worker thread. Each
 * recorder step sends a start request, polls RecvCANMsg and appends the bytes of segment messages.
 * It stops when the unit reports completion or cancellation, or when 5 seconds pass without a
 * segment. The steps share the _continue and _cancelled flags with CancelExtraction, and status
 * goes out through the current CANDriver's notify callbacks.
 */
using System;
using Renritia.Common;
namespace Renritia.CANManager
{
	class CANExtract
	{
		/// <summary>
		/// Keeps the current recorder's receive loop running. It is set true before each recorder
		/// and cleared on completion, on a unit cancel or on a no-data timeout, so if it is still
		/// true after a loop, _cancelled ended that loop.
		/// </summary>
		private bool _continue = false;
		/// <summary>
		/// Set by CancelExtraction or by a data-recorder timeout, and never set back to false in
		/// this class. Once set, every later step and every later Extract call on this instance
		/// takes the cancel path.
		/// </summary>
		private bool _cancelled = false;
		/// <summary>
		/// Read from CANDriver on every access, so the file paths follow the current folder, while
		/// the constructor creates only the folder that was current at that time.
		/// </summary>
		private static string _destFolder => CANDriver.DownloadedFolderPath;
		/// <summary>
		/// Timestamp stem fixed at construction; both output file names derive from it, so one
		/// instance always writes the same pair of files.
		/// </summary>
		string _rawFileName;
		string _dataFileName;
		string _alarmFileName;
		string _dataFilePath;
		string _alarmFilePath;
		double _progress = 0;
		/// <summary>
		/// Running byte count for progress. It is reset only at the start of the data recorder, so
		/// alarm progress continues from the data total.
		/// </summary>
		int _bytesTransfered;
		int _bytesToTransfer;
		/// <summary>
		/// Recorder named in a cancel request; PerformExtraction sets it before each step, and
		/// until then it holds the enum's default value.
		/// </summary>
		private CANEnums.CAN_RECORDER_TYPE _recorderBeExtracted;
		private CANEnums.DATA_EXTRACTION_REQUEST _downloadType;

		private System.ComponentModel.BackgroundWorker _bgDownloadWorker;
		private UNICAN _oUNICAN;

		public string DataFileName
		{
			get
			{
				// Rebuilt from _rawFileName on every read, so the backing field only caches the
				// last result.
				_dataFileName = string.Format("{0}.ADX", _rawFileName);
				return _dataFileName;
			}
			private set { _dataFileName = value; }
		}

		public string AlarmFileName
		{
			get
			{
				_alarmFileName = string.Format("{0}.AAX", _rawFileName);
				return _alarmFileName;
			}
			private set { _alarmFileName = value; }
		}

		public string DataFilePath
		{
			get
			{
				// Combines the current destination folder with the .ADX name, so the result moves
				// if CANDriver's folder path changes.
				_dataFilePath = System.IO.Path.Combine(_destFolder, DataFileName);
				return _dataFilePath;
			}
			private set { _dataFilePath = value; }
		}

		public string AlarmFilePath
		{
			get
			{
				_alarmFilePath = System.IO.Path.Combine(_destFolder, AlarmFileName);
				return _alarmFilePath;
			}
			private set { _alarmFilePath = value; }
		}

		public CANEnums.DATA_EXTRACTION_REQUEST DownloadType
		{
			get { return _downloadType; }
			set { _downloadType = value; }
		}

		public CANExtract(UNICAN oUNICAN)
		{
			_bgDownloadWorker = new System.ComponentModel.BackgroundWorker();
			// Cancellation support lets CancelAsync set CancellationPending, which DoWork checks.
			_bgDownloadWorker.WorkerSupportsCancellation = true;
			_bgDownloadWorker.WorkerReportsProgress = true;
			_bgDownloadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(bgWorker_DoWork);
			_bgDownloadWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bgWorker_ProgressChanged);
			_bgDownloadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);

			_rawFileName = GetFormattedDateTime();
			// The folder must exist before the extraction steps open files in it.
			if (!System.IO.Directory.Exists(_destFolder))
			{
				System.IO.Directory.CreateDirectory(_destFolder);
			}
			_bytesToTransfer = 0;
			_bytesTransfered = 0;
			// Sent by SendStartRequest as the second payload byte; a trip request is replaced by a
			// quick one there.
			_downloadType = CANEnums.DATA_EXTRACTION_REQUEST.DATA_EXTRACT_ALL;
			_oUNICAN = oUNICAN;
		}

		~CANExtract()
		{
			// Delegates compare equal by target and method, so these new instances remove the
			// handlers added in the constructor.
			_bgDownloadWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(bgWorker_DoWork);
			_bgDownloadWorker.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(bgWorker_ProgressChanged);
			_bgDownloadWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
		}

		#region "Thread Methods"

		private void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Checked only here, before extraction starts. A cancel during the run is handled by
			// the steps' own loops, so e.Cancel and the completed handler's message apply only to
			// this early case.
			if (_bgDownloadWorker.CancellationPending || _cancelled)
			{
				SendCancelRequest();
				e.Cancel = true;
				return;
			}
			else
			{
				PerformExtraction();
			}
		}

		private void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// True only when DoWork set e.Cancel, that is, when the cancel came before extraction
			// began.
			if (e.Cancelled == true)
			{
				CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke("Extraction Cancelled.");
			}
		}

		private void bgWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
		}
		#endregion // end thread

		private string GetFormattedDateTime()
		{
			// Takes each part from a separate DateTime.Now read. {0:00} pads to at least two
			// digits, so month 3 gives 03 while the year keeps all four digits, in the pattern
			// YYYY_MM_DD_HH-mm-ss.
			return string.Format("{0:00}_{1:00}_{2:00}_{3:00}-{4:00}-{5:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
		}

		internal void Extract()
		{
			// A call while a run is in progress does nothing, since RunWorkerAsync throws on a
			// busy worker.
			if (_bgDownloadWorker != null && (!_bgDownloadWorker.IsBusy))
			{
				_bgDownloadWorker.RunWorkerAsync();
			}
		}

		private void PerformExtraction()
		{
			bool result = true;
			// Each step runs only while _cancelled is clear; a cancel or a no-data timeout in the
			// data step sets it and so skips the alarm recorder.
			if (result && (!_cancelled))
			{
				// The previous step leaves _continue false, so it must be set again before each
				// loop.
				_continue = true;
				_recorderBeExtracted = CANEnums.CAN_RECORDER_TYPE.DATA_RECORDER;
				ExtractDataRecorder();
			}

			if ((result) && (!_cancelled))
			{
				_continue = true;
				_recorderBeExtracted = CANEnums.CAN_RECORDER_TYPE.ALARM_RECORDER;
				ExtractAlarmRecorder();
			}
		}

		private bool ExtractDataRecorder()
		{
			bool result = true;
			bool firstStart = true;
			long id;
			int count = 0;

			string tractorID = "";
			string unitSerialNumber = "";
			string microSerialNumber = "";
			string microSwVersion = "";
			string modelNumber = "";
			System.IO.BinaryWriter streamADX = null;
			System.IO.FileStream fs = null;
			try
			{
				_bytesTransfered = 0;
				CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"{"Extraction started"} at {DateTime.Now.ToString()}");
				CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, true, "Extraction Started.", string.Empty);
				// Each device read is skipped once a cancel arrives, which leaves that header
				// value empty.
				if (!_cancelled)
				{
					tractorID = VELNOLORControllerWrapper.CurrentInstance.ReadTractorSerialNumber();
				}
				if (!_cancelled)
				{
					unitSerialNumber = VELNOLORControllerWrapper.CurrentInstance.ReadUnitSerialNumber();
				}
				if (!_cancelled)
				{
					microSerialNumber = VELNOLORControllerWrapper.CurrentInstance.ReadCCUModuleSerialNumber();
				}
				if (!_cancelled)
				{
					VELNOLORControllerWrapper.CurrentInstance.ReadModulesSoftwareVersion(out microSwVersion, out _, out _, out _, out _, true);
				}
				if (!_cancelled)
				{
					// read and append model number
					int readValue = -9999;
					// Up to three reads 30 ms apart, stopping at the first non-negative value. For
					// example, reads of -1 then 4 use 4 after one wait; if all three fail, the
					// last negative value goes to the model lookup.
					for (int readRetry = 0; readRetry < 3; readRetry++)
					{
						readValue = VELNOLORControllerWrapper.CurrentInstance.ReadModelNumber();
						if (readValue >= 0) break;
						System.Threading.Tasks.Task.Delay(30).Wait();
					}
					modelNumber = Utility.GetModelByMappingId(readValue).DisplayName;
				}
				// A cancel during the reads ends the step before the file is created.
				if (_cancelled)
				{
					CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, "Extraction cancelled", string.Empty);
					_continue = false;
					return false;
				}
				else
				{
					UNICAN.CANMsg canMsg = new UNICAN.CANMsg();
					// Closing the writer also closes fs. The finally closes both again to cover an
					// exception thrown before or inside the using, and closing an already closed
					// stream does nothing.
					fs = new System.IO.FileStream(DataFilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
					using (streamADX = new System.IO.BinaryWriter(fs, System.Text.Encoding.ASCII))
					{
						var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
						// en-US is set only for this call because '/' and ':' in a custom format
						// become the culture's separators; the next line restores the original
						// culture.
						System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
						string extractionTime = DateTime.Now.ToString("yy/MM/dd HH:mm");
						System.Threading.Thread.CurrentThread.CurrentCulture = culture;
						string extractionMethod = string.Format("WELVEVIA {0}", Utilities.WelveViaVersion);

						// Header lines are written as raw bytes in the form Name:value followed by
						// \n, so the file starts with readable text.
						streamADX.Write(System.Text.Encoding.ASCII.GetBytes(string.Format("Filename:{0}\n", DataFileName)));
						streamADX.Write(Utility.StringToBytes(string.Format("Extraction Time:{0}\n", extractionTime)));
						streamADX.Write(Utility.StringToBytes(string.Format("Extraction Method:{0}\n", extractionMethod)));
						streamADX.Write(Utility.StringToBytes(string.Format("Micro Software Revision:{0}\n", microSwVersion)));
						streamADX.Write(Utility.StringToBytes(string.Format("Micro Serial Number:{0}\n", microSerialNumber)));
						streamADX.Write(Utility.StringToBytes(string.Format("Tractor ID:{0}\n", tractorID)));
						streamADX.Write(Utility.StringToBytes(string.Format("Unit Serial Number:{0}\n", unitSerialNumber)));
						streamADX.Write(Utility.StringToBytes(string.Format("Model Number:{0}\n", modelNumber)));

						// A single NUL byte separates the text header from the recorder bytes that
						// follow.
						streamADX.Write(System.Text.Encoding.ASCII.GetBytes("\0"));

						// If no segment arrives for 5 seconds, the run is cancelled with a
						// no-data message.
						DateTime noDataDeadline = DateTime.Now.AddSeconds(5);

						while (_continue && !_cancelled)
						{
							if (firstStart)
							{
								// Sent once, after the header is written and the deadline is set.
								SendStartRequest(CANEnums.CAN_RECORDER_TYPE.DATA_RECORDER, null);
								firstStart = false;
							}
							// While RecvCANMsg returns nothing, the loop spins back to this point,
							// so this check is what ends a silent run. It also sets _cancelled,
							// which stops the alarm step.
							if (noDataDeadline < DateTime.Now)
							{
								_cancelled = true;
								_continue = false;
								streamADX.Close();
								fs.Close();
								CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, "MSG_EXTRACTION_NO_DATA", string.Empty);
								break;
							}
							bool msgRec = _oUNICAN.RecvCANMsg(ref canMsg);
							if (msgRec == true)
							{
								// The low 10 bits of the ID select the command; bits 16 to 21 form
								// a field that must equal 58 for the message to be handled, and
								// other messages are skipped.
								id = (canMsg.ID & 0x3FF);

								if (58 == ((canMsg.ID >> 16) & 0x3F))
								{
									// A trip first-segment message has its size subtracted from
									// _bytesToTransfer and then falls through to the command
									// handling below.
									if (id == (long)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_RECORDER_DATA && canMsg.Data[0] == (int)CANEnums.MAIN_RECORDER_DATA_ID_ENUM.MAIN_VELNOLOR_TRIP_RECORDER_1 && canMsg.Data[1] == (int)CANEnums.TRIP_RECORDER_TYPE.TRIP_FIRST_SEGMENT)
									{
										int fileSizeFromMicro = 0;
										fileSizeFromMicro = Utility.BytesToInteger(canMsg.Data, 2, 4);
										_bytesToTransfer -= fileSizeFromMicro;
									}
								}
								else
								{
									// Messages that fail the filter do not push the deadline back,
									// so a stream of them cannot keep the loop alive.
									if (noDataDeadline < DateTime.Now)
									{
										_cancelled = true;
										_continue = false;
										streamADX.Close();
										fs.Close();
										CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, "MSG_EXTRACTION_NO_DATA", string.Empty);
										break;
									}
									continue;
								}
							}
							else
							{
								continue;
							}
							//-- Message Received
							if (id != (long)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_RECORDER_DATA)
							{
								switch (id)
								{
									case (long)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_RECORDER_DATA_SEGMENT:
										// Only segments push the deadline 5 seconds ahead.
										noDataDeadline = DateTime.Now.AddSeconds(5);
										_bytesTransfered += canMsg.Length;
										// Writes Length bytes of the payload, one raw byte each.
										for (byte j = 0; j < canMsg.Length; j++)
										{
											streamADX.Write(canMsg.Data[j]);
										}
										// Reports the running byte total on every 50th segment,
										// that is, after segments 50, 100, 150 and so on.
										if (++count % 50 == 0)
										{
											CANDriver.GetCurrentInstance().NotifyUpgradeProgress?.Invoke(_bytesTransfered, "Extracted - " + _bytesTransfered + " bytes");
										}
										break;

									case (long)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_RECORDER_EXTRCT_COMPLETE:
										// The file is closed before the completion callback, so it
										// is flushed and released when the caller receives
										// DataFilePath.
										streamADX.Close();
										fs.Close();
										CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(true, false, "Extraction Completed", DataFilePath);
										_continue = false;
										break;

									case (long)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_CANCELED:
										CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, "Extraction cancelled", string.Empty);
										_continue = false;
										result = false;
										break;

									case (long)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_BYTES_TO_RECORD:
										// The announced total goes to NotifySize and does not
										// change the loop.
										int bytesToRecord = Utility.BytesToInteger(canMsg.Data, 4, 4);
										CANDriver.GetCurrentInstance().NotifySize?.Invoke(bytesToRecord);
										break;
								}
							}
						} //-- end of while.
						if (_continue)
						{
							// A local cancel ended the loop: the unit is told to stop and the caller that the run ended.
							SendCancelRequest();
							CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, "Extraction cancelled", string.Empty);
						}
					}//-- using created file.

				}//-- end for cancelled else.
			}
			catch (System.Exception ex)
			{
				// Errors are only logged; the finally still closes the writer and the stream.
				CANLogger.WriteLog($"Message - {ex.Message} \n Stacktrace - {ex.StackTrace}");
			}
			finally
			{
				if (streamADX != null)
				{
					streamADX.Close();
				}//>>close file
				if (fs != null)
				{
					fs.Close();
				}
			}

			return result;
		}

		/// <summary>
		/// Ends with a no-data message when no segment arrives for 5 seconds, as the data
		/// recorder does.
		/// </summary>
		private bool ExtractAlarmRecorder()
		{
			bool result = true;
			long id;
			int count = 0;
			bool firstStart = true;
			UNICAN.CANMsg msg = new UNICAN.CANMsg();
			// The nested usings dispose the writer and then fs on any exit. Exceptions are not
			// caught in this method, so they reach the worker.
			using (System.IO.FileStream fs = new System.IO.FileStream(AlarmFilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite))
			using (System.IO.BinaryWriter streamAAX = new System.IO.BinaryWriter(fs, System.Text.Encoding.ASCII))
			{
				streamAAX.Write(Utility.StringToBytes(string.Format("Filename:{0}\n", DataFileName)));
				string extractionMethod = string.Format("WELVEVIA {0}", Utilities.WelveViaVersion);
				// BinaryWriter.Write(string) prefixes each string with its length as a 7-bit
				// encoded integer, so these two lines are laid out differently from the raw-byte
				// line above.
				streamAAX.Write(string.Format("Extraction Method:{0}\n", extractionMethod));
				streamAAX.Write("RECORDED ALARM BUFFER\n");
				DateTime noDataDeadline = DateTime.Now.AddSeconds(5);

				while (_continue && !_cancelled)
				{
					if (firstStart)
					{
						SendStartRequest(CANEnums.CAN_RECORDER_TYPE.ALARM_RECORDER, null);
						firstStart = false;
					}
					// Unlike the data step, a timeout here leaves _cancelled clear and only makes
					// the method return false.
					if (noDataDeadline < DateTime.Now)
					{
						_continue = false;
						result = false;
						CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, "MSG_EXTRACTION_NO_DATA", string.Empty);
						break;
					}

					//-- IF EXTRT mesg received.
					bool msgRec = _oUNICAN.RecvCANMsg(ref msg);
					if (msgRec == true)
					{
						id = (msg.ID & 0x3FF);

						// Uses the same field-58 filter as the data step, but does no size check
						// here.
						if (58 == ((msg.ID >> 16) & 0x3F))
						{
							switch (id)
							{
								case (long)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_RECORDER_DATA_SEGMENT:
									noDataDeadline = DateTime.Now.AddSeconds(5);
									// Because this count is not reset for the alarm step, its
									// progress totals include the data recorder's bytes.
									_bytesTransfered += msg.Length;
									for (byte j = 0; j < msg.Length; j++)
									{
										streamAAX.Write(msg.Data[j]);
									}
									if (++count % 50 == 0)
									{
										CANDriver.GetCurrentInstance().NotifyUpgradeProgress?.Invoke(_bytesTransfered, "Extracted - " + _bytesTransfered + " bytes");
									}
									break;

								case (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_RECORDER_EXTRCT_COMPLETE:
									streamAAX.Close();
									fs.Close();
									CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(true, false, "Extraction Completed", DataFileName);
									_continue = false;
									break;

								// The unit's cancel is reported only as an output message here,
								// not through NotifyUpgradeComplete as in the data step.
								case (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_CANCELED:
									CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke("Extraction cancelled");
									_continue = false;
									result = false;
									break;

								case (int)CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_BYTES_TO_RECORD:
									int bytesToRecord = Utility.BytesToInteger(msg.Data, 4, 4);
									CANDriver.GetCurrentInstance().NotifySize?.Invoke(bytesToRecord);
									break;

								default:
									break;
							}
						}
					}
					//-- Message Received
				} //-- end of while.
				if (_continue)
				{
					// A local cancel ended the loop: the unit is told to stop and the caller that the run ended.
					SendCancelRequest();
					CANDriver.GetCurrentInstance().NotifyUpgradeComplete?.Invoke(false, false, "Extraction cancelled", string.Empty);
				}
			}//-- using file created
			return result;
		}

		internal void CancelExtraction()
		{
			// The flag is set before CancelAsync so the receive loops on the worker thread stop at
			// their next check.
			_cancelled = true;
			_bgDownloadWorker.CancelAsync();
		}

		private void SendStartRequest(CANEnums.CAN_RECORDER_TYPE recorder, System.IO.StreamWriter streamWriter)
		{
			if (_cancelled)
				return;
			// A trip request is changed to quick in the field itself, so it stays quick for the
			// alarm step and for later runs.
			if (_downloadType == CANEnums.DATA_EXTRACTION_REQUEST.DATA_EXTRACT_TRIP)
			{
				_downloadType = CANEnums.DATA_EXTRACTION_REQUEST.DATA_EXTRACT_QUICK;
			}
			UNICAN.CANMsg canMsg = new UNICAN.CANMsg();
			// The payload is two bytes: the recorder, then the request type.
			canMsg.ID = CANMessage.GetInstance().CreateCANID((CANEnums.CAN_COMMAND_TYPE.CAN_CMD_START_EXTRACTION), 0x20, CANEnums.CAN_MESAGE_TYPE.CAN_MSG_TYPE_GRR);
			canMsg.Length = 2;
			canMsg.Data = new byte[canMsg.Length];
			canMsg.Data[0] = (byte)recorder;
			canMsg.Data[1] = (byte)_downloadType;
			// Both callers pass null, so this class writes no trace; a writer would get one line
			// with the hex ID, the length and the dash-separated bytes.
			if (streamWriter != null)
			{
				streamWriter.WriteLine("Tx \t {0} \t {1} \t {2}",
									canMsg.ID.ToString("X"), canMsg.Length, BitConverter.ToString(canMsg.Data));
			}
			_oUNICAN.SendCANMsg(canMsg);
			CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Extraction Type: {_downloadType}");
		}

		private void SendCancelRequest()
		{
			UNICAN.CANMsg msg = new UNICAN.CANMsg();

			msg.ID = CANMessage.GetInstance().CreateCANID(CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_CANCELED,
													   0x20,
													   CANEnums.CAN_MESAGE_TYPE.CAN_MSG_TYPE_GRR);
			msg.Length = 1;
			msg.Data = new byte[msg.Length];
			// Names the recorder last set by PerformExtraction, so a cancel during the data step
			// names the data recorder.
			msg.Data[0] = (byte)_recorderBeExtracted;

			_oUNICAN.SendCANMsg(msg);
			CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke("Extraction cancelled");
		}
	}
}
