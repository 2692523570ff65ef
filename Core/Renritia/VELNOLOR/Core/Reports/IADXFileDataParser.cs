/*
 * Declares a contract pairing an int-returning conversion of a named file with a settable list of
 * report data models.
 */
using System.Collections.Generic;
using Renritia.Common.Reports;

namespace Renritia.VELNOLOR.Core.Reports
{
    /// <summary>
    /// ADXFileDataParser  Interface
    /// </summary>
    public interface IADXFileDataParser
    {
        int AdxConverter(string filename);

        List<ReportDataModel> LiveDataList { get; set; }
    }
}
