using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VELNOLOR.Core.Models;
using VELNOLOR.ViewModels;

namespace VELNOLOR.Models
{
    /// <summary>
    /// A monitored parameter with its row choices on the Monitor page: recorded to CSV, shown in
    /// the custom view, drawn on the graph and in which colour.
    /// </summary>
    public class ExtendedParameter : Parameter
    {
        private System.Windows.Media.Color mGraphColor;
        private bool mIsGraphSelected;
        private bool mRecord = true;
        private bool mCustom;

        /// <summary>
        /// The graph colour is the saved preference for this parameter's name, else its default
        /// colour.
        /// </summary>
        public ExtendedParameter(Parameter parameter, IList<PreferredGraphColor> preferredGraphColors)
            : base(parameter)
        {
            IntellisetId = parameter.IntellisetId;
            Color = parameter.Color;
            string color = preferredGraphColors?.FirstOrDefault(x => x.ParamName == parameter.Name)?.ParamColor ?? parameter.Color;
            mGraphColor = string.IsNullOrEmpty(color) ? Colors.Black : (System.Windows.Media.Color)ColorConverter.ConvertFromString(color);
        }

        public System.Windows.Media.Color GraphColor
        {
            get { return mGraphColor; }
            set { Set(ref mGraphColor, value); }
        }

        public bool IsGraphSelected
        {
            get { return mIsGraphSelected; }
            set { Set(ref mIsGraphSelected, value); }
        }

        public bool Record
        {
            get { return mRecord; }
            set { Set(ref mRecord, value); }
        }

        public bool Custom
        {
            get { return mCustom; }
            set { Set(ref mCustom, value); }
        }

        public new ExtendedParameter GetCopy()
        {
            return new ExtendedParameter(this, null) { GraphColor = GraphColor, IsGraphSelected = IsGraphSelected, Record = Record, Custom = Custom };
        }
    }
}
