/*
 * Supplies two fixed reference lists of abbreviation and display-name pairs for an acronym view.
 * The first holds readings such as temperatures, pressures, voltages and speeds, and the second
 * holds switches, feedback signals and driven outputs. Each pair is an AcronymModel, and both the
 * view model and the pair type derive from ObservableBase and write their fields through its Set
 * helper. The constructor fills both lists once, in code, so their content changes only if a
 * caller replaces a collection or edits its items; nothing is loaded from a file or device.
 */
using VELNOLOR.Core.Models;
using System.Collections.ObjectModel;

namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// Acronym ViewModel
    /// </summary>
    public class AcronymListViewModel: ObservableBase
    {
        #region Private members 
        /// <summary>
        /// Backing field for AcronymListOne; null until InitializeList runs in the constructor,
        /// after which it holds 24 entries.
        /// </summary>
        private ObservableCollection<AcronymModel> acronymListOne;
        /// <summary>
        /// Backing field for AcronymListTwo; InitializeList fills it with 38 entries.
        /// </summary>
        private ObservableCollection<AcronymModel> acronymListTwo;

        #endregion

        #region Public members 
        /// <summary>
        /// Constructor
        /// </summary>
        public AcronymListViewModel()
        {
            // Both lists are built during construction, so a view binding to this object sees them
            // populated on first read.
            this.InitializeList();
        }

        /// <summary>
        /// First list, of measured or reported values. Setting this property swaps the whole
        /// collection, while adding or removing items on the existing collection is reported by
        /// ObservableCollection itself rather than through this setter.
        /// </summary>
        public ObservableCollection<AcronymModel> AcronymListOne
        {
            get { return acronymListOne; }
            // The backing field is passed by reference so the inherited Set helper can write it
            // directly.
            set { Set(ref acronymListOne, value); }
        }

        /// <summary>
        /// Second list, of switches, feedback inputs and outputs; replacing it and editing it
        /// behave as they do for AcronymListOne.
        /// </summary>
        public ObservableCollection<AcronymModel> AcronymListTwo
        {
            get { return acronymListTwo; }
            set { Set(ref acronymListTwo, value); }
        }
        #endregion

        /// <summary>
        /// Builds both collections from object initializers and assigns them through the public
        /// properties rather than the fields, so the Set path runs for each. Each call creates
        /// fresh collections and fresh AcronymModel objects, replacing any earlier ones.
        /// </summary>
        private void InitializeList()
        {
            // The collection keeps the order written below; abbreviations serve only as labels
            // here and nothing checks them for uniqueness.
            this.AcronymListOne = new ObservableCollection<AcronymModel>()
            {
                new AcronymModel(){Abbrevation="CAT",DisplayName="Cabin Air Temperature"},
                new AcronymModel(){Abbrevation="EVOT",DisplayName="Evaporator Outlet Temperature"},
                new AcronymModel(){Abbrevation="AAT",DisplayName="Ambient Air Temperature"},
                new AcronymModel(){Abbrevation="RAT",DisplayName="Return Air Temperature"},
                new AcronymModel(){Abbrevation="SAT",DisplayName="Supply Air Temperature"},
                new AcronymModel(){Abbrevation="CST",DisplayName="Compressor Suction Temperature"},
                new AcronymModel(){Abbrevation="CDT",DisplayName="Compressor Discharge Temperature"},
                new AcronymModel(){Abbrevation="CSP",DisplayName="Compressor Suction Pressure"},
                new AcronymModel(){Abbrevation="CDP",DisplayName="Compressor Discharge Pressure"},
                new AcronymModel(){Abbrevation="BTYV",DisplayName="Battery Voltage"},
                new AcronymModel(){Abbrevation="ACV",DisplayName="AC Voltage"},
                new AcronymModel(){Abbrevation="ACF",DisplayName="AC Frequency"},
                new AcronymModel(){Abbrevation="ENCT",DisplayName="Engine Coolant Temperature"},
                new AcronymModel(){Abbrevation="SPCCU",DisplayName="Sensor Power Input Board 1"},
                new AcronymModel(){Abbrevation="BTCCU",DisplayName="Board Temp on CCU"},
                new AcronymModel(){Abbrevation="BTAPU",DisplayName="Board Temp on VELNOLOR"},
                new AcronymModel(){Abbrevation="FFHV1",DisplayName="FFH Setpont1 Volts"},
                new AcronymModel(){Abbrevation="FFHD",DisplayName="FFH Diag Code"},
                new AcronymModel(){Abbrevation="DPFT",DisplayName="DPF Exhaust Temperature"},
                new AcronymModel(){Abbrevation="DPFP",DisplayName="DPF Exhaust Pressure"},
                new AcronymModel(){Abbrevation="FFHV2",DisplayName="FFH Setpont2 Volts"},
                new AcronymModel(){Abbrevation="EFS",DisplayName="Evap Fan Speed"},
                new AcronymModel(){Abbrevation="FFSP",DisplayName="FFH Setpoint PWM"},
                new AcronymModel(){Abbrevation="FFCT",DisplayName="FFH CAB Temp PWM"},
            };

            // Built the same way as the first list. Display names repeat within it (Fuel Solenoid
            // appears twice), so a lookup by name can match more than one entry.
            this.AcronymListTwo = new ObservableCollection<AcronymModel>()
            {
                new AcronymModel(){Abbrevation="SSS",DisplayName="Start Stop Switch"},
                new AcronymModel(){Abbrevation="CPS",DisplayName="Compressure Pressure Switch"},
                new AcronymModel(){Abbrevation="ENOPS",DisplayName="Oil Pressure Switch"},
                new AcronymModel(){Abbrevation="EILK",DisplayName="Engine Interlock"},
                new AcronymModel(){Abbrevation="FBALT",DisplayName="Alternator Feedback"},
                new AcronymModel(){Abbrevation="PTS",DisplayName="Pretrip Switch"},
                new AcronymModel(){Abbrevation="FFHI",DisplayName="FFH Fault Input"},
                new AcronymModel(){Abbrevation="FBCB1",DisplayName="CB1 Feedback"},
                new AcronymModel(){Abbrevation="FBCB2",DisplayName="CB2 Feedback"},
                new AcronymModel(){Abbrevation="FBCB3",DisplayName="CB3 Feedback"},
                new AcronymModel(){Abbrevation="FBCP",DisplayName="Compressor Feedback"},
                new AcronymModel(){Abbrevation="FBO",DisplayName="Outlet Feedback"},
                new AcronymModel(){Abbrevation="FBH1",DisplayName="Heater1 Feedback"},
                new AcronymModel(){Abbrevation="FBH2",DisplayName="Heater2 Feedback"},
                new AcronymModel(){Abbrevation="FBBH",DisplayName="Block Heat Feedback"},
                new AcronymModel(){Abbrevation="FBEF",DisplayName="Evaporator Fuse Feedback"},
                new AcronymModel(){Abbrevation="FBE",DisplayName="Evaporator Fan Feedback"},
                new AcronymModel(){Abbrevation="B",DisplayName="Pre Start Circuit"},
                new AcronymModel(){Abbrevation="GPR",DisplayName="Glow Plug Circuit"},
                new AcronymModel(){Abbrevation="SSR",DisplayName="Starter Circuit"},
                new AcronymModel(){Abbrevation="FSP",DisplayName="Fuel Solenoid"},
                new AcronymModel(){Abbrevation="FSH",DisplayName="Fuel Solenoid"},
                new AcronymModel(){Abbrevation="RF",DisplayName="Radiator Fan"},
                new AcronymModel(){Abbrevation="ALT",DisplayName="Alternator Enable"},
                new AcronymModel(){Abbrevation="CCON",DisplayName="Compressor Motor Contactor"},
                new AcronymModel(){Abbrevation="H1",DisplayName="Heater 1"},
                new AcronymModel(){Abbrevation="H1",DisplayName="Heater 2"},
                new AcronymModel(){Abbrevation="CDCON",DisplayName="Condenser Motor Contactor"},
                new AcronymModel(){Abbrevation="ES1",DisplayName="Evap Speed1"},
                new AcronymModel(){Abbrevation="ES2",DisplayName="Evap Speed2"},
                new AcronymModel(){Abbrevation="ES3",DisplayName="Evap Speed3"},
                new AcronymModel(){Abbrevation="EFR",DisplayName="Evap Resistor"},
                new AcronymModel(){Abbrevation="OTL",DisplayName="Outlet"},
                new AcronymModel(){Abbrevation="BLK",DisplayName="Block Heater"},
                new AcronymModel(){Abbrevation="FFHE",DisplayName="FFH Enable"},
                new AcronymModel(){Abbrevation="FFSE",DisplayName="FFH Setpoint Enable"},
                new AcronymModel(){Abbrevation="FFCE",DisplayName="FFH Cab Temp Enable"},
                new AcronymModel(){Abbrevation="FO",DisplayName="Fault Output"}
            };
        }
    }

    /// <summary>
    /// Acronym model
    /// </summary>
    public class AcronymModel : ObservableBase
    {
        #region Private members

        /// <summary>
        /// AcronymModel pairs a short code with its readable name; both values are held as given,
        /// with no trimming or validation.
        /// </summary>
        private string abbrevation;
        private string displayName;

        #endregion
        #region Public members  
        
        /// <summary>
        /// Short code for the signal, e.g. CAT for Cabin Air Temperature; written through Set like
        /// the view model's properties.
        /// </summary>
        public string Abbrevation
        {
            get { return abbrevation; }
            set { Set(ref abbrevation, value); }
        }

        /// <summary>
        /// Readable name paired with Abbrevation; the two are independent, so changing one does not
        /// update the other.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set { Set(ref displayName, value); }
        }

        #endregion
    }
}
