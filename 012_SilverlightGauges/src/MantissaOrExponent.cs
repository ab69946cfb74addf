namespace SilverlightGauges
{
    /// <summary>
    /// To define whether it is Mantissa or Exponent value of a number
    /// </summary>
    internal enum MantissaOrExponent
    {
        /// <summary>
        /// Values start at 1, so the default value matches no member.
        /// </summary>
        Mantissa = 1,
        Exponent = 2
    }
}
