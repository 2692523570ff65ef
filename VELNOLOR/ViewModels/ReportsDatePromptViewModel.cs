/*
 * Backs a report export prompt: bound properties hold the start, end and current dates as unparsed
 * strings plus an export-all flag, and the OK and Cancel commands record DialogResult and then
 * invoke the Close action the owner attaches.
 */
using VELNOLOR.Helpers;
using System;
using System.Windows.Input;

namespace VELNOLOR.ViewModels
{
    public class ReportsDatePromptViewModel : Observable
    {
        /// <summary>
        /// Public field assigned by whoever shows the dialog; if it stays null, the commands still
        /// set DialogResult but nothing closes.
        /// </summary>
        public Action Close;
        private bool mIsExportAllDataSelected = false;
        private string mReportStartDate;
        private string mReportEndDate;
        private string mReportCurrentDate;
        public bool IsExportAllDataSelected
        {
            get { return mIsExportAllDataSelected; }
            set { Set(ref mIsExportAllDataSelected, value); }
        }

        public string ReportStartDate
        {
            get { return mReportStartDate; }
            set { Set(ref mReportStartDate, value); }
        }

        public string ReportEndDate
        {
            get { return mReportEndDate; }
            set { Set(ref mReportEndDate, value); }
        }

        public string ReportCurrentDate
        {
            get { return mReportCurrentDate; }
            set { Set(ref mReportCurrentDate, value); }
        }

        /// <summary>
        /// Each read builds a new RelayCommand instance.
        /// </summary>
        public ICommand ExportDialogOkCommand => new RelayCommand(OnExportDialogOkCommand);

        public ICommand ExportDialogCancelCommand => new RelayCommand(OnExportDialogCancelCommand);
        public bool DialogResult { get; private set; }
        private void OnExportDialogOkCommand()
        {
            // Set before Close runs, so the owner can read the choice once the dialog closes.
            DialogResult = true;
            Close?.Invoke();
        }

        private void OnExportDialogCancelCommand()
        {
            DialogResult = false;
            Close?.Invoke();
        }
    }
}
