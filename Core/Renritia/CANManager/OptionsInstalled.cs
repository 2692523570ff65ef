/*
 * Records which installable options are present as independent boolean flags: eleven backed by
 * explicit fields, plus the auto-property DataTrakAdvanced. No flag depends on another. The only
 * behaviour beyond storage is value equality in Equals, which compares all twelve flags.
 */
using System;


namespace Renritia.CANManager
{
    public class OptionsInstalled
    {
        /// <summary>
        /// Every flag defaults to false, so a new instance describes no options installed.
        /// </summary>
        private bool _datatrak;
        private bool _intelliset;
        private bool _highAmbient;
        private bool _test4;
        private bool _test5;
        private bool _test6;
        private bool _test7;
        private bool _test8;
        private bool _test9;
        private bool _test10;
        private bool _test11;

        #region getters / setters
        public bool Datatrak
        {
            get
            {
                return _datatrak;
            }
            set
            {
                _datatrak = value;
            }
        }
        public bool Intelliset
        {
            get
            {
                return _intelliset;
            }
            set
            {
                _intelliset = value;
            }
        }
        public bool HighAmbient
        {
            get
            {
                return _highAmbient;
            }
            set
            {
                _highAmbient = value;
            }
        }
        public bool Test4
        {
            get
            {
                return _test4;
            }
            set
            {
                _test4 = value;
            }
        }
        public bool Test5
        {
            get
            {
                return _test5;
            }
            set
            {
                _test5 = value;
            }
        }
        public bool Test6
        {
            get
            {
                return _test6;
            }
            set
            {
                _test6 = value;
            }
        }
        public bool Test7
        {
            get
            {
                return _test7;
            }
            set
            {
                _test7 = value;
            }
        }
        public bool Test8
        {
            get
            {
                return _test8;
            }
            set
            {
                _test8 = value;
            }
        }
        public bool Test9
        {
            get
            {
                return _test9;
            }
            set
            {
                _test9 = value;
            }
        }
        public bool Test10
        {
            get
            {
                return _test10;
            }
            set
            {
                _test10 = value;
            }
        }
        public bool Test11
        {
            get
            {
                return _test11;
            }
            set
            {
                _test11 = value;
            }
        }

        /// <summary>
        /// DataTrakAdvanced is a separate flag from Datatrak, and setting one leaves the other
        /// unchanged. It is an auto-property rather than a field-backed one, but Equals includes it
        /// like the rest, so any flag added later has to be added to Equals as well.
        /// </summary>
        public bool DataTrakAdvanced
        {
            get;
            set;
        }
        #endregion

        #region methods

        /// <summary>
        /// Two instances are equal only when all twelve flags match. A null argument or an object
        /// of any other type fails the is-check and returns false.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj is OptionsInstalled)
            {
                OptionsInstalled option = (OptionsInstalled)obj;
                // The && chain stops at the first mismatch. For example, two instances that differ
                // only in Test7 compare unequal without checking Test8 onward.
                return this.Datatrak == option.Datatrak
                       && this.Intelliset == option.Intelliset
                       && this.HighAmbient == option.HighAmbient
                       && this.Test4 == option.Test4
                       && this.Test5 == option.Test5
                       && this.Test6 == option.Test6
                       && this.Test7 == option.Test7
                       && this.Test8 == option.Test8
                       && this.Test9 == option.Test9
                       && this.Test10 == option.Test10
                       && this.Test11 == option.Test11
                       && this.DataTrakAdvanced == option.DataTrakAdvanced;
            }

            return false;
        }
        #endregion methods
    }
}
