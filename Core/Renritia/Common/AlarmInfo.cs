using System;

namespace Renritia.Common
{
    /// <summary>
    /// Summary description for AlarmInfo.
    /// </summary>
    public class AlarmInfo
    {
        #region property
        /// <summary>
        /// Time the alarm was activated.
        /// </summary>
        public DateTime ActiveTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Time the alarm was inactivated.
        /// </summary>
        public DateTime InactiveTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Alarm Number.
        /// </summary>
        public short AlarmNumber;

        /// <summary>
        /// AlarmCategory, like AlarmNumber, is a public field rather than a property, so code that
        /// reflects over properties, such as data binding, does not see it.
        /// </summary>
        public AlarmCategory AlarmCategory;

        /// <summary>
        /// Alarm Id.
        /// </summary>
        public string AlarmId { get; set; }

        /// <summary>
        /// Alarm description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Alarm type.
        /// </summary>
        public AlarmType Type { get; set; }

        /// <summary>
        /// Alarm current alarm status.
        /// </summary>
        public string CurrentAlarmStatus { get; set; }

        /// <summary>
        /// Joins with a hyphen, and a null part becomes empty: AlarmId "E1" with a null Description
        /// gives "E1-".
        /// </summary>
        public string AlarmIdAndDescription
        {
            get
            {
                return this.AlarmId + "-" + this.Description;
            }
        }
        #endregion
    }
}
