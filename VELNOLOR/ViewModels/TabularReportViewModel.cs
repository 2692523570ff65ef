/*
 * Builds the IO dump report table from the parsed records held by a ReportHandler and exports it
 * through the Syncfusion grid. SetReportHandler must be called before LoadIODumpTable, and
 * sfDataGrid must be assigned before ExportIODumpData. Loading groups records by timestamp: each
 * distinct time gives one IO Dump row with a column per signal, followed by one row per alarm at
 * that time. It also records which signal columns fall into the AI, AO, DI and DO groups, both as
 * lists and as comma-joined strings.
 */
using VELNOLOR.Helpers;
using Syncfusion.Pdf;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Converter;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Renritia.VELNOLOR.Core;
using Renritia.VELNOLOR.Core.Reports;
using Renritia.Common;
using static Renritia.Common.Enumerations;
using Renritia.Common.Reports;

namespace VELNOLOR.ViewModels
{
    public class TabularReportViewModel : Observable
    {        
        ReportsViewModel _reportsViewModel;
        Renritia.VELNOLOR.Core.Reports.ReportHandler mReportHandler;

        DataView _AAXTabularView;
        
        private string _aIString;
        private List<string> _aIColumns;
        public string AIString
        {
            get => _aIString;
            set => Set(ref _aIString, value);
        }
        public List<string> AIColumns
        {
            get => _aIColumns;
            set => Set(ref _aIColumns, value);
        }

        private string _aOString;
        private List<string> _aOColumns;
        public string AOString
        {
            get => _aOString;
            set => Set(ref _aOString, value);
        }

        public List<string> AOColumns
        {
            get => _aOColumns;
            set => Set(ref _aOColumns, value);
        }

        private string _dIString;
        private List<string> _dIColumns;
        public string DIString
        {
            get => _dIString;
            set => Set(ref _dIString, value);
        }
        public List<string> DIColumns
        {
            get => _dIColumns;
            set => Set(ref _dIColumns, value);
        }

        private string _dOString;
        private List<string> _dOColumns;
        public string DOString
        {
            get => _dOString;
            set => Set(ref _dOString, value);
        }
        public List<string> DOColumns
        {
            get => _dOColumns;
            set => Set(ref _dOColumns, value);
        }

        public DataView AAXTabularView
        {
            get => _AAXTabularView;
            set => Set(ref _AAXTabularView, value);
        }

        /// <summary>
        /// A public field set from outside. ExportIODumpData reads it without a check, so it must
        /// be assigned before export.
        /// </summary>
        public SfDataGrid sfDataGrid;

        public TabularReportViewModel(ReportsViewModel reportsViewModel)
        {
            _reportsViewModel = reportsViewModel;
        }

        public void SetReportHandler(ReportHandler reportHandler)
        {
            mReportHandler = reportHandler;
        }

        public void LoadIODumpTable()
        {
            try
            {
                DataTable dt = new DataTable();
                // The three fixed columns come first. Signal columns are appended as new names
                // appear, so their order follows first appearance in the records.
                dt.Columns.Add("Date").Caption = "Date";
                dt.Columns.Add("Time").Caption = "Time";
                dt.Columns.Add("Description").Caption = "Description";

                // Each distinct timestamp produces exactly one IO Dump row, even if it has no ID
                // 66 records.
                var distinctRecords = mReportHandler.ParsedAAXRecords.Select(x => x.ActualDateTime).Distinct();

                // The lists are replaced on every load, so group strings do not grow across
                // repeated loads.
                this.AIColumns = new List<string>();
                this.AOColumns = new List<string>();
                this.DIColumns = new List<string>();
                this.DOColumns = new List<string>();

                foreach (DateTime dtime in distinctRecords)
                {
                    DataRow dr = dt.NewRow();
                    // MM_DD_YY gives month first; every other date unit gives day first.
                    var dateFormat = Members.DateUnit == Date.MM_DD_YY ? "MM/dd/yyyy" : "dd/MM/yyyy";
                    // Records with ID 66 fill the IO Dump row, and records with ID 72 become
                    // separate alarm rows.
                    var results = mReportHandler.ParsedAAXRecords.FindAll((x) => x.ActualDateTime == dtime && x.ID == 66);
                    var alarms = mReportHandler.ParsedAAXRecords.FindAll((x) => x.ActualDateTime == dtime && x.ID == 72);
                    
                    dr[0] = dtime.Date.ToString(dateFormat);
                    // HH is a 24-hour clock, so 2:05:09 PM becomes "14:05:09".
                    dr[1] = dtime.ToString("HH:mm:ss");
                    dr[2] = "IO Dump";

                    foreach (var result in results)
                    {
                        // SPARE and HT entries are skipped entirely: they get no column and no
                        // value.
                        if (result.DataContent != "SPARE" && result.DataContent != "HT")
                        {
                            // For example, DataContent "T1" with a Temperature unit while Members
                            // is set to Celcius gives "T1 (C)", and the caption stays "T1". Unit
                            // types not handled by the switch get no suffix.
                            var columnNameWithUnit = result.DataContent + this.GetSensorTypeUnitLabel(result.ParameterUnitValueType);

                            // A column is added only once, so each group list holds each name
                            // once. Changing the global unit between loads changes the column
                            // names.
                            if (!dt.Columns.Contains(columnNameWithUnit))
                            {
                                dt.Columns.Add(columnNameWithUnit).Caption = result.DataContent;

                                if (result.IODump == IODumpType.AIO)
                                {
                                    this.AIColumns.Add(columnNameWithUnit);
                                }
                                else if (result.IODump == IODumpType.AOO)
                                {
                                    this.AOColumns.Add(columnNameWithUnit);
                                }
                                else if (result.IODump == IODumpType.DIO)
                                {
                                    this.DIColumns.Add(columnNameWithUnit);
                                }
                                else if (result.IODump == IODumpType.DOO)
                                {
                                    this.DOColumns.Add(columnNameWithUnit);
                                }
                            }

                            // If two results at the same time produce the same column name, the
                            // later value overwrites the earlier one.
                            dr[columnNameWithUnit] = result?.ValueContent;
                        }
                    }
                    // The IO row is added before its alarm rows, so alarms appear directly after
                    // the row for the same time.
                    dt.Rows.Add(dr);

                    
                    foreach (var alarm in alarms)
                    {
                        // Alarms with a null AlarmID are skipped. Alarm rows fill only Date, Time
                        // and Description, and their signal columns stay empty.
                        if (alarm.AlarmID != null)
                        {
                            DataRow alarmRow = dt.NewRow();
                            alarmRow["Date"] = dtime.Date.ToString(dateFormat);
                            alarmRow["Time"] = dtime.ToString("HH:mm:ss");
                            alarmRow["Description"] = alarm.ValueContent;

                            dt.Rows.Add(alarmRow);
                        }
                    }
                }

                // For example, AIColumns ["T1 (C)", "V1 (V)"] gives "T1 (C),V1 (V)".
                this.AIString = string.Join(",", this.AIColumns);
                this.AOString = string.Join(",", this.AOColumns);
                this.DIString = string.Join(",", this.DIColumns);
                this.DOString = string.Join(",", this.DOColumns);
                // Assigned last. If any earlier step throws, the empty catch discards the
                // exception and the previous view stays bound.
                AAXTabularView = new DataView(dt);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty string for any unit type not listed in the switch.
        /// </summary>
        private string GetSensorTypeUnitLabel(ParameterUnitType sensorType)
        {
            var unitLabel = string.Empty;

            switch (sensorType)
            {
                case ParameterUnitType.Temperature:
                    unitLabel = " (" + (Members.TemperatureUnit == Temperature.Celcius ? "C" : "F") + ")";
                    break;
                case ParameterUnitType.Pressure:
                    // Any pressure unit other than psig or bars is labelled kpa.
                    unitLabel = " (" + (Members.PressureUnit == Pressure.psig ? "psig" : (Members.PressureUnit == Pressure.bars ? "bars" : "kpa")) + ")";
                    break;
                case ParameterUnitType.Voltage:
                    unitLabel = " (V)";
                    break;
                case ParameterUnitType.Frequency:
                    unitLabel = " (Hz)";
                    break;
                case ParameterUnitType.Power:
                    unitLabel = " (W)";
                    break;
            }

            return unitLabel;
        }

        internal bool ExportIODumpData(string extension, string filePath)
        {
            bool isExported = false;

            // ToUpper makes "pdf" and "Pdf" match too. Any other extension, including an empty
            // one, takes the Excel branch.
            if (extension.ToUpper() == "PDF")
            {
                PdfDocument pdfDocument = sfDataGrid.ExportToPdf();                
                pdfDocument.Save(filePath);
                                
                isExported = true;
            }
            else
            {
                // Exports the grid's current view with stacked headers in Excel 2013 format and
                // saves the first workbook to the path, whatever its extension.
                var excelEngine = sfDataGrid.ExportToExcel(sfDataGrid.View, new ExcelExportingOptions() { ExportStackedHeaders = true, ExcelVersion = ExcelVersion.Excel2013 });
                var workBook = excelEngine.Excel.Workbooks[0];
                workBook.SaveAs(filePath);
                
                isExported = true;
            }

            // True whenever the save returns; an exception from export or save propagates to the
            // caller instead of giving false.
            return isExported;
        }
    }
}
