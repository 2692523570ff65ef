/*
 * A row of a report filter or search list whose ID, Description, Acronym and IsSelected each
 * notify bindings through Observable.Set, which stays silent when the assigned value equals the
 * stored one.
 */
using VELNOLOR.Helpers;

namespace VELNOLOR.Models.Filters
{
    /// <summary>
    /// One row of the report's filter and search lists: an event, sensor or alarm.
    /// </summary>
    public class FilterItemInfo : Observable
    {
        private int mID;
        private string mDescription;
        private string mAcronym;
        private bool mIsSelected;

        public int ID
        {
            get { return mID; }
            set { Set(ref mID, value); }
        }

        public string Description
        {
            get { return mDescription; }
            set { Set(ref mDescription, value); }
        }

        public string Acronym
        {
            get { return mAcronym; }
            set { Set(ref mAcronym, value); }
        }

        /// <summary>
        /// Defaults to false, so a new row starts unselected until set.
        /// </summary>
        public bool IsSelected
        {
            get { return mIsSelected; }
            set { Set(ref mIsSelected, value); }
        }
    }
}
