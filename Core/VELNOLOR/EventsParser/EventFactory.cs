/*
 * Routes a raw record to the parser for its FieldID and returns that parser's report rows. One
 * shared instance, created on first access to INSTANCE, checks the ID against mValidFieldIDs and
 * then picks the parser in a switch, where each case N calls EventN.ParseEvent. Null comes back
 * for an ID outside the array, for a listed ID with no case, and whenever the chosen parser
 * throws. Callers must therefore handle null as well as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renritia.Common.Reports;
using Renritia.Common;

namespace VELNOLOR.EventsParser
{
    public class EventFactory
    {
        /// <summary>
        /// Created lazily by INSTANCE and never replaced once set.
        /// </summary>
        private static EventFactory _instance;

        /// <summary>
        /// Guards only the creation of _instance.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// Field IDs accepted before dispatch. Some listed IDs have no case below and return null.
        /// </summary>
        private byte[] mValidFieldIDs = {  1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12,
                                                13, 14, 15, 16, 17, 18, 19, 22, 23,
                                                24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35,
                                                36, 37, 38, 39, 40, 43, 44, 54, 56, 60, 62,
                                                66, 67, 68,
                                                71, 72,73, 75, 76, 80, 88,
                                                254 ,110, 111, 112, 113};



        /// <summary>
        /// Private, so INSTANCE is the only way to obtain the factory.
        /// </summary>
        private EventFactory()
        {

        }
        public static EventFactory INSTANCE
        {
            get
            {
                // Double-checked creation. This outer test skips the lock once the instance
                // exists. The inner test stops a second thread that also saw null from creating
                // another instance after the first thread releases the lock.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new EventFactory();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns the chosen parser's list as it is. Null marks an unsupported or failed record,
        /// which differs from an empty result such as Event9 gives for a record with no entries.
        /// </summary>
        public List<ReportDataModel> GetParsedEventData(ADXDataRecordInfo rawDataRecord)
        {

            // Filters by the byte list before dispatch. An ID absent here never reaches the
            // switch, even if a case exists for it.
            if (!mValidFieldIDs.Contains(rawDataRecord.FieldID))
            {
                return null;
            }

            // Any exception from a parser is caught and discarded, so a malformed record produces
            // null instead of propagating to the caller.
            try
            {
                // The listed IDs 23, 27, 28, 43, 44, 54, 67, 68, 112 and 113 have no case and fall
                // through to the final null. Supporting a new ID needs both an entry in
                // mValidFieldIDs and a case here.
                switch (rawDataRecord.FieldID)
                {
                    case 1:
                        return Event1.ParseEvent(rawDataRecord);
                    case 2:
                        return Event2.ParseEvent(rawDataRecord);
                    case 3:
                        return Event3.ParseEvent(rawDataRecord);
                    case 4:
                        return Event4.ParseEvent(rawDataRecord);
                    case 5:
                        return Event5.ParseEvent(rawDataRecord);
                    case 6:
                        return Event6.ParseEvent(rawDataRecord);
                    case 7:
                        return Event7.ParseEvent(rawDataRecord);
                    case 9:
                        return Event9.ParseEvent(rawDataRecord);
                    case 10:
                        return Event10.ParseEvent(rawDataRecord);
                    case 11:
                        return Event11.ParseEvent(rawDataRecord);
                    case 12:
                        return Event12.ParseEvent(rawDataRecord);
                    case 13:
                        return Event13.ParseEvent(rawDataRecord);
                    case 14:
                        return Event14.ParseEvent(rawDataRecord);
                    case 15:
                        return Event15.ParseEvent(rawDataRecord);
                    case 16:
                        return Event16.ParseEvent(rawDataRecord);
                    case 17:
                        return Event17.ParseEvent(rawDataRecord);
                    case 18:
                        return Event18.ParseEvent(rawDataRecord);
                    case 19:
                        return Event19.ParseEvent(rawDataRecord);
                    case 22:
                        return Event22.ParseEvent(rawDataRecord);
                    case 24:
                        return Event24.ParseEvent(rawDataRecord);
                    case 25:
                        return Event25.ParseEvent(rawDataRecord);
                    case 26:
                        return Event26.ParseEvent(rawDataRecord);
                    case 29:
                        return Event29.ParseEvent(rawDataRecord);
                    case 30:
                        return Event30.ParseEvent(rawDataRecord);
                    case 31:
                        return Event31.ParseEvent(rawDataRecord);
                    case 32:
                        return Event32.ParseEvent(rawDataRecord);
                    case 33:
                        return Event33.ParseEvent(rawDataRecord);
                    case 34:
                        return Event34.ParseEvent(rawDataRecord);
                    case 35:
                        return Event35.ParseEvent(rawDataRecord);
                    case 36:
                        return Event36.ParseEvent(rawDataRecord);
                    case 37:
                        return Event37.ParseEvent(rawDataRecord);
                    case 38:
                        return Event38.ParseEvent(rawDataRecord);
                    case 39:
                        return Event39.ParseEvent(rawDataRecord);
                    case 40:
                        return Event40.ParseEvent(rawDataRecord);
                    case 56:
                        return Event56.ParseEvent(rawDataRecord);
                    case 60:
                        return Event60.ParseEvent(rawDataRecord);
                    case 62:
                        return Event62.ParseEvent(rawDataRecord);
                    case 66:
                        return Event66.ParseEvent(rawDataRecord);
                    case 71:
                        return Event71.ParseEvent(rawDataRecord);
                    case 72:
                        return Event72.ParseEvent(rawDataRecord);
                    case 73:
                        return Event73.ParseEvent(rawDataRecord);
                    case 75:
                        return Event75.ParseEvent(rawDataRecord);
                    case 76:
                        return Event76.ParseEvent(rawDataRecord);
                    case 80:
                        return Event80.ParseEvent(rawDataRecord);
                    case 88:
                        return Event88.ParseEvent(rawDataRecord);
                    case 110:
                        return Event110.ParseEvent(rawDataRecord);
                    case 111:
                        return Event111.ParseEvent(rawDataRecord);
                    case 254:
                        return Event254.ParseEvent(rawDataRecord);
                }
            }
            catch(Exception)
            {
                
            }
            // Reached for listed IDs without a case and after a caught exception.
            return null;

        }


    }
}
