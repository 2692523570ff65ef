namespace Renritia.Common
{
    /// <summary>
    /// Converts controller values (Celsius, bar) to the units chosen in Members.
    /// </summary>
    public static class UnitsValueConverter
    {
        private const double PsiPerBar = 14.5038;

        /// <summary>
        /// To the given unit: Fahrenheit takes a Celsius value, Celsius a Fahrenheit one.
        /// </summary>
        public static double ConvertTemperatureTo(double value, Enumerations.Temperature unit)
        {
            return unit == Enumerations.Temperature.FAHRENHEIT ? value * 9.0 / 5.0 + 32.0 : (value - 32.0) * 5.0 / 9.0;
        }

        /// <summary>
        /// Celsius to Members.TemperatureUnit.
        /// </summary>
        public static double ConvertTemperature(double celsius)
        {
            return Members.TemperatureUnit == Enumerations.Temperature.FAHRENHEIT ? ConvertTemperatureTo(celsius, Members.TemperatureUnit) : celsius;
        }

        /// <summary>
        /// Bar to Members.PressureUnit.
        /// </summary>
        public static double ConvertPressure(double bar)
        {
            return Members.PressureUnit == Enumerations.Pressure.PSIG ? bar * PsiPerBar : bar;
        }
    }
}
