/*
 * Extracts event records from a binary log file held in memory by an ADXStream and turns them into
 * report rows with display units applied. GetAAXFileParsedData drives the loop. ReadAAXRecord
 * finds the next two-byte 0x23 0x23 marker through FindReadAaxHeaderBytes and decodes the rest of
 * the ten-byte header in ProcessAaxHeader. It then reads the body and accepts it only if its last
 * byte is 0x25 and CalculateCheckSum yields zero. The payload, without checksum and tailer, goes
 * to EventFactory, and AddDateTimeInList records each accepted timestamp. All methods share one
 * stream position, so each read continues where the previous one stopped.
 */
using System;
using System.Collections.Generic;
using VELNOLOR.EventsParser;
using Renritia.Common;
using static Renritia.Common.Enumerations;
using Renritia.Common.Reports;

namespace Renritia.VELNOLOR.Core.Reports
{
    internal class AAXFileDataParser
    {
        private string mFilePath;
        private ADXStream mAdxStream;
        /// <summary>
        /// Earliest and latest record times seen so far; both start as the default DateTime, which
        /// AddDateTimeInList treats as unset.
        /// </summary>
        private DateTime fileStartDate;
        private DateTime fileEndDate;
        /// <summary>
        /// Sentinel matching the -1 that ADXStream.ReadByteFromStream returns when the requested
        /// bytes are not all available.
        /// </summary>
        private readonly int EOF = -1;

        /// <summary>
        /// Creating the ADXStream loads the whole file at once, so a missing or unreadable path
        /// throws here rather than during parsing.
        /// </summary>
        internal AAXFileDataParser(string filePath)
        {
            mFilePath = filePath;
            mAdxStream = new ADXStream(filePath);
        }

        /// <summary>
        /// Distinct record timestamps in the order first seen; replaced with a new list on each
        /// GetAAXFileParsedData call.
        /// </summary>
        public List<DateTime> AllDateTimesList { get; private set; }

        /// <summary>
        /// Report rows from every accepted record; null until GetAAXFileParsedData runs.
        /// </summary>
        public List<ReportDataModel> ParsedAAXRecords { get; private set; }

        public void Dispose()
        {
        }

        /// <summary>
        /// Parses from wherever the stream currently stands and does not rewind, so a second call
        /// on the same instance finds IsEndOfStream already set and yields an empty list. Any
        /// exception is swallowed and the rows gathered up to that point are returned, so a short
        /// list does not by itself signal failure.
        /// </summary>
        internal List<ReportDataModel> GetAAXFileParsedData()
        {
            try
            {
                List<ReportDataModel> parsedData = null;
                // Built once per parse from the current settings; each suffix has a leading space,
                // e.g. " °C" or " °F".
                string tempUnit = Members.TemperatureUnit == Temperature.Celsius ? $" {"°C"}" : $" {"°F"}";
                string pressureUnit = $" {Utilities.GetPressureUnit()}";
                ParsedAAXRecords = new List<ReportDataModel>();
                AllDateTimesList = new List<DateTime>();

                // Stops when a failed stream read has set IsEndOfStream or when ReadAAXRecord
                // reports EOF.
                while (!mAdxStream.IsEndOfStream)
                {
                    if (ReadAAXRecord(out ADXDataRecordInfo aaxRecord) == EOF)
                    {
                        break;
                    }

                    var tempRecordData = aaxRecord.RecordData;
                    // Drops the trailing checksum and 0x25 tailer so only the payload reaches
                    // EventFactory; an accepted record has Length of at least 2, e.g. a 12-byte
                    // body leaves 10 payload bytes.
                    Array.Resize(ref tempRecordData, tempRecordData.Length - 2);
                    aaxRecord.RecordData = tempRecordData;
                    parsedData = EventFactory.INSTANCE.GetParsedEventData(aaxRecord);
                    // A record for which EventFactory returns null is skipped entirely, including
                    // its timestamp.
                    if (parsedData != null)
                    {
                        foreach (var item in parsedData)
                        {
                            if ((item.ParameterUnitValueType == ParameterUnitType.Temperature))
                            {
                                // Only value text that parses as a number is converted and given a
                                // unit; any other text is left as it is.
                                if (double.TryParse(item.ValueContent, out double result))
                                {
                                    if (Members.TemperatureUnit == Temperature.Fahrenheit)
                                    {
                                        // Conversion runs only for the Fahrenheit setting, and the
                                        // text is rewritten with format 0.0, which rounds to one
                                        // decimal, e.g. 70.72 becomes "70.7".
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
                                    // Pressure is converted only for the Psi setting; for any
                                    // other setting the stored value and text are kept and only
                                    // the unit suffix is set.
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
                                // Adds " V" only when the value lies strictly between -1024 and
                                // 1024 and the text does not already end in V in either case; e.g.
                                // 12.6 with text "12.6" gets the unit, while text "12.6 v" or a
                                // value of 2000 does not.
                                if (item.SensorValue < 1024 && item.SensorValue > -1024 && !item.ValueContent.TrimEnd().ToUpper().EndsWith("V"))
                                {
                                    item.UnitContent = " V";
                                }
                            }
                        }

                        // Rows are appended after their units are adjusted, so the list holds
                        // display-ready values.
                        ParsedAAXRecords.AddRange(parsedData);
                        AddDateTimeInList(aaxRecord);
                    }
                }
            }
            catch
            {
            }

            return ParsedAAXRecords;
        }

        /// <summary>
        /// Widens the start and end bounds to include the record time and appends the time once. A
        /// default DateTime in either bound counts as unset and is replaced by the first time seen.
        /// Because List.Contains scans the list, each call costs time linear in the number of
        /// distinct times.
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

            // Timestamps have one-second resolution, so several records can share one; only the
            // first is kept.
            if (!AllDateTimesList.Contains(dh.Time))
            {
                AllDateTimesList.Add(dh.Time);
            }
        }

        /// <summary>
        /// Scans forward from the current position until a record passes every check, returning 0
        /// with adxDataRecordInfo filled, or EOF when no further marker exists. Each rejected
        /// candidate moves the scan start one byte past the previous start, so the search moves
        /// steadily toward the end of the data and the loop terminates.
        /// </summary>
        private int ReadAAXRecord(out ADXDataRecordInfo adxDataRecordInfo)
        {
            // Holds the marker bytes first and then serves as the read buffer for the header
            // fields.
            byte[] tenByteBuff = new byte[10];
            adxDataRecordInfo = new ADXDataRecordInfo();
            try
            {
                bool isValidatedRecord = false;
                // Start of the current search; an accepted record leaves the stream just past its
                // tailer, where the next call begins.
                long lastValidatedPosition = mAdxStream.GetCurrentOffset();
                do
                {
                    //Event Records are of variable length.
                    //See Data Recorder for more info on event record structure and byte interpretation
                    int result = FindReadAaxHeaderBytes(lastValidatedPosition, tenByteBuff);
                    if (result == EOF)
                    {
                        return EOF;
                    }

                    //Process ADX header for various event information. (Header contains 10bytes)
                    result = ProcessAaxHeader(ref adxDataRecordInfo, ref tenByteBuff);
                    // Lengths below 2 or above 5000 are treated as a false header match. Below 2
                    // would also make the tailer or checksum index negative.
                    if ((adxDataRecordInfo.Length > 5000) || (adxDataRecordInfo.Length < 2) || (result == EOF))
                    {
                        isValidatedRecord = false;
                        lastValidatedPosition++;
                    }
                    else
                    {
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
                            // The last two body bytes are the tailer and the checksum, so Length
                            // is the payload size plus 2.
                            adxDataRecordInfo.TailerTag = adxDataRecordInfo.RecordData[(adxDataRecordInfo.Length - 1)];
                            adxDataRecordInfo.CheckSum = adxDataRecordInfo.RecordData[(adxDataRecordInfo.Length - 2)];
                            if (adxDataRecordInfo.TailerTag != 0x25)
                            {
                                isValidatedRecord = false;
                                lastValidatedPosition++;
                            }
                            else
                            {
                                // e.g. payload bytes 0x10 and 0x20 with checksum 0xD0 sum to
                                // 0x100, which wraps to 0 and passes.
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
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Adds every body byte except the checksum and tailer, then the checksum, in byte
        /// arithmetic that wraps modulo 256; a zero result means the record is intact.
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
        /// Expects the stream to sit just after the 0x23 0x23 marker. It copies the marker into
        /// HeaderID first because the following reads overwrite the start of tenByteBuff. The seven
        /// bytes after the field ID hold a four-byte seconds count, the comm source byte and a
        /// two-byte length.
        /// </summary>
        private int ProcessAaxHeader(ref ADXDataRecordInfo aaxHeader, ref byte[] tenByteBuff)
        {
            aaxHeader.HeaderID = new byte[2];
            aaxHeader.HeaderID[0] = tenByteBuff[0];
            aaxHeader.HeaderID[1] = tenByteBuff[1];

            if (mAdxStream.ReadByteFromStream(0, 1, ref tenByteBuff) == EOF)
            {
                return EOF;
            }

            aaxHeader.FieldID = tenByteBuff[0];
            if (mAdxStream.ReadByteFromStream(0, 7, ref tenByteBuff) == EOF)
            {
                return EOF;
            }

            // BitConverter reads bytes 0 to 3 in the machine's byte order, which is little-endian
            // on common .NET platforms.
            uint uTime = BitConverter.ToUInt32(tenByteBuff, 0);
            aaxHeader.Time = ManagedDateTimeConvertor(uTime);
            aaxHeader.CommSource = tenByteBuff[4];
            byte[] tempLength = new byte[2];
            Array.Copy(tenByteBuff, 5, tempLength, 0, 2);
            aaxHeader.Length = BitConverter.ToUInt16(tempLength, 0); // lengthData 7,8 bytes from extended object
            return 0;
        }

        /// <summary>
        /// Timestamps are whole seconds counted from the fixed epoch constructed below; e.g. 3600
        /// gives one hour past it, and the uint range spans about 136 years.
        /// </summary>
        private DateTime ManagedDateTimeConvertor(uint uTime)
        {
            DateTime tempTime = new DateTime(2009, 1, 1);
            return tempTime.AddSeconds(uTime);
        }

        /// <summary>
        /// Moves to lastValidatedPosition and reads one byte at a time until it finds two
        /// consecutive 0x23 bytes, leaving the stream right after them. Returns EOF if the data
        /// ends first.
        /// </summary>
        private int FindReadAaxHeaderBytes(long lastValidatedPosition, byte[] tenByteBuff)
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
                        // Only the two marker bytes are written here; ProcessAaxHeader reads the
                        // remaining header bytes itself.
                        tenByteBuff[0] = tenByteBuff[1] = 0x23;
                        break;
                    }
                }
            }
            while (result != EOF);

            return 0;
        }
    }
}
