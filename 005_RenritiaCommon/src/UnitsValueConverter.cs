namespace Renritia.Common
{
    /// <summary>
    /// Converts controller values (Celsius, bar) to the units chosen in Members.
    /// </summary>
    public static class UnitsValueConverter
    {
        private const double PsiPerBar = 14.5038;

        /// <summary>
        /// Celsius to the given unit.
        /// </summary>
        public static double ConvertTemperatureTo(double celsius, Enumerations.Temperature unit)
        {
            return unit == Enumerations.Temperature.FAHRENHEIT ? celsius * 9.0 / 5.0 + 32.0 : celsius;
        }

        /// <summary>
        /// Celsius to Members.TemperatureUnit.
        /// </summary>
        public static double ConvertTemperature(double celsius)
        {
            return ConvertTemperatureTo(celsius, Members.TemperatureUnit);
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
