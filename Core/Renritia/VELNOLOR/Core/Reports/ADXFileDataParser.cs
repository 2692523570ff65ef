/*
 * Parses a binary log file whose text header lines are followed by framed binary event records. It
 * produces the header details, report rows with display units, the distinct record times, and sets
 * of enabled events, enabled sensors and alarms. GetADXFileParsedData rewinds and reads the header
 * through ReadAdxFileInformation, which leaves the stream past it, then calls ReadADXRecord
 * repeatedly. ReadADXRecord locates a 0x23 0x23 marker, decodes the ten-byte header and accepts
 * the body only if it ends in 0x25 and its checksum sums to zero. EventFactory decodes each
 * accepted payload, and all reads share one ADXStream position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELNOLOR.EventsParser;
using Renritia.Common;
using static Renritia.Common.Enumerations;
using Renritia.Common.Reports;

namespace Renritia.VELNOLOR.Core.Reports
{
    internal class ADXFileDataParser
    {
        private string mFilePath;
        private ADXStream mAdxStream;
        private DateTime fileStartDate;
        private DateTime fileEndDate;
        /// <summary>
        /// Sentinel matching the -1 failure result of ADXStream.ReadByteFromStream.
        /// </summary>
        private readonly int EOF = -1;

        /// <summary>
        /// Set by GetADXFileInfo or GetADXFileParsedData; null before either runs, or when not even
        /// the first byte of the file can be read.
        /// </summary>
        public ADXFileInfo CurrentADXFileInfo { get; private set; }

        public List<DateTime> AllDateTimesList { get; private set; }

        public List<ReportDataModel> ParsedADXRecords { get; private set; }

        /// <summary>
        /// Field IDs of accepted records other than 254; being a set, it holds each ID once however
        /// many records carry it.
        /// </summary>
        private HashSet<byte> enabledEventsSet;

        /// <summary>
        /// IDs of DI rows taken from field 254 records.
        /// </summary>
        private HashSet<byte> enabledSensorsSet;
        /// <summary>
        /// Alarm numbers from every row of field 72 records, each kept once.
        /// </summary>
        private HashSet<Int16> mAlarmsApplicableForTheReport;

        /// <summary>
        /// Each read builds a new list from the set, so callers cannot change the set through it;
        /// HashSet enumeration does not promise insertion order.
        /// </summary>
        public List<byte> EnabledEvents => enabledEventsSet?.ToList();

        public List<byte> EnabledSensors => enabledSensorsSet?.ToList();

        public List<Int16> AlarmsApplicableForTheReport => mAlarmsApplicableForTheReport?.ToList();

        /// <summary>
        /// The three sets always start empty, so the list properties return empty lists, not null,
        /// before parsing. Creating the ADXStream loads the whole file, so a missing or unreadable
        /// path throws here.
        /// </summary>
        internal ADXFileDataParser(string filePath)
        {
            mFilePath = filePath;
            mAdxStream = new ADXStream(filePath);

            if (enabledEventsSet == null)
            {
                enabledEventsSet = new HashSet<byte>();
            }

            if (enabledSensorsSet == null)
            {
                enabledSensorsSet = new HashSet<byte>();
            }

            if (mAlarmsApplicableForTheReport == null)
            {
                mAlarmsApplicableForTheReport = new HashSet<Int16>();
            }
        }

        /// <summary>
        /// Closes the stream; any later offset change or read on this instance throws
        /// ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            mAdxStream?.Close();
        }

        /// <summary>
        /// Returns null for a blank path. After reading the header it rewinds to offset 0, leaving
        /// the stream at the start for later calls.
        /// </summary>
        public ADXFileInfo GetADXFileInfo()
        {
            if (string.IsNullOrWhiteSpace(mFilePath))
            {
                return null;
            }

            CurrentADXFileInfo = ReadAdxFileInformation();
            mAdxStream.SetCurrentOffset(0);
            return CurrentADXFileInfo;
        }

        /// <summary>
        /// Reads header lines byte by byte, each ending at 0x0A. It stops when a line begins with a
        /// zero byte, after the Model Number line, or at the end of the data. Each line is split on
        /// ':' and matched by exact key, and values keep any spaces after the colon. It returns
        /// null only when the first byte cannot be read; otherwise missing keys leave their fields
        /// empty, and a missing extraction time stays the default DateTime.
        /// </summary>
        private ADXFileInfo ReadAdxFileInformation()
        {
            byte[] singleByteBuff = new byte[1];
            DateTime extractionDateTime = new DateTime();
            string extractionMethod = string.Empty;
            string microSoftVersion = string.Empty;
            string modelNumber = string.Empty;
            string logFileName = string.Empty;
            string microSerialNumber = string.Empty;
            string tractorId = string.Empty;
            string unitSerialNumber = string.Empty;
            String strHeaderInfo = string.Empty;
            try
            {
                if (mAdxStream.ReadByteFromStream(0, 1, ref singleByteBuff) == -1)
                {
                    return null;
                }

                // A zero byte at the start of a line ends the header.
                while (singleByteBuff[0] != 0)
                {
                    while (singleByteBuff[0] != 0x0A)
                    {
                        // The 0x0A terminator itself is not appended, because the inner loop exits
                        // on it.
                        strHeaderInfo += Utilities.ByteToString(singleByteBuff);
                        if (mAdxStream.ReadByteFromStream(0, 1, ref singleByteBuff) == -1)
                        {
                            break;
                        }
                    }

                    string[] strTemp = strHeaderInfo.Split(':');
                    // Extraction Time passes with more than two parts because its time contains a
                    // colon; every other key needs exactly one colon in its line.
                    if ((strTemp.Length == 2) || (strTemp[0] == "Extraction Time"))
                    {
                        if (strTemp[0] == "Filename")
                        {
                            logFileName = strTemp[1];
                        }
                        else if (strTemp[0] == "Extraction Time")
                        {
                            extractionDateTime = FormatDateTime(strTemp);
                        }
                        else if (strTemp[0] == "Extraction Method")
                        {
                            extractionMethod = strTemp[1];
                        }
                        else if (strTemp[0] == "Micro Software Revision")
                        {
                            microSoftVersion = strTemp[1];
                        }
                        else if (strTemp[0] == "Micro Serial Number")
                        {
                            microSerialNumber = strTemp[1];
                        }
                        else if (strTemp[0] == "Tractor ID")
                        {
                            tractorId = strTemp[1];
                        }
                        else if (strTemp[0] == "Unit Serial Number")
                        {
                            unitSerialNumber = strTemp[1];
                        }
                        else if (strTemp[0] == "Model Number")
                        {
                            modelNumber = strTemp[1];
                            // Model Number is treated as the last header line, so reading stops
                            // just past that line's 0x0A.
                            break;
                        }
                    }

                    strHeaderInfo = string.Empty;
                    if (mAdxStream.ReadByteFromStream(0, 1, ref singleByteBuff) == -1)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // Also reached after an exception, such as a malformed extraction time, with the
            // fields read before it.
            return new ADXFileInfo(logFileName, extractionDateTime, extractionMethod, microSoftVersion, microSerialNumber, tractorId, unitSerialNumber, modelNumber);
        }

        /// <summary>
        /// Expects the parts from splitting "key:date hour:minute" on ':'. Dots and dashes in the
        /// date become slashes, the date is read as year/month/day, and the hour follows the first
        /// space. A year of one or two digits gets "20" prefixed. The date must follow the colon
        /// directly, because a leading space makes the first space-separated part empty and the
        /// month index throws.
        /// </summary>
        private DateTime FormatDateTime(string[] strHeaderInfo)
        {
            if (strHeaderInfo[1].IndexOf(".") > 0)
            {
                strHeaderInfo[1] = strHeaderInfo[1].Replace('.', '/');
            }

            if (strHeaderInfo[1].IndexOf("-") > 0)
            {
                strHeaderInfo[1] = strHeaderInfo[1].Replace('-', '/');
            }

            string Year = strHeaderInfo[1].Split(' ')[0].Split('/')[0];
            string Month = strHeaderInfo[1].Split(' ')[0].Split('/')[1];
            string Day = strHeaderInfo[1].Split(' ')[0].Split('/')[2];
            string hh = strHeaderInfo[1].Split(' ')[1];
            // The minute is the third colon-separated part; seconds are set to zero.
            string mm = strHeaderInfo[2];
            if (Year.Length <= 2)
            {
                Year = "20" + Year;
            }

            DateTime dt = new DateTime(Convert.ToInt32(Year.Trim()), Convert.ToInt32(Month.Trim()),
                Convert.ToInt32(Day.Trim()), Convert.ToInt32(hh.Trim()), Convert.ToInt32(mm.Trim()), 0);
            return dt;
        }

        /// <summary>
        /// Rebuilds the results on each call: the lists are replaced, the stream is rewound, and
        /// the header is read again, which also moves the stream past the text header before record
        /// scanning. The three sets are not cleared, so a repeat call adds to them. Exceptions are
        /// logged and the rows gathered so far are returned; a null return means the header could
        /// not be read.
        /// </summary>
        internal List<ReportDataModel> GetADXFileParsedData()
        {
            try
            {
                this.ParsedADXRecords = new List<ReportDataModel>();
                this.AllDateTimesList = new List<DateTime>();
                // Rewinding also clears IsEndOfStream, so the loop below runs even after an
                // earlier parse reached the end.
                mAdxStream.SetCurrentOffset(0);

                // Read the complete ADX file information
                CurrentADXFileInfo = ReadAdxFileInformation();
                if (CurrentADXFileInfo == null)
                {
                    return null;
                }

                List<ReportDataModel> parsedData;
                string tempUnit = Members.TemperatureUnit == Temperature.Celsius ? $" {"°C"}" : $" {"°F"}";
                string pressureUnit = $" {Utilities.GetPressureUnit()}";

                // Ends when a failed read has set IsEndOfStream or when ReadADXRecord reports EOF.
                while (!mAdxStream.IsEndOfStream)
                {
                    if (ReadADXRecord(out ADXDataRecordInfo adxDataRecordInfo) == EOF)
                    {
                        break;
                    }

                    var tempRecordData = adxDataRecordInfo.RecordData;
                    // Removes the checksum and tailer bytes so EventFactory gets only the payload;
                    // an accepted record has Length of at least 2.
                    Array.Resize(ref tempRecordData, tempRecordData.Length - 2);
                    adxDataRecordInfo.RecordData = tempRecordData;
                    parsedData = EventFactory.INSTANCE.GetParsedEventData(adxDataRecordInfo);
                    if (parsedData != null)
                    {
                        //Get ENABLED SENSORS and ENABLED EVENTS.
                        if (adxDataRecordInfo.FieldID != 254)
                        {
                            // Records with field ID 254 feed the sensor set below instead of this
                            // event set.
                            enabledEventsSet.Add(adxDataRecordInfo.FieldID);
                        }

                        foreach (var item in parsedData)
                        {
                            if (item.ParameterUnitValueType == ParameterUnitType.Temperature)
                            {
                                // Only value text that parses as a number is converted and given a
                                // unit.
                                if (double.TryParse(item.ValueContent, out double result))
                                {
                                    if (Members.TemperatureUnit == Temperature.Fahrenheit)
                                    {
                                        // Conversion runs only for the Fahrenheit setting; format
                                        // 0.0 rounds the new text to one decimal, e.g. 98.64
                                        // becomes "98.6".
                                        item.SensorValue = UnitsValueConverter.ConvertTemperatureTo(item.SensorValue, Temperature.Fahrenheit);
                                        item.ValueContent = string.Format(Utilities.culture, "{0:0.0}", item.SensorValue);
                                    }

                                    item.UnitContent = tempUnit;
                                }
                            }
                            else if (item.ParameterUnitValueType == ParameterUnitType.Pressure)
                            {
                                if (double.TryParse(item.ValueContent, out double result))
                                {
                                    // For any setting other than Psi, the value and text stay as
                                    // decoded and only the suffix is set.
                                    if (Members.PressureUnit == Pressure.Psi)
                                    {
                                        item.SensorValue = UnitsValueConverter.ConvertPressure(item.SensorValue);
                                        item.ValueContent = string.Format(Utilities.culture, "{0:0.0}", item.SensorValue);
                                    }

                                    item.UnitContent = pressureUnit;
                                }
                            }
                            else if (item.ParameterUnitValueType == ParameterUnitType.Voltage)
                            {
                                // Adds " V" only inside the open range -1024 to 1024 and when the
                                // text does not already end in V in either case; e.g. text "13.8"
                                // gets the suffix, but "13.8V" does not.
                                if (item.SensorValue < 1024 && item.SensorValue > -1024 && !item.ValueContent.TrimEnd().ToUpper().EndsWith("V"))
                                {
                                    item.UnitContent = " V";
                                }
                            }
                            else if (item.ParameterUnitValueType == ParameterUnitType.Time)
                            {
                                // Exact, case-sensitive match on the row label; every other time
                                // row is shown in minutes.
                                if (item.DataContent == "Auto Temp Start Duration")
                                {
                                    item.UnitContent = " Hours";
                                }
                                else { item.UnitContent = " Minutes"; }
                            }
                            else if (item.ParameterUnitValueType == ParameterUnitType.Power)
                            {
                                item.UnitContent = " Watt";
                            }

                            // Checked for every row of the record regardless of unit type, so each
                            // row of a field 72 record adds its alarm number.
                            if (adxDataRecordInfo.FieldID == 72)
                            {
                                mAlarmsApplicableForTheReport.Add(item.AlarmNumber);
                            }
                            else if (adxDataRecordInfo.FieldID == 254 &&
                                (item.RecordCategory == DataTypeEnum.DI))
                            {
                                // Only DI rows of field 254 records count as enabled sensors.
                                enabledSensorsSet.Add((byte)item.ID);
                            }
                        }

                        ParsedADXRecords.AddRange(parsedData);
                        // A record's time is recorded only when EventFactory returned rows for it.
                        AddDateTimeInList(adxDataRecordInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace; execution then falls through and returns the
                // rows parsed before the failure.
                CANLogger.WriteLog(string.Format("ADXFileDataparser GetADXFileParsedData {0} \n {1}", ex.Message, ex.StackTrace));
            }

            return this.ParsedADXRecords;
        }

        /// <summary>
        /// Returns 0 with the record filled, or EOF once no further marker exists. Each rejection
        /// moves the search start one byte past the previous start and searches again, so the scan
        /// always advances toward the end of the data.
        /// </summary>
        private int ReadADXRecord(out ADXDataRecordInfo adxDataRecordInfo)
        {
            byte[] tenByteBuff = new byte[10];
            adxDataRecordInfo = new ADXDataRecordInfo();
            try
            {
                // Event structure: 'ID', 'ID', DRTT, Seconds[0,1,2,3], Comm Source, Length L[0], L[1], Payload[0->(L-1)], CRC, '%'
                bool isValidatedRecord = false;
                long lastValidatedPosition = mAdxStream.GetCurrentOffset();
                do
                {
                    //Event Records are of variable length.
                    //See Data Recorder for more info on event record structure and byte interpretation
                    int result = FindReadAdxHeaderBytes(lastValidatedPosition, tenByteBuff);
                    if (result == EOF)
                    {
                        return EOF;
                    }

                    //Process ADX header for various event information. (Header contains 10bytes)
                    result = ProcessAdxHeader(ref adxDataRecordInfo, ref tenByteBuff);
                    // Rejects a header whose length cannot hold checksum and tailer (0 or 1), which
                    // would make the tailer or checksum index negative, or implausibly large.
                    if ((adxDataRecordInfo.Length > 5000) || (adxDataRecordInfo.Length < 2) || (result == EOF))
                    {
                        isValidatedRecord = false;
                        lastValidatedPosition++;
                    }
                    else
                    {
                        // Length counts payload, checksum and tailer, so this one read consumes
                        // the whole body.
                        byte[] eventRecord = new byte[adxDataRecordInfo.Length];
                        result = mAdxStream.ReadByteFromStream(0, adxDataRecordInfo.Length, ref eventRecord);
                        adxDataRecordInfo.RecordData = eventRecord;
                        if (result == EOF)
                        {
                            isValidatedRecord = false;
                            lastValidatedPosition++;
                        }
                        else
                        {
                            // The tailer is the final body byte and the checksum the one before
                            // it.
                            adxDataRecordInfo.TailerTag = adxDataRecordInfo.RecordData[(adxDataRecordInfo.Length - 1)];
                            adxDataRecordInfo.CheckSum = adxDataRecordInfo.RecordData[(adxDataRecordInfo.Length - 2)];
                            if (adxDataRecordInfo.TailerTag != 0x25)
                            {
                                isValidatedRecord = false;
                                lastValidatedPosition++;
                            }
                            else
                            {
                                // e.g. payload 0x01, 0x02, 0x03 sums to 0x06, so a checksum byte
                                // of 0xFA makes the total wrap to 0 and the record passes.
                                if (CalculateCheckSum(adxDataRecordInfo) == 0)
                                {
                                    isValidatedRecord = true;
                                }
                                else
                                {
                                    isValidatedRecord = false;
                                    lastValidatedPosition++;
                                }
                            }
                        }
                    }
                }
                while (!isValidatedRecord);
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Seeks to lastValidatedPosition, which clears IsEndOfStream, then reads single bytes
        /// until two consecutive 0x23 bytes appear, leaving the stream right after them. Returns
        /// EOF if the data ends first.
        /// </summary>
        private int FindReadAdxHeaderBytes(long lastValidatedPosition, byte[] tenByteBuff)
        {
            // Goto the last READ position
            mAdxStream.SetCurrentOffset(lastValidatedPosition);

            int result;
            do
            {
                byte[] singleByteBuff = new byte[1];
                byte[] singleByteNextBuff = new byte[1];
                result = mAdxStream.ReadByteFromStream(0, 1, ref singleByteBuff);
                if (result == EOF)
                {
                    return EOF;
                }

                if (singleByteBuff[0] == 0x23)
                {
                    result = mAdxStream.ReadByteFromStream(0, 1, ref singleByteNextBuff);
                    if (result == EOF)
                    {
                        return EOF;
                    }

                    if (singleByteNextBuff[0] == 0x23)
                    {
                        tenByteBuff[0] = tenByteBuff[1] = 0x23;
                        break;
                    }
                }
            }
            while (result != EOF);

            return 0;
        }

        /// <summary>
        /// Copies the marker into HeaderID before the reads below overwrite the start of
        /// tenByteBuff. It then reads the field ID byte and seven more bytes: a four-byte seconds
        /// count, the comm source byte and a two-byte length. It returns EOF if any of those bytes
        /// is missing.
        /// </summary>
        private int ProcessAdxHeader(ref ADXDataRecordInfo adxHeader, ref byte[] tenByteBuff)
        {
            adxHeader.HeaderID = new byte[2];
            adxHeader.HeaderID[0] = tenByteBuff[0];
            adxHeader.HeaderID[1] = tenByteBuff[1];

            if (mAdxStream.ReadByteFromStream(0, 1, ref tenByteBuff) == EOF)
            {
                return EOF;
            }

            adxHeader.FieldID = tenByteBuff[0];
            if (mAdxStream.ReadByteFromStream(0, 7, ref tenByteBuff) == EOF)
            {
                return EOF;
            }

            // BitConverter decodes bytes 0 to 3 in the machine's byte order.
            uint time = BitConverter.ToUInt32(tenByteBuff, 0);
            adxHeader.Time = ManagedDateTimeConvertor(time);
            adxHeader.CommSource = tenByteBuff[4];
            byte[] tempLength = new byte[2];
            Array.Copy(tenByteBuff, 5, tempLength, 0, 2);
            adxHeader.Length = BitConverter.ToUInt16(tempLength, 0); // lengthData 7,8 bytes from extended object
            return 0;
        }

        /// <summary>
        /// Sums all body bytes except the checksum and tailer, then adds the checksum; byte
        /// addition wraps modulo 256, and a valid record totals zero.
        /// </summary>
        private byte CalculateCheckSum(ADXDataRecordInfo adxDataRecordInfo)
        {
            byte[] recordData = adxDataRecordInfo.RecordData;
            byte checkSum = 0x00;
            for (int i = 0; i < recordData.Length - 2; i++)
            {
                checkSum += recordData[i];
            }

            // Add transferred checksum in header
            checkSum += adxDataRecordInfo.CheckSum;

            return checkSum;
        }

        /// <summary>
        /// Adds whole seconds to the fixed epoch below; e.g. 86400 gives one day past it.
        /// </summary>
        private DateTime ManagedDateTimeConvertor(uint time)
        {
            DateTime tempTime = new DateTime(2009, 1, 1);
            return tempTime.AddSeconds(time);
        }

        /// <summary>
        /// Extends the start and end bounds to the record time, treating a default DateTime as
        /// unset, and appends the time only if the list does not already contain it, so the list
        /// keeps first-seen order without duplicates.
        /// </summary>
        private void AddDateTimeInList(ADXDataRecordInfo dh)
        {
            if (AllDateTimesList == null)
            {
                AllDateTimesList = new List<DateTime>();
            }

            if (dh.Time < fileStartDate || (fileStartDate.Day == 1 && fileStartDate.Year == 1 && fileStartDate.Month == 1))
            {
                fileStartDate = dh.Time;
            }

            if (dh.Time > fileEndDate || (fileEndDate.Day == 1 && fileEndDate.Year == 1 && fileEndDate.Month == 1))
            {
                fileEndDate = dh.Time;
            }

            if (!AllDateTimesList.Contains(dh.Time))
            {
                AllDateTimesList.Add(dh.Time);
            }
        }
    }
}
