/*
 * Reads and writes setpoints, parameters, monitored I/O values, alarms and custom message text
 * over CAN, and sends byte commands as a run of framed CAN messages. Every exchange goes through
 * the UNICAN object passed in. Most methods build a request, send it with SendCANMsg, then wait
 * with RecvSpecificCANMsg for the next frame on the paired response ID (the 120, 121 or 150
 * constants). Some monitor reads send nothing and only listen for frames on fixed IDs. The batch
 * readers send one request per parameter with a 50 ms pause, then spend up to 250 ms collecting
 * late replies and report a short count in their status string. Results go into the caller's
 * parameter objects in place, and WriteSetPoint also adds to the shared
 * Utilities.SetpointLockedCompartmentsList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Renritia.Common;
using Renritia.Common.Data;
using static Renritia.Common.Enumerations;

namespace Renritia.CANManager
{
    /// <summary>
    /// Holds only static helpers and has no fields, so all state lives in the UNICAN object, the
    /// parameter objects passed in and Utilities.SetpointLockedCompartmentsList. Each method takes
    /// the next frame on its response ID as its reply, so interleaved calls on one UNICAN could
    /// consume each other's replies.
    /// </summary>
    class CANConfig
    {
        #region Renritia Setpoint

        /// <summary>
        /// Asks for one compartment's setpoint by sending the compartment as a single byte on
        /// REQUEST_MSG_ID_120, then waits once with a timeout argument of 200. The result is 0 when
        /// no reply arrives or the reply is for another compartment, which is the same value a real
        /// zero setpoint returns.
        /// </summary>
        internal static double ReadSetPoint(UNICAN oUNICAN, COMPARTMENT compartmentSetpoint)
        {
            double dSetPoint = 0;
            // Exceptions from UNICAN are passed to the caller rather than turned into a 0 result.
            try
            {
                UNICAN.CANMsg oSetpointCANMSg = new UNICAN.CANMsg();
                oSetpointCANMSg.ID = CANConstants.REQUEST_MSG_ID_120;
                oSetpointCANMSg.Length = 1;
                oSetpointCANMSg.Data = new byte[oSetpointCANMSg.Length];
                // The compartment enum is cast to one byte, so only its low 8 bits are sent.
                oSetpointCANMSg.Data[0] = (byte)compartmentSetpoint;
                oUNICAN.SendCANMsg(oSetpointCANMSg);
                UNICAN.CANMsg oRecieveCANMSg = new UNICAN.CANMsg();
                // Only the first frame on RESPONSE_MSG_ID_120 within the timeout is examined; a
                // reply for another compartment ends the wait without a value.
                if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_120, ref oRecieveCANMSg, 200)
                    && oRecieveCANMSg.Data.Length > 3)
                {
                    // The reply must echo the requested compartment in byte 0 before its value is
                    // used.
                    if (oRecieveCANMSg.Data[0] == (byte)compartmentSetpoint)
                    {
                        // The signed 16-bit value at bytes 4-5 is divided by 100 and rounded to
                        // two places. On a little-endian host, bytes 0x2C 0x01 give 300 and so
                        // 3.00, and bytes 0x38 0xFF give -200 and so -2.00.
                        dSetPoint = Math.Round((BitConverter.ToInt16(oRecieveCANMSg.Data, 4) / 100.0), 2);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return dSetPoint;
        }

        /// <summary>
        /// Sends a five-byte write on REQUEST_MSG_ID_120: 0x05, 0x00, the compartment byte, then
        /// the setpoint times 100 as a signed 16-bit value in host byte order. The return value is
        /// true whenever the send completes without an exception, whether or not a reply arrives.
        /// The reply only decides whether the compartment is recorded in
        /// Utilities.SetpointLockedCompartmentsList.
        /// </summary>
        internal static bool WriteSetPoint(double setPoint, UNICAN oUNICAN, COMPARTMENT compartmentSetpoint)
        {
            bool isSetpointWritten = false;
            try
            {
                UNICAN.CANMsg oSetpointCANMSg = new UNICAN.CANMsg();
                oSetpointCANMSg.ID = CANConstants.REQUEST_MSG_ID_120;
                oSetpointCANMSg.Length = 5;
                oSetpointCANMSg.Data = new byte[oSetpointCANMSg.Length];
                oSetpointCANMSg.Data[0] = 0x05;
                oSetpointCANMSg.Data[1] = 0x00;
                oSetpointCANMSg.Data[2] = (byte)compartmentSetpoint;
                UNICAN.CANMsg oRecieveCANMSg;
                byte[] currentSetpointArr = new byte[2];
                // The cast to short truncates toward zero after scaling. 4.5 gives 450, which is
                // bytes 0xC2 0x01 on a little-endian host, and 4.567 gives 456, so only two
                // decimal places reach the wire.
                Array.Copy(BitConverter.GetBytes((short)(setPoint * 100)), currentSetpointArr, 2);
                oSetpointCANMSg.Data[3] = currentSetpointArr[0];
                oSetpointCANMSg.Data[4] = currentSetpointArr[1];
                oUNICAN.SendCANMsg(oSetpointCANMSg);
                oRecieveCANMSg = new UNICAN.CANMsg();
                // A reply whose byte 3 is 0x02 marks the compartment as locked; any other reply,
                // or none, leaves the list alone.
                if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_120, ref oRecieveCANMSg, 200)
                    && oRecieveCANMSg.Data.Length > 2 && oRecieveCANMSg.Data[3] == 0x02)
                {
                    // The shared list is created on first use. It is static on Utilities, so its
                    // entries stay until other code changes the list.
                    if (Utilities.SetpointLockedCompartmentsList == null)
                    {
                        Utilities.SetpointLockedCompartmentsList = new List<COMPARTMENT>();
                    }

                    // No check is made for an existing entry, so writing the same compartment
                    // twice with a 0x02 reply adds it twice.
                    Utilities.SetpointLockedCompartmentsList.Add(compartmentSetpoint);
                }

                isSetpointWritten = true;
            }
            catch (Exception e)
            {
                throw e;
            }

            return isSetpointWritten;
        }
        #endregion

        #region Renritia Parameters

        #region ConfigByte Parameters
        /// <summary>
        /// Reads each config-byte parameter with one request per parameter on REQUEST_MSG_ID_150
        /// and stores byte 4 of the matching reply into ParamValue in place. The list reference
        /// itself is never replaced, even though it is passed by ref. A reply matches when byte 1
        /// equals the parameter's value type and byte 2 equals its enum ID. A null or empty list
        /// sends nothing and leaves strStatus empty. Otherwise strStatus is empty only if the
        /// number of replies received equals the number of requests sent.
        /// </summary>
        internal static void ReadConfigByteParameters(ref List<RenritiaCANConfigByteParameter> oCANParams, UNICAN oUNICAN, out string strStatus)
        {
            strStatus = "";
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            // requiredCount counts requests sent and responseCount counts every frame received on
            // RESPONSE_MSG_ID_150, matched or not. Only their equality is used, to fill strStatus.
            int requiredCount = 0;
            int responseCount = 0;
            try
            {
                if (oCANParams != null && oCANParams.Count > 0)
                {
                    // One message object is reused for every parameter. Bytes 0 and 3 are fixed
                    // here, and bytes 1 and 2 are overwritten inside the loop before each send.
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_150;
                    oSendingCANMsg.Length = 4;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x01;
                    oSendingCANMsg.Data[3] = 0x00;

                    foreach (RenritiaCANConfigByteParameter oCANByteParam in oCANParams)
                    {
                        oSendingCANMsg.Data[1] = (byte)oCANByteParam.ParamValueType;
                        oSendingCANMsg.Data[2] = (byte)oCANByteParam.ParamEnumID;
                        oUNICAN.SendCANMsg(oSendingCANMsg);

                        requiredCount++;
                        // Waits once with a timeout argument of 35. If a reply meant for an
                        // earlier parameter arrives during this wait, it is counted here but fails
                        // the match and is discarded, so that earlier parameter keeps its old
                        // value.
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 35))
                        {
                            responseCount++;
                            if ((int)oCANByteParam.ParamValueType == oRecievingCANMsg.Data[1] && (int)oCANByteParam.ParamEnumID == oRecievingCANMsg.Data[2])
                            {
                                oCANByteParam.ParamValue = oRecievingCANMsg.Data[4];
                            }
                        }
                        // The 50 ms pause follows every request, so a list of n parameters takes
                        // at least n × 50 ms before the late pass starts.
                        Thread.Sleep(50);
                    }

                    // Late pass: for up to 250 ms after the last request, keeps taking replies
                    // with a timeout argument of 10 each until every request has one, and matches
                    // each reply against the whole list. Example: 3 requests with 2 replies so far
                    // keeps the loop running until one more reply arrives or the 250 ms run out.
                    DateTime retryLimit = DateTime.Now.AddMilliseconds(250);
                    while (retryLimit > DateTime.Now && responseCount != requiredCount)
                    {
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 10))
                        {
                            responseCount++;
                            // One late reply updates every parameter with the same value type and
                            // enum ID, so duplicates in the list all get the same value.
                            foreach (RenritiaCANConfigByteParameter oCANByteParam in oCANParams)
                            {
                                if ((int)oCANByteParam.ParamValueType == oRecievingCANMsg.Data[1] && (int)oCANByteParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    oCANByteParam.ParamValue = oRecievingCANMsg.Data[4];
                                }
                            }
                        }
                    }

                    // Example: 5 requests with 4 replies produce "Sent 5 requests but recieved 4
                    // responses". Parameters that got no reply keep whatever ParamValue they had
                    // before.
                    if (responseCount != requiredCount)
                    {
                        strStatus = string.Format("Did not recieve all ConfigByte expected data. Sent {0} requests but recieved {1} responses", requiredCount, responseCount);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region ConfigFloat Parameters
        /// <summary>
        /// Uses the same request layout, matching, pacing, 250 ms late pass and status text as
        /// ReadConfigByteParameters. The difference is that it decodes reply bytes 4-7 as a 32-bit
        /// IEEE float in host byte order. A matched reply shorter than 8 bytes makes BitConverter
        /// throw, and that exception reaches the caller.
        /// </summary>
        internal static void ReadConfigFloatParameters(ref List<RenritiaCANConfigFloatParameter> oCANParams, UNICAN oUNICAN, out string strStatus)
        {
            strStatus = "";
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            int requiredCount = 0;
            int responseCount = 0;
            try
            {
                if (oCANParams != null && oCANParams.Count > 0)
                {
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_150;
                    oSendingCANMsg.Length = 4;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x01;
                    oSendingCANMsg.Data[3] = 0x00;

                    foreach (RenritiaCANConfigFloatParameter oCANFloatParam in oCANParams)
                    {
                        oSendingCANMsg.Data[1] = (byte)oCANFloatParam.ParamValueType;
                        oSendingCANMsg.Data[2] = (byte)oCANFloatParam.ParamEnumID;
                        oUNICAN.SendCANMsg(oSendingCANMsg);

                        requiredCount++;
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 35))
                        {
                            responseCount++;
                            if ((int)oCANFloatParam.ParamValueType == oRecievingCANMsg.Data[1] && (int)oCANFloatParam.ParamEnumID == oRecievingCANMsg.Data[2])
                            {
                                // Example: bytes 00 00 80 3F at positions 4-7 give 1.0 on a
                                // little-endian host.
                                oCANFloatParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                            }
                        }
                        Thread.Sleep(50);
                    }

                    // The late pass works as in the byte reader, with the same 250 ms window and a
                    // timeout argument of 10 per receive.
                    DateTime retryLimit = DateTime.Now.AddMilliseconds(250);
                    while (retryLimit > DateTime.Now && responseCount != requiredCount)
                    {
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 10))
                        {
                            responseCount++;
                            foreach (RenritiaCANConfigFloatParameter oCANFloatParam in oCANParams)
                            {
                                if ((int)oCANFloatParam.ParamValueType == oRecievingCANMsg.Data[1] && (int)oCANFloatParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    oCANFloatParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                    // Unlike the byte reader's late pass, each late reply updates
                                    // only the first parameter matching both type and enum ID.
                                    break;
                                }
                            }
                        }
                    }

                    if (responseCount != requiredCount)
                    {
                        strStatus = string.Format("Did not recieve all ConfigFloat expected data. Sent {0} requests but recieved {1} responses", requiredCount, responseCount);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region FunctionalByte Parameters
        /// <summary>
        /// Reads functional-byte parameters with the same request, pacing and late-pass scheme as
        /// ReadConfigByteParameters, storing byte 4 of each matching reply. Five temperature enum
        /// IDs are rescaled by dividing the raw byte by 18.0: PERISH_RESTART_TEMP,
        /// PERISH_OVERRIDE_TEMP, FROZEN_RESTART_TEMP, FROZEN_OVERRIDE_TEMP and
        /// FROZEN_SHUTDOWN_OFFSET_TEMP. WriteParameters multiplies the same IDs by 18 when sending.
        /// </summary>
        internal static void ReadFunctionalByteParameters(ref List<RenritiaCANFunctionalByteParameter> oCANParams, UNICAN oUNICAN, out string strStatus)
        {
            strStatus = "";
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            int requiredCount = 0;
            int responseCount = 0;
            try
            {
                if (oCANParams != null && oCANParams.Count > 0)
                {
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_150;
                    oSendingCANMsg.Length = 4;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x01;
                    oSendingCANMsg.Data[3] = 0x00;

                    foreach (RenritiaCANFunctionalByteParameter oCANByteParam in oCANParams)
                    {
                        oSendingCANMsg.Data[1] = (byte)oCANByteParam.ParamValueType;
                        oSendingCANMsg.Data[2] = (byte)oCANByteParam.ParamEnumID;
                        oUNICAN.SendCANMsg(oSendingCANMsg);

                        requiredCount++;
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 35))
                        {
                            responseCount++;
                            if ((int)oCANByteParam.ParamValueType == oRecievingCANMsg.Data[1] && (int)oCANByteParam.ParamEnumID == oRecievingCANMsg.Data[2])
                            {
                                oCANByteParam.ParamValue = oRecievingCANMsg.Data[4];
                                // For the five temperature IDs, the raw byte just stored is
                                // replaced by the scaled value: raw 90 becomes 5.0 and raw 45
                                // becomes 2.5.
                                if (oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_RESTART_TEMP ||
                                    oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_OVERRIDE_TEMP ||
                                    oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_RESTART_TEMP ||
                                    oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_OVERRIDE_TEMP ||
                                    oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_SHUTDOWN_OFFSET_TEMP)
                                {
                                    int temp = 0;
                                    // A byte's decimal text always parses as an int, so this gives
                                    // the same result as dividing the byte directly, which is what
                                    // the late pass does.
                                    int.TryParse(oRecievingCANMsg.Data[4].ToString(), out temp);
                                    oCANByteParam.ParamValue = temp / 18.0;
                                }
                            }
                        }
                        Thread.Sleep(50);
                    }

                    DateTime retryLimit = DateTime.Now.AddMilliseconds(250);
                    while (retryLimit > DateTime.Now && responseCount != requiredCount)
                    {
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 10))
                        {
                            responseCount++;
                            // Each late reply is checked against the whole list without stopping
                            // at the first hit, and the same temperature rescaling is applied.
                            foreach (RenritiaCANFunctionalByteParameter oCANByteParam in oCANParams)
                            {
                                if ((int)oCANByteParam.ParamValueType == oRecievingCANMsg.Data[1] && (int)oCANByteParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    oCANByteParam.ParamValue = oRecievingCANMsg.Data[4];
                                    if (oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_RESTART_TEMP ||
                                        oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_OVERRIDE_TEMP ||
                                        oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_RESTART_TEMP ||
                                        oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_OVERRIDE_TEMP ||
                                        oCANByteParam.ParamEnumID == CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_SHUTDOWN_OFFSET_TEMP)
                                    {
                                        // Example: a late raw byte of 36 is stored as 2.0.
                                        oCANByteParam.ParamValue = oRecievingCANMsg.Data[4] / 18.0;
                                    }
                                }
                            }
                        }
                    }

                    if (responseCount != requiredCount)
                    {
                        strStatus = string.Format("Did not recieve all FuncByte expected data. Sent {0} requests but recieved {1} responses", requiredCount, responseCount);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region FunctionalFloat Parameters
        /// <summary>
        /// Reads functional float parameters with the same request-then-late-pass scheme, but sets
        /// the request's type byte itself: 0x05 for FUNCTIONAL_FLOAT and 0x03 for
        /// FUNCTIONAL_FLOAT_LONG. FUNCTIONAL_FLOAT_LONG parameters read reply bytes 4-7 as an
        /// unsigned 32-bit integer. All others read those bytes as a float.
        /// </summary>
        internal static void ReadFunctionalFloatParameters(ref List<RenritiaCANFunctionalFloatParameter> oCANParams, UNICAN oUNICAN, out string strStatus)
        {
            strStatus = "";
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            int requiredCount = 0;
            int responseCount = 0;
            try
            {
                if (oCANParams != null && oCANParams.Count > 0)
                {
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_150;
                    oSendingCANMsg.Length = 4;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x01;//Set to read the CAN Parameters
                    oSendingCANMsg.Data[3] = 0x00;//Zero Offset

                    foreach (RenritiaCANFunctionalFloatParameter oCANFloatParam in oCANParams)
                    {
                        // The message object is reused, so a value type that is neither of these
                        // two leaves byte 1 as it was for the previous parameter, or 0 for the
                        // first one.
                        if (oCANFloatParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT)
                        {
                            oSendingCANMsg.Data[1] = 0x05;
                        }
                        else if (oCANFloatParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT_LONG)
                        {
                            oSendingCANMsg.Data[1] = 0x03;
                        }

                        oSendingCANMsg.Data[2] = (byte)oCANFloatParam.ParamEnumID;//Set the Param ID
                        oUNICAN.SendCANMsg(oSendingCANMsg);

                        requiredCount++;
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 35))
                        {
                            responseCount++;
                            // Only byte 2, the enum ID, is compared here; the type byte in the
                            // reply is not checked.
                            if ((int)oCANFloatParam.ParamEnumID == oRecievingCANMsg.Data[2])
                            {
                                if (oCANFloatParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT_LONG)
                                {
                                    // Example: bytes 10 27 00 00 give 10000 as an unsigned 32-bit
                                    // value on a little-endian host.
                                    oCANFloatParam.ParamValue = BitConverter.ToUInt32(oRecievingCANMsg.Data, 4);
                                }
                                else
                                {
                                    oCANFloatParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                }
                            }
                        }
                        Thread.Sleep(50);
                    }

                    // This late pass has the same 250 ms window and count check as the other
                    // readers.
                    DateTime retryLimit = DateTime.Now.AddMilliseconds(250);
                    while (retryLimit > DateTime.Now && responseCount != requiredCount)
                    {
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 10))
                        {
                            responseCount++;
                            foreach (RenritiaCANFunctionalFloatParameter oCANFloatParam in oCANParams)
                            {
                                // As in the first pass, late replies are matched on enum ID alone.
                                if ((int)oCANFloatParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    if (oCANFloatParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT_LONG)
                                    {
                                        oCANFloatParam.ParamValue = BitConverter.ToUInt32(oRecievingCANMsg.Data, 4);
                                    }
                                    else
                                    {
                                        oCANFloatParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                    }
                                    // Stops at the first parameter with that enum ID, so later
                                    // duplicates are not updated from the same reply.
                                    break;
                                }
                            }
                        }
                    }

                    if (responseCount != requiredCount)
                    {
                        strStatus = string.Format("Did not recieve all FuncFloat expected data. Sent {0} requests but recieved {1} responses", requiredCount, responseCount);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region HourMeter Parameters
        /// <summary>
        /// Reads one hour-meter value with a three-byte request on REQUEST_MSG_ID_120: 0x09, then
        /// 0x00 for STD_HOUR_METER or 0x06 for any other type, then the enum ID. It waits once with
        /// a timeout argument of 100. When any frame arrives, ParamValue is set to the result. When
        /// nothing arrives, ParamValue is left alone and 0 is returned, which both callers then
        /// assign.
        /// </summary>
        private static int ReadHMParameter(RenritiaCANParameter oCANParam, UNICAN oUNICAN)
        {
            int hmValue = 0;
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            try
            {
                if (oCANParam != null)
                {
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                    oSendingCANMsg.Length = 3;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x09;
                    if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.STD_HOUR_METER)
                    {
                        oSendingCANMsg.Data[1] = 0x00;
                    }
                    else
                    {
                        oSendingCANMsg.Data[1] = 0x06;
                    }
                    oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;

                    oUNICAN.SendCANMsg(oSendingCANMsg);
                    // A reply is accepted only when it echoes 0x09, the same second byte and the
                    // enum ID. A frame that fails this check still sets ParamValue, to 0.
                    if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_120, ref oRecievingCANMsg, 100))
                    {
                        if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.STD_HOUR_METER)
                        {
                            if (oRecievingCANMsg.Data != null && 0x09 == oRecievingCANMsg.Data[0] && oRecievingCANMsg.Data[1] == 0x00
                                && oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                            {
                                // The 24-bit count in bytes 3-5 is padded with a zero top byte, so
                                // it is never negative. For example, 10 27 00 gives 10000 and FF
                                // FF FF gives 16777215.
                                hmValue = BitConverter.ToInt32(new byte[] { oRecievingCANMsg.Data[3], oRecievingCANMsg.Data[4], oRecievingCANMsg.Data[5], 0x00 }, 0);
                            }
                        }
                        else
                        {
                            if (0x09 == oRecievingCANMsg.Data[0] && 0x06 == oRecievingCANMsg.Data[1]
                                && oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                            {
                                // Byte 6 of the received buffer is zeroed in place before bytes
                                // 3-6 are read, giving the same 24-bit range as the standard
                                // meter.
                                oRecievingCANMsg.Data[6] = 0x00;
                                hmValue = BitConverter.ToInt32(oRecievingCANMsg.Data, 3);
                                // Values above 1,800,000 are reported as 0: 2,000,000 becomes 0,
                                // while 1,800,000 is kept.
                                if (hmValue > 1800000)
                                {
                                    hmValue = 0;
                                }
                            }
                        }

                        oCANParam.ParamValue = hmValue;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return hmValue;
        }

        /// <summary>
        /// Reads a single-byte setting with the request 0x09, 0x04, enum ID on REQUEST_MSG_ID_120
        /// and a timeout argument of 100. The value is reply byte 3 when the reply echoes those
        /// three bytes. Unlike ReadHMParameter, ParamValue is set even when no reply arrives, so a
        /// timeout leaves it at 0.
        /// </summary>
        private static int ReadPMHMConfigParameter(RenritiaCANParameter oCANParam, UNICAN oUNICAN)
        {
            int hmValue = 0;
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            try
            {
                if (oCANParam != null)
                {
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                    oSendingCANMsg.Length = 3;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x09;
                    oSendingCANMsg.Data[1] = 0x04;
                    oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;
                    oUNICAN.SendCANMsg(oSendingCANMsg);
                    if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_120, ref oRecievingCANMsg, 100))
                    {
                        if (0x09 == oRecievingCANMsg.Data[0] && 0x04 == oRecievingCANMsg.Data[1]
                                && oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                        {
                            hmValue = oRecievingCANMsg.Data[3];
                        }
                    }
                    oCANParam.ParamValue = hmValue;
                }
            }

            catch (Exception e)
            {
                throw e;
            }
            return hmValue;
        }
        #endregion
        /// <summary>
        /// Reads a mixed list of parameters in place, choosing the path by ParamValueType. Hour
        /// meters, PM hour meter config and custom messages go through their helpers on
        /// REQUEST_MSG_ID_120 and are not counted. Every other type is requested on
        /// REQUEST_MSG_ID_150 and counted toward the status comparison. A 50 ms pause follows every
        /// entry, and a 250 ms late pass collects any outstanding replies to the counted requests.
        /// </summary>
        internal static void ReadParameters(ref List<RenritiaCANParameter> oCANParams, UNICAN oUNICAN, out string strStatus)
        {
            strStatus = "";
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            int requiredCount = 0;
            int responseCount = 0;
            try
            {
                if (oCANParams != null && oCANParams.Count > 0)
                {
                    foreach (RenritiaCANParameter oCANParam in oCANParams)
                    {
                        if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.HOUR_METER || oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.STD_HOUR_METER)
                        {
                            // The helper already writes ParamValue; assigning its return here also
                            // sets 0 when no reply arrived.
                            oCANParam.ParamValue = ReadHMParameter(oCANParam, oUNICAN);
                        }
                        else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.PM_HOUR_METER_CONFIG)
                        {
                            oCANParam.ParamValue = ReadPMHMConfigParameter(oCANParam, oUNICAN);
                        }
                        else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CUSTOM_MESSAGES)
                        {
                            // The assembled text replaces ParamValue, and it is an empty string if
                            // no frame arrives.
                            oCANParam.ParamValue = ReadCustomMessageParameter(oCANParam, oUNICAN);
                        }
                        else
                        {
                            oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_150;
                            oSendingCANMsg.Length = 4;
                            // A fresh data array is built for each parameter, so no bytes from the
                            // previous request carry over.
                            oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                            oSendingCANMsg.Data[0] = 0x01;
                            // Maps the value type to the request's type byte: 0x04 for
                            // DATA_RECORDING_SETTINGS, 0x05 for FUNCTIONAL_FLOAT, 0x03 for
                            // FUNCTIONAL_FLOAT_LONG, and otherwise the enum's own value cast to a
                            // byte.
                            if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.DATA_RECORDING_SETTINGS)
                            {
                                oSendingCANMsg.Data[1] = 0x04;
                            }
                            else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT)
                            {
                                oSendingCANMsg.Data[1] = 0x05;
                            }
                            else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT_LONG)
                            {
                                oSendingCANMsg.Data[1] = 0x03;
                            }
                            else
                            {
                                oSendingCANMsg.Data[1] = (byte)oCANParam.ParamValueType;
                            }
                            oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;
                            oSendingCANMsg.Data[3] = 0x00;//Zero Offset
                            oUNICAN.SendCANMsg(oSendingCANMsg);

                            requiredCount++;
                            // The timeout argument here is 100, longer than the 35 used by the
                            // typed readers.
                            if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 100))
                            {
                                responseCount++;
                                // Replies are decoded by the type byte they carry before the
                                // parameter's own type is considered. 0x04 takes byte 4, 0x05
                                // takes a float from bytes 4-7, and 0x03 takes an unsigned 32-bit
                                // value; each needs only the enum ID in byte 2 to match. If none
                                // of those applies, the parameter's value type must equal byte 1.
                                if (oRecievingCANMsg.Data[1] == 0x04 &&
                                    oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    oCANParam.ParamValue = oRecievingCANMsg.Data[4];
                                }
                                else if (oRecievingCANMsg.Data[1] == 0x05 &&
                               oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                }
                                else if (oRecievingCANMsg.Data[1] == 0x03 &&
                                oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    oCANParam.ParamValue = BitConverter.ToUInt32(oRecievingCANMsg.Data, 4);
                                }
                                else if ((int)oCANParam.ParamValueType == oRecievingCANMsg.Data[1] && oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    switch (oCANParam.ParamValueType)
                                    {
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_BYTE:
                                            {
                                                oCANParam.ParamValue = oRecievingCANMsg.Data[4];
                                                break;
                                            }
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_FLOAT:
                                            {
                                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                                break;
                                            }
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_BYTE:
                                            {
                                                oCANParam.ParamValue = oRecievingCANMsg.Data[4];
                                                // Applies the same divide-by-18 rescaling for the
                                                // five temperature IDs as
                                                // ReadFunctionalByteParameters, so raw 90 becomes
                                                // 5.0.
                                                if (oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_RESTART_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_OVERRIDE_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_RESTART_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_OVERRIDE_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_SHUTDOWN_OFFSET_TEMP)
                                                {
                                                    int temp = 0;
                                                    int.TryParse(oRecievingCANMsg.Data[4].ToString(), out temp);
                                                    oCANParam.ParamValue = temp / 18.0;
                                                }
                                                break;
                                            }
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT:
                                            {
                                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                                break;
                                            }
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT_LONG:
                                            {
                                                oCANParam.ParamValue = BitConverter.ToUInt32(oRecievingCANMsg.Data, 4);
                                                break;
                                            }
                                        // Other value types that reach this switch leave
                                        // ParamValue unchanged.
                                        default:
                                            break;
                                    }
                                }
                            }
                        }

                        // The pause also runs after helper-read parameters, so each list entry
                        // costs at least 50 ms.
                        Thread.Sleep(50);
                    }

                    // In the late pass, a 0x05 type byte is decoded as a float for every parameter
                    // with that enum ID. Otherwise, only CONFIG_BYTE, CONFIG_FLOAT and
                    // FUNCTIONAL_BYTE parameters whose type value equals byte 1 are decoded. Other
                    // late replies are counted without changing any value.
                    DateTime retryLimit = DateTime.Now.AddMilliseconds(250);
                    while (retryLimit > DateTime.Now && responseCount != requiredCount)
                    {
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 10))
                        {
                            responseCount++;
                            // There is no break here, so every matching parameter in the list is
                            // updated from one late reply.
                            foreach (RenritiaCANParameter oCANParam in oCANParams)
                            {
                                if (oRecievingCANMsg.Data[1] == 0x05 &&
                                 oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                }
                                else if ((int)oCANParam.ParamValueType == oRecievingCANMsg.Data[1] && oCANParam.ParamEnumID == oRecievingCANMsg.Data[2])
                                {
                                    switch (oCANParam.ParamValueType)
                                    {
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_BYTE:
                                            {
                                                oCANParam.ParamValue = oRecievingCANMsg.Data[4];
                                                break;
                                            }
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_FLOAT:
                                            {
                                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                                break;
                                            }
                                        case CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_BYTE:
                                            {
                                                oCANParam.ParamValue = oRecievingCANMsg.Data[4];
                                                if (oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_RESTART_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_OVERRIDE_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_RESTART_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_OVERRIDE_TEMP ||
                                                    oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_SHUTDOWN_OFFSET_TEMP)
                                                {
                                                    int temp = 0;
                                                    int.TryParse(oRecievingCANMsg.Data[4].ToString(), out temp);
                                                    oCANParam.ParamValue = temp / 18.0;
                                                }
                                                break;
                                            }
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    if (responseCount != requiredCount)
                    {
                        strStatus = string.Format("Did not recieve all ConfigByte expected data. Sent {0} requests but recieved {1} responses", requiredCount, responseCount);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends one write frame per parameter with a non-null ParamValue and waits for no reply,
        /// so nothing here confirms that a value was accepted. The default frame on
        /// REQUEST_MSG_ID_150 is 0x01, the type byte (0x04 for DATA_RECORDING_SETTINGS), the enum
        /// ID, 0x01, then the value. Float types grow it to 8 bytes, while hour meters, PM hour
        /// meter config and custom messages replace it with their own REQUEST_MSG_ID_120 frame. A
        /// conversion failure throws and stops the loop, and parameters earlier in the list have
        /// already been sent.
        /// </summary>
        internal static void WriteParameters(List<RenritiaCANParameter> oCANParams, UNICAN oUNICAN)
        {
            try
            {
                if (oCANParams != null && oCANParams.Count > 0)
                {
                    // One message object is reused, and its ID, Length and Data are set again for
                    // every parameter before sending.
                    UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
                    foreach (RenritiaCANParameter oCANParam in oCANParams)
                    {
                        // Null values are skipped without sending anything.
                        if (oCANParam.ParamValue != null)
                        {
                            oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_150;
                            oSendingCANMsg.Length = 5;
                            oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                            oSendingCANMsg.Data[0] = 0x01;

                            if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.DATA_RECORDING_SETTINGS)
                            {
                                oSendingCANMsg.Data[1] = 0x04;
                            }
                            else
                            {
                                oSendingCANMsg.Data[1] = (byte)oCANParam.ParamValueType;
                            }
                            oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;
                            // Byte 3 is 0x01 here, where the readers send 0x00.
                            oSendingCANMsg.Data[3] = 0x01;
                            try
                            {
                                switch (oCANParam.ParamValueType)
                                {
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_BYTE:
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.DATA_RECORDING_SETTINGS:
                                        {
                                            // Convert.ToByte throws OverflowException outside
                                            // 0-255 and FormatException for non-numeric text. It
                                            // rounds fractional numbers to the nearest integer
                                            // with halves going to even, so 2.5 gives 2 and 3.5
                                            // gives 4.
                                            oSendingCANMsg.Data[4] = Convert.ToByte(oCANParam.ParamValue);
                                            break;
                                        }
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_BYTE:
                                        {
                                            // Enum IDs 17 and 21 accept the exact text "Off". It
                                            // is turned into 0 and written back into ParamValue
                                            // before conversion; any other non-numeric text fails
                                            // in Convert.ToByte.
                                            if (oCANParam.ParamEnumID == 17 ||
                                                oCANParam.ParamEnumID == 21)
                                            {
                                                if (oCANParam.ParamValue.ToString() == "Off")
                                                {
                                                    oCANParam.ParamValue = 0;
                                                }

                                                oSendingCANMsg.Data[4] = Convert.ToByte(oCANParam.ParamValue);
                                            }
                                            else if (oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_RESTART_TEMP ||
                                                oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.PERISH_OVERRIDE_TEMP ||
                                                oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_RESTART_TEMP ||
                                                oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_OVERRIDE_TEMP ||
                                                oCANParam.ParamEnumID == (int)CANEnums.RENRITIA_FUNC_PARAM_BYTE_ENUM.FROZEN_SHUTDOWN_OFFSET_TEMP)
                                            {
                                                // Temperatures are multiplied by 18 before sending,
                                                // so 5.0 gives 90 and 2.5 gives 45. Text that does
                                                // not parse as a double sends 0, and a product that
                                                // rounds outside 0-255 makes Convert.ToByte throw.
                                                double temp = 0;
                                                double.TryParse(oCANParam.ParamValue.ToString(), out temp);
                                                oSendingCANMsg.Data[4] = Convert.ToByte(temp * 18);
                                            }
                                            else
                                            {
                                                oSendingCANMsg.Data[4] = Convert.ToByte(oCANParam.ParamValue);
                                            }
                                            break;
                                        }
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.CONFIG_FLOAT:
                                        {
                                            // A float needs four bytes, so the frame grows to 8
                                            // and bytes 4-7 receive the float in host byte order.
                                            oSendingCANMsg.Length = 8;
                                            Array.Resize(ref oSendingCANMsg.Data, oSendingCANMsg.Length);
                                            Array.Copy(BitConverter.GetBytes(Convert.ToSingle(oCANParam.ParamValue)), 0, oSendingCANMsg.Data, 4, 4);
                                            break;
                                        }
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT:
                                        {
                                            // FUNCTIONAL_FLOAT overrides the type byte with 0x05,
                                            // the same code the readers request for this type.
                                            oSendingCANMsg.Data[1] = 0x05;
                                            oSendingCANMsg.Length = 8;
                                            Array.Resize(ref oSendingCANMsg.Data, oSendingCANMsg.Length);
                                            Array.Copy(BitConverter.GetBytes(Convert.ToSingle(oCANParam.ParamValue)), 0, oSendingCANMsg.Data, 4, 4);
                                            break;
                                        }

                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.HOUR_METER:
                                        {
                                            // Hour meters discard the default frame and send 0x09,
                                            // 0x07, the enum ID and the 32-bit value in bytes 3-6,
                                            // with byte 7 left 0. ReadHMParameter returns only 24
                                            // bits and turns values above 1,800,000 into 0, so
                                            // larger written values do not read back unchanged.
                                            oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                                            oSendingCANMsg.Length = 8;
                                            oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                                            oSendingCANMsg.Data[0] = 0x09;
                                            oSendingCANMsg.Data[1] = 0x07;
                                            oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;
                                            Array.Copy(BitConverter.GetBytes(Convert.ToInt32(oCANParam.ParamValue)), 0, oSendingCANMsg.Data, 3, 4);
                                            break;
                                        }
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.STD_HOUR_METER:
                                        {
                                            oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                                            oSendingCANMsg.Length = 8;
                                            oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                                            oSendingCANMsg.Data[0] = 0x09;
                                            // The standard hour meter uses the same layout, with
                                            // 0x01 in byte 1 instead of 0x07.
                                            oSendingCANMsg.Data[1] = 0x01;
                                            oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;
                                            Array.Copy(BitConverter.GetBytes(Convert.ToInt32(oCANParam.ParamValue)), 0, oSendingCANMsg.Data, 3, 4);
                                            break;
                                        }
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.PM_HOUR_METER_CONFIG:
                                        {
                                            oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                                            // PM hour meter config sends a four-byte frame: 0x09,
                                            // 0x05, the enum ID and the value byte.
                                            // ReadPMHMConfigParameter requests it with 0x04 in
                                            // byte 1.
                                            oSendingCANMsg.Length = 4;
                                            oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                                            oSendingCANMsg.Data[0] = 0x09;
                                            oSendingCANMsg.Data[1] = 0x05;
                                            oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;
                                            oSendingCANMsg.Data[3] = Convert.ToByte(oCANParam.ParamValue);
                                            break;
                                        }
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.CUSTOM_MESSAGES:
                                        {
                                            oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                                            // Custom messages send the same two bytes as
                                            // ReadCustomMessageParameter's request. ParamValue
                                            // only has to be non-null; its content is not sent.
                                            oSendingCANMsg.Length = 2;
                                            oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                                            oSendingCANMsg.Data[0] = 0x14;
                                            oSendingCANMsg.Data[1] = (byte)oCANParam.ParamEnumID;
                                            break;
                                        }
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.FUNCTIONAL_FLOAT_LONG:
                                        {
                                            // FUNCTIONAL_FLOAT_LONG sends type byte 0x03 and the
                                            // value as an unsigned 32-bit integer in bytes 4-7.
                                            // Convert.ToUInt32 throws OverflowException for
                                            // negative values or values above 4,294,967,295.
                                            oSendingCANMsg.Data[1] = 0x03;
                                            oSendingCANMsg.Length = 8;
                                            Array.Resize(ref oSendingCANMsg.Data, oSendingCANMsg.Length);
                                            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(oCANParam.ParamValue)), 0, oSendingCANMsg.Data, 4, 4);
                                            break;
                                        }
                                    // Any other value type is sent as the five-byte default frame
                                    // with byte 4 left 0.
                                    default:
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                throw e;
                            }
                            oUNICAN.SendCANMsg(oSendingCANMsg);
                            // A 100 ms pause follows every write.
                            Thread.Sleep(100);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reads one live value, choosing the path by type. Hour meters go through ReadHMParameter.
        /// The CAN node analog, stepper and digital types are not requested; their values are taken
        /// from frames received on fixed IDs, with up to 20 receive attempts (analog and stepper)
        /// or 5 (digital), each with a timeout argument of 100. The remaining types are requested
        /// on REQUEST_MSG_ID_150 with byte 3 set to 0x02. If no acceptable frame arrives,
        /// ParamValue keeps its previous value.
        /// </summary>
        internal static void ReadMonitorParameter(ref RenritiaCANParameter oCANParam, UNICAN oUNICAN, out string strStatus)
        {
            strStatus = "";
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            int requiredCount = 0;
            int responseCount = 0;
            try
            {
                if (oCANParam != null)
                {
                    if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.HOUR_METER ||
                        oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.STD_HOUR_METER)
                    {
                        oCANParam.ParamValue = ReadHMParameter(oCANParam, oUNICAN);
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_CCB1_AI)
                    {
                        // Each attempt takes the next frame on this ID. A frame for another enum
                        // ID, or one that is not 6 bytes long, uses up an attempt, so the wait is
                        // at most 20 timeouts. The value is the float in bytes 2-5.
                        for (int retryCount = 0; retryCount != 20; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00206F00, ref oRecievingCANMsg, 100, true)
                                 && oRecievingCANMsg.Data[0] == (byte)oCANParam.ParamEnumID && oRecievingCANMsg.Length == 6)
                            {
                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 2);
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_CCB2_AI)
                    {
                        // This is the same listen-and-match loop as the previous branch, on a
                        // different frame ID.
                        for (int retryCount = 0; retryCount != 20; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00206B00, ref oRecievingCANMsg, 100, true)
                               && oRecievingCANMsg.Data[0] == (byte)oCANParam.ParamEnumID && oRecievingCANMsg.Length == 6)
                            {
                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 2);
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_CCB3_AI)
                    {
                        // This is the same listen-and-match loop, on a third frame ID.
                        for (int retryCount = 0; retryCount != 20; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00606700, ref oRecievingCANMsg, 100, true)
                                 && oRecievingCANMsg.Data[0] == (byte)oCANParam.ParamEnumID && oRecievingCANMsg.Length == 6)
                            {
                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 2);
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_CCB4_AI)
                    {
                        // This is the same listen-and-match loop, on a fourth frame ID.
                        for (int retryCount = 0; retryCount != 20; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00606300, ref oRecievingCANMsg, 100, true)
                                && oRecievingCANMsg.Data[0] == (byte)oCANParam.ParamEnumID && oRecievingCANMsg.Length == 6)
                            {
                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 2);
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_IN_AI)
                    {
                        // This is the same listen-and-match loop, on the frame ID for
                        // CAN_NODE_IN_AI.
                        for (int retryCount = 0; retryCount != 20; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00200F00, ref oRecievingCANMsg, 100, true)
                               && oRecievingCANMsg.Data[0] == (byte)oCANParam.ParamEnumID && oRecievingCANMsg.Length == 6)
                            {
                                oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 2);
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_STEPR1_AO)
                    {
                        for (int retryCount = 0; retryCount != 20; retryCount++)
                        {
                            // Any frame of at least 4 bytes is accepted, with no enum ID check.
                            // The signed 16-bit value at bytes 2-3 is divided by the integer 100,
                            // so the fraction is dropped: 1234 gives 12 and -150 gives -1.
                            if (oUNICAN.RecvSpecificCANMsg(0x00A04F04, ref oRecievingCANMsg, 100, true)
                               && oRecievingCANMsg.Length >= 4)
                            {
                                oCANParam.ParamValue = BitConverter.ToInt16(oRecievingCANMsg.Data, 2) / 100;
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_IN_DI)
                    {
                        // Digital states come from an 8-byte frame, with at most 5 attempts.
                        // GetConfiguredIOValue picks this parameter's bit out of bytes 4-7.
                        for (int retryCount = 0; retryCount != 5; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00200F01, ref oRecievingCANMsg, 100, true)
                               && oRecievingCANMsg.Data != null && oRecievingCANMsg.Length == 8)
                            {
                                oCANParam.ParamValue = GetConfiguredIOValue(oRecievingCANMsg.Data, oCANParam.ParamEnumID);
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_OUT_DI)
                    {
                        for (int retryCount = 0; retryCount != 5; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00201F01, ref oRecievingCANMsg, 100, true)
                               && oRecievingCANMsg.Data != null && oRecievingCANMsg.Length == 8)
                            {
                                oCANParam.ParamValue = GetConfiguredIOValue(oRecievingCANMsg.Data, oCANParam.ParamEnumID);
                                break;
                            }
                        }
                    }
                    else if (oCANParam.ParamValueType == CANEnums.RENRITIA_PARAM_VALUE_TYPE.CAN_NODE_OUT_DO)
                    {
                        // Enum ID 15 returns at once without reading, leaving ParamValue unchanged
                        // and strStatus empty. Bit 15 is reported through strStatus when the other
                        // outputs are read.
                        if (oCANParam.ParamEnumID == 15)
                        {
                            return;
                        }
                        for (int retryCount = 0; retryCount != 5; retryCount++)
                        {
                            if (oUNICAN.RecvSpecificCANMsg(0x00201F02, ref oRecievingCANMsg, 100, true)
                               && oRecievingCANMsg.Data != null && oRecievingCANMsg.Length == 8)
                            {
                                oCANParam.ParamValue = GetConfiguredIOValue(oRecievingCANMsg.Data, oCANParam.ParamEnumID);
                                // Besides the requested bit, strStatus carries bit 15 of the same
                                // frame as "1" or "0", so for this type strStatus is not an error
                                // text.
                                strStatus = GetConfiguredIOValue(oRecievingCANMsg.Data, 15).ToString();
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Requested types use a fresh four-byte frame: 0x00, a type code, the enum
                        // ID and 0x02. The type code is 0x00 for discrete input, 0x01 for discrete
                        // output, 0x02 for analog input and 0x03 for analog output; any other type
                        // leaves it 0.
                        oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_150;
                        oSendingCANMsg.Length = 4;
                        oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                        oSendingCANMsg.Data[0] = 0x00;
                        switch (oCANParam.ParamValueType)
                        {
                            case CANEnums.RENRITIA_PARAM_VALUE_TYPE.DISCRETE_INPUT:
                                oSendingCANMsg.Data[1] = 0x00;
                                break;
                            case CANEnums.RENRITIA_PARAM_VALUE_TYPE.DISCRETE_OUTPUT:
                                oSendingCANMsg.Data[1] = 0x01;
                                break;
                            case CANEnums.RENRITIA_PARAM_VALUE_TYPE.ANALOG_INPUT:
                                oSendingCANMsg.Data[1] = 0x02;
                                break;
                            case CANEnums.RENRITIA_PARAM_VALUE_TYPE.ANALOG_OUTPUT:
                                oSendingCANMsg.Data[1] = 0x03;
                                break;
                        }
                        oSendingCANMsg.Data[2] = (byte)oCANParam.ParamEnumID;
                        oSendingCANMsg.Data[3] = 0x02;
                        oUNICAN.SendCANMsg(oSendingCANMsg);

                        requiredCount++;
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_150, ref oRecievingCANMsg, 100))
                        {
                            responseCount++;
                            // The reply must echo all four request bytes. A reply that differs
                            // still counts as received, so strStatus stays empty while ParamValue
                            // is unchanged.
                            if (oSendingCANMsg.Data[0] == oRecievingCANMsg.Data[0] &&
                                oSendingCANMsg.Data[1] == oRecievingCANMsg.Data[1]
                                && oSendingCANMsg.Data[2] == oRecievingCANMsg.Data[2]
                                && oSendingCANMsg.Data[3] == oRecievingCANMsg.Data[3])
                            {
                                switch (oCANParam.ParamValueType)
                                {
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.DISCRETE_INPUT:
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.DISCRETE_OUTPUT:
                                        // Discrete values are taken from byte 4; analog values are
                                        // the float in bytes 4-7.
                                        oCANParam.ParamValue = oRecievingCANMsg.Data[4];
                                        break;

                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.ANALOG_INPUT:
                                    case CANEnums.RENRITIA_PARAM_VALUE_TYPE.ANALOG_OUTPUT:
                                        oCANParam.ParamValue = BitConverter.ToSingle(oRecievingCANMsg.Data, 4);
                                        break;
                                }
                            }
                        }
                        // With a single request, strStatus is empty if any reply arrived and holds
                        // the count message if none did.
                        if (responseCount != requiredCount)
                        {
                            strStatus = string.Format("Did not recieve all ConfigByte expected data. Sent {0} requests but recieved {1} responses", requiredCount, responseCount);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Treats bytes 4-7 of a frame as 32 bits, numbered from the lowest bit of byte 4 upward as
        /// BitArray does for a byte array, and returns a boxed 1 or 0 for bit enumId. For example,
        /// enumId 10 reads bit 2 of frame byte 5. The frame must hold at least 8 bytes, and enumId
        /// must be 0-31 or the BitArray indexer throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetConfiguredIOValue(byte[] ioResponses, int enumId)
        {
            byte[] cfgArray = new byte[4];
            Array.Copy(ioResponses, 4, cfgArray, 0, 4);
            BitArray Cfg = new BitArray(cfgArray);
            return Cfg[enumId] ? 1 : 0;
        }

        #region Alarms

        /// <summary>
        /// Requests the alarm list with a single 0x06 byte on REQUEST_MSG_ID_120, then takes up to
        /// six 8-byte replies that echo 0x06. Each reply carries an active count in byte 1 and
        /// three signed 16-bit alarm numbers in bytes 2-7. Positive numbers are looked up in
        /// WelveViaAlarms.INSTANCE, and the returned AlarmInfo is marked Active or Inactive and
        /// added to the matching out list. Both out lists are new on every call and stay empty when
        /// oUNICAN is null or nothing arrives.
        /// </summary>
        internal static void ReadMonitorAlarms(UNICAN oUNICAN, out List<AlarmInfo> activeAlarms, out List<AlarmInfo> inactiveAlarms)
        {
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            activeAlarms = new List<AlarmInfo>();
            inactiveAlarms = new List<AlarmInfo>();
            int activeAlarmCount = 0;
            try
            {
                if (oUNICAN != null)
                {
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                    oSendingCANMsg.Length = 1;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x06;
                    oUNICAN.SendCANMsg(oSendingCANMsg);

                    // All six receives are attempted even after a timeout, so a node that sends
                    // nothing costs six timeouts of argument 100. At most 18 alarm numbers can be
                    // collected.
                    for (int i = 0; i < 6; i++)
                    {
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_120, ref oRecievingCANMsg, 100)
                            && oSendingCANMsg.Data[0] == oRecievingCANMsg.Data[0] && (oRecievingCANMsg.Data.Length == 8))
                        {
                            // Example: byte 1 of 0x13 gives 0x13 >> 3 = 2 active alarms; the low
                            // three bits are not used.
                            byte relays = oRecievingCANMsg.Data[1];
                            byte activeAlarmCountFromModule = (byte)((relays >> 3)); //Bit 3-7 represents the active alarm count

                            for (int j = 2; j < 8; j = j + 2)
                            {
                                short alarmNumber = BitConverter.ToInt16(oRecievingCANMsg.Data, j);
                                // Zero and negative numbers are skipped, so slots filled with 0
                                // add nothing.
                                if (alarmNumber > 0)
                                {
                                    AlarmInfo alarmInfo = WelveViaAlarms.INSTANCE.GetAlarmDetails(alarmNumber);
                                    // Numbers the alarm table does not know are dropped and do not
                                    // count toward the active total.
                                    if (alarmInfo != null)
                                    {
                                        // activeAlarmCount adds up across all frames, while the
                                        // limit comes from the frame being read. Alarms are
                                        // therefore taken as active in arrival order until the
                                        // running total reaches that frame's count. Example: a
                                        // count of 2 with numbers 12, 7 and 30 makes 12 and 7
                                        // active and 30 inactive.
                                        if (activeAlarmCount < activeAlarmCountFromModule)
                                        {
                                            alarmInfo.CurrentAlarmStatus = "Active";
                                            activeAlarms.Add(alarmInfo);
                                            activeAlarmCount++;
                                        }
                                        else
                                        {
                                            alarmInfo.CurrentAlarmStatus = "Inactive";
                                            inactiveAlarms.Add(alarmInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Builds the active and inactive lists with ReadMonitorAlarms, then asks on
        /// REQUEST_MSG_ID_121 for a block of 10-byte records, each holding an alarm number, an
        /// active time and an inactive time. The times are copied onto the listed alarms with the
        /// same number. A failure while reading the timed block is written to Trace and swallowed,
        /// so the lists still come back, only without times. Failures inside ReadMonitorAlarms
        /// itself reach the caller.
        /// </summary>
        internal static void ReadMonitorAlarmsWithTime(UNICAN oUNICAN, out List<AlarmInfo> activeAlarms, out List<AlarmInfo> inactiveAlarms)
        {
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            ArrayList AlarmDetails = new ArrayList();
            activeAlarms = new List<AlarmInfo>();
            inactiveAlarms = new List<AlarmInfo>();
            try
            {
                if (oUNICAN != null)
                {
                    // Requesting for Alarms Detail including Active and Inactive Time
                    ReadMonitorAlarms(oUNICAN, out activeAlarms, out inactiveAlarms);

                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_121;
                    oSendingCANMsg.Length = 1;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x00;

                    // These copies are new lists holding the same AlarmInfo objects, so times set
                    // on items found in them also appear in the out lists.
                    var lstActiveAlarmDetails = activeAlarms.Cast<AlarmInfo>().ToList();
                    var lstInactiveAlarmDetails = inactiveAlarms.Cast<AlarmInfo>().ToList();

                    try
                    {
                        oUNICAN.SendCANMsg(oSendingCANMsg);
                        // The receive result is not used; the null and echo tests that follow
                        // decide whether a header arrived.
                        oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_121, ref oRecievingCANMsg, 40);
                        // The header frame has byte 0 echoing 0x00 and byte 1 equal to 0. Bytes
                        // 2-3 give the total length as a signed 16-bit value, and bytes 4-7 are
                        // the first four payload bytes.
                        if (oRecievingCANMsg.Data != null && oSendingCANMsg.Data[0] == oRecievingCANMsg.Data[0] && oRecievingCANMsg.Data[1] == 0)
                        {
                            short totalBytes = BitConverter.ToInt16(oRecievingCANMsg.Data, 2);
                            if (totalBytes > 0)
                            {
                                byte[] totalData = new byte[totalBytes];
                                Array.Copy(oRecievingCANMsg.Data, 4, totalData, 0, 4);
                                int currentLength = 4;
                                // Each follow-up frame adds the six bytes at positions 2-7, and
                                // totalBytes/6 + 1 frames are read. Example: totalBytes 20 reads
                                // four frames, and the buffer grows past 20 to 28 bytes. The
                                // record loop then takes 28/10 = 2 whole records and ignores the
                                // rest. A frame that times out is skipped, leaving later slots
                                // zero.
                                for (int index = 0; index <= (totalBytes / 6); index++)
                                {
                                    if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_121, ref oRecievingCANMsg, 40))
                                    {
                                        // The size check compares against totalBytes, so once past
                                        // it, each frame resizes the buffer to exactly the bytes
                                        // written so far.
                                        if (currentLength + 6 > totalBytes)
                                        {
                                            Array.Resize(ref totalData, currentLength + 6);
                                        }
                                        Array.Copy(oRecievingCANMsg.Data, 2, totalData, currentLength, 6);
                                        currentLength += 6;
                                    }
                                }

                                for (int index = 0; index < (totalData.Length / 10); index++)
                                {
                                    byte[] temp = new byte[10];
                                    Array.Copy(totalData, (10 * index), temp, 0, 10);
                                    // Record layout: bytes 0-1 hold the alarm number, bytes 2-5
                                    // the active time and bytes 6-9 the inactive time. Both times
                                    // are unsigned 32-bit counts converted by
                                    // Utilities.RenritiaManagedDateTimeConvertor.
                                    short alarmNumber = BitConverter.ToInt16(temp, 0);

                                    uint activeDateTime = BitConverter.ToUInt32(temp, 2);
                                    DateTime? alarmActiveDateTime = null;
                                    // An active time of 0 is treated as absent and leaves
                                    // ActiveTime unchanged.
                                    if (activeDateTime > 0)
                                    {
                                        alarmActiveDateTime = Utilities.RenritiaManagedDateTimeConvertor(activeDateTime);
                                    }

                                    DateTime? alarmInactiveDateTime = null;
                                    // The inactive time is converted when byte 7, 8 or 9 is
                                    // nonzero; a value with only byte 6 set is treated as absent.
                                    if (temp[7] != 0x00 || temp[8] != 0x00 || temp[8] != 0x00 || temp[9] != 0x00)
                                    {
                                        alarmInactiveDateTime = Utilities.RenritiaManagedDateTimeConvertor(BitConverter.ToUInt32(temp, 6));
                                    }
                                    // Records whose number the alarm table does not know are
                                    // dropped.
                                    AlarmInfo alarmInfo = WelveViaAlarms.INSTANCE.GetAlarmDetails(alarmNumber);

                                    if (alarmInfo != null)
                                    {
                                        if (alarmActiveDateTime.HasValue)
                                        {
                                            alarmInfo.ActiveTime = alarmActiveDateTime.Value;
                                        }
                                        if (alarmInactiveDateTime.HasValue)
                                        {
                                            alarmInfo.InactiveTime = alarmInactiveDateTime.Value;
                                        }

                                        // Only looked-up records are kept for the merge below.
                                        AlarmDetails.Add(alarmInfo);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e1)
                    {
                        Trace.Write(e1.ToString());
                    }

                    var lstActiveAlarm = lstActiveAlarmDetails.ToList();
                    var lstInactiveAlarm = lstInactiveAlarmDetails.ToList();
                    // Each timed record is matched by AlarmNumber, first among the active alarms
                    // and then among the inactive ones. Both times are copied to the first match.
                    // Record numbers found in neither list are ignored, and when several records
                    // share a number, the last one wins.
                    foreach (AlarmInfo item in AlarmDetails)
                    {
                        AlarmInfo foundItem = null;
                        foundItem = lstActiveAlarm.Find(x => x.AlarmNumber == item.AlarmNumber);
                        if (foundItem == null)
                        {
                            foundItem = lstInactiveAlarm.Find(x => x.AlarmNumber == item.AlarmNumber);
                        }

                        if (foundItem != null)
                        {
                            foundItem.ActiveTime = item.ActiveTime;
                            foundItem.InactiveTime = item.InactiveTime;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends 0x05, 0x03 and the alarm type byte on REQUEST_MSG_ID_120, then waits once with a
        /// timeout argument of 200. It returns true when the reply echoes bytes 0 and 1, and false
        /// when no reply arrives or a different one does. The status in reply byte 2 is read but
        /// does not affect the result.
        /// </summary>
        internal static bool ResetAlarms(CANEnums.RENRITIA_ALARM_TYPE alarmType, UNICAN oUNICAN)
        {
            bool isResetAlarms = false;
            try
            {
                UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
                oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                oSendingCANMsg.Length = 3;
                oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                oSendingCANMsg.Data[0] = 0x05;
                oSendingCANMsg.Data[1] = 0x03;
                oSendingCANMsg.Data[2] = (byte)(alarmType);
                oUNICAN.SendCANMsg(oSendingCANMsg);

                UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
                if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_120, ref oRecievingCANMsg, 200))
                {
                    if (oSendingCANMsg.Data[0] == oRecievingCANMsg.Data[0] && oSendingCANMsg.Data[1] == oRecievingCANMsg.Data[1])
                    {
                        byte alarmResetStatus = oRecievingCANMsg.Data[2];
                        isResetAlarms = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return isResetAlarms;
        }

        #endregion Alarms

        #region Custom Message

        /// <summary>
        /// Requests message text with 0x14 and the enum ID on REQUEST_MSG_ID_120, then gathers up
        /// to 20 replies whose byte 0 is 0x14. It appends their ASCII bytes until a reply has bit 7
        /// of byte 1 set. A reply with byte 1 equal to 0 and byte 2 equal to the enum ID carries
        /// text from byte 3; any other reply carries text from byte 2.
        /// </summary>
        private static string ReadCustomMessageParameter(RenritiaCANParameter oCANParam, UNICAN oUNICAN)
        {
            string stringValue = "";
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg();
            UNICAN.CANMsg oRecievingCANMsg = new UNICAN.CANMsg();
            try
            {
                if (oCANParam != null)
                {
                    oSendingCANMsg.ID = CANConstants.REQUEST_MSG_ID_120;
                    oSendingCANMsg.Length = 2;
                    oSendingCANMsg.Data = new byte[oSendingCANMsg.Length];
                    oSendingCANMsg.Data[0] = 0x14;
                    oSendingCANMsg.Data[1] = (byte)oCANParam.ParamEnumID;

                    oUNICAN.SendCANMsg(oSendingCANMsg);
                    // Frames that fail the 0x14 test still use up one of the 20 attempts. If no
                    // end bit arrives, the text gathered so far is returned.
                    for (int retryCount = 0; retryCount != 20; retryCount++)
                    {
                        if (oUNICAN.RecvSpecificCANMsg(CANConstants.RESPONSE_MSG_ID_120, ref oRecievingCANMsg, 100, true)
                           && oRecievingCANMsg.Data[0] == 0x14)
                        {
                            try
                            {
                                if (oRecievingCANMsg.Data[1] == 0x00 && oRecievingCANMsg.Data[2] == oSendingCANMsg.Data[1])
                                {
                                    // Encoding.ASCII decodes each byte to one character and turns
                                    // bytes above 0x7F into '?'.
                                    stringValue += System.Text.Encoding.ASCII.GetString(oRecievingCANMsg.Data, 3, oRecievingCANMsg.Data.Length - 3);
                                }
                                else
                                {
                                    stringValue += System.Text.Encoding.ASCII.GetString(oRecievingCANMsg.Data, 2, oRecievingCANMsg.Data.Length - 2);
                                }

                                // Example: a byte 1 of 0x81 has bit 7 set and ends the text, while
                                // 0x01 does not.
                                int endofString = ((oRecievingCANMsg.Data[1] >> 7) & 1);
                                if (endofString == 0x01)
                                {
                                    break;
                                }
                            }
                            catch (Exception e)
                            {
                                throw e;
                            }
                        }
                    }
                    // Removing NUL characters strips the zero padding of a short final frame.
                    stringValue = stringValue.Replace("\0", "");//Remove Null Char
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return stringValue;
        }

        #endregion Custom Message

        #region USB Command thru CAN

        /// <summary>
        /// Sends a fixed 13-byte command through SendUSBCommandThruCAN. Its first eight bytes are
        /// the same header that WriteTripStartComment uses, followed by 0x01 and four zero bytes.
        /// </summary>
        internal static void WriteTripStart(UNICAN oUNICAN)
        {
            try
            {
                byte[] canMsgCommand = new byte[] { 0x05, 0x05, 0x00, 0x01, 0xEF, 0xFF, 0xFF, 0x10, 0x01, 0, 0, 0, 0 };
                SendUSBCommandThruCAN(canMsgCommand, oUNICAN);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Wraps a trip comment in a command and sends it through SendUSBCommandThruCAN. The layout
        /// is the same eight-byte header as WriteTripStart, a 16-bit length, a body, and a 16-bit
        /// CRC of that body from Utility.CalculateCRC16. The body is 0x01, the comment's ASCII
        /// bytes and one trailing zero. Example: "AB" gives length 4, body 01 41 42 00, and 16
        /// bytes in all. A null comment throws at the length check.
        /// </summary>
        internal static void WriteTripStartComment(string tripComment, UNICAN oUNICAN)
        {
            try
            {
                // Comments longer than 80 characters are cut to 80. This keeps the whole command
                // at most 8 + 2 + 82 + 2 = 94 bytes, within the 255 that SendUSBCommandThruCAN's
                // one-byte length field can state.
                if (tripComment.Length > 80)
                {
                    tripComment = tripComment.Substring(0, 80);
                }

                byte[] canMsgCommand = new byte[] { 0x05, 0x05, 0x00, 0x01, 0xEF, 0xFF, 0xFF, 0x10 };
                // The length covers the 0x01 lead byte, the comment and one trailing byte that is
                // left 0.
                ushort dataLength = (ushort)(tripComment.Length + 2);
                //Start of USB Message
                byte[] usbData = new byte[dataLength];
                usbData[0] = 0x01;
                // Encoding.ASCII turns characters outside ASCII into '?'.
                Array.Copy(System.Text.Encoding.ASCII.GetBytes(tripComment), 0, usbData, 1, tripComment.Length);
                ushort crc = Utility.CalculateCRC16(usbData, (uint)usbData.Length);
                //End of USB Message       

                int offset = 0;
                // The total size is the header, 2 length bytes, the body and 2 CRC bytes.
                // BitConverter writes the length and CRC in host byte order.
                byte[] byteArray = new byte[canMsgCommand.Length + 2 + usbData.Length + 2];
                Array.Copy(canMsgCommand, 0, byteArray, offset, canMsgCommand.Length);
                offset = offset + canMsgCommand.Length;
                Array.Copy(BitConverter.GetBytes(dataLength), 0, byteArray, offset, 2);
                offset = offset + 2;
                Array.Copy(usbData, 0, byteArray, offset, usbData.Length);
                offset = offset + usbData.Length;
                Array.Copy(BitConverter.GetBytes(crc), 0, byteArray, offset, 2);

                SendUSBCommandThruCAN(byteArray, oUNICAN);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends a byte command as a run of frames and waits for no reply. First comes a start
        /// frame on 0x1320EBAA holding 0x30, the command length as one byte and 0x00. Then come
        /// data frames on 0x1320EBAC, each 0x30 followed by up to seven command bytes. Last comes
        /// an end frame on 0x1320EBAD holding 0x30.
        /// </summary>
        internal static void SendUSBCommandThruCAN(byte[] usbCommand, UNICAN oUNICAN)
        {
            UNICAN.CANMsg oCANMsg1 = new UNICAN.CANMsg();
            oCANMsg1.ID = 0x1320EBAA;
            oCANMsg1.Length = 3;
            // The command length is cast to a byte, so a command over 255 bytes would announce
            // only the low 8 bits of its length.
            oCANMsg1.Data = new byte[] { 0x30, (byte)usbCommand.Length, 0x00 };
            oUNICAN.SendCANMsg(oCANMsg1);

            // Steps seven bytes at a time. A full frame is 8 bytes (0x30 plus 7), and the last
            // frame holds 0x30 plus whatever remains. Example: 13 bytes give an 8-byte frame with
            // bytes 0-6 and a 7-byte frame with bytes 7-12. An empty command sends no data frames,
            // only the start and end frames.
            for (int index = 0; index < usbCommand.Length; index = index + 7)
            {
                int length = 0;
                if (index + 8 <= usbCommand.Length)
                {
                    length = 8;
                }
                else
                {
                    length = usbCommand.Length - index + 1;
                }

                byte[] temp = new byte[length];
                temp[0] = 0x30;
                Array.Copy(usbCommand, index, temp, 1, length - 1);
                UNICAN.CANMsg oCANMsg2 = new UNICAN.CANMsg();
                oCANMsg2.ID = 0x1320EBAC;
                oCANMsg2.Length = length;
                oCANMsg2.Data = temp;
                oUNICAN.SendCANMsg(oCANMsg2);
                // A 50 ms pause follows each data frame, and another follows the end frame.
                Thread.Sleep(50);
            }

            UNICAN.CANMsg oCANMsg3 = new UNICAN.CANMsg();
            oCANMsg3.ID = 0x1320EBAD;
            oCANMsg3.Length = 1;
            oCANMsg3.Data = new byte[] { 0x30 };
            oUNICAN.SendCANMsg(oCANMsg3);
            Thread.Sleep(50);
        }

        #endregion USB Command thru CAN
        #endregion Renritia Parameters
    }
}
