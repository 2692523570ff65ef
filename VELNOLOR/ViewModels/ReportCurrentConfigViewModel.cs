/*
 * Bindable view model for a configuration date and its list of text entries; both setters route
 * through the inherited Set helper.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VELNOLOR.ViewModels
{
    public class ReportCurrentConfigViewModel : Helpers.Observable
    {
        private string mCurrentConfigDate;
        private ObservableCollection<TextViewData> mCurrentConfigList;

        public ReportCurrentConfigViewModel(string configDataDate, List<TextViewData> configList)
        {
            mCurrentConfigDate = configDataDate;
            // Copies the given list into a new collection, so later changes to configList do not
            // appear here; a null list throws.
            mCurrentConfigList = new ObservableCollection<TextViewData>(configList);
        }

        public string CurrentConfigDate
        {
            get { return mCurrentConfigDate; }
            set { Set(ref mCurrentConfigDate, value); }
        }

        public ObservableCollection<TextViewData> CurrentConfigList
        {
            get { return mCurrentConfigList; }
            // Replacing the whole collection goes through Set; edits to its items do not.
            set { Set(ref mCurrentConfigList, value); }
        }
    }
}
