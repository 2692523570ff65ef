/*
 * Plain data holder that pairs an alarm type with an ID and a description.
 */
using Renritia.Common;

namespace VELNOLOR.ViewModels
{
    public class Alarm
    {
        public AlarmType Type { get; set; }
        public string ID { get; set; }
        public string Description { get; set; }
    }
}
