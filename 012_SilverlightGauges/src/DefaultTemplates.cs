/*
 * Lists the gauge templates by name: None, circular gauge variants, linear and thermometer
 * layouts, Custom, and several named styles.
 */
namespace SilverlightGauges
{
    public enum DefaultTemplates
    {
        /// <summary>
        /// None is the first member, so it has value zero and is what an unset DefaultTemplates
        /// field holds.
        /// </summary>
        None,
        CircularGaugeBasic,
        CircularGaugeHalfNStyle,
        CircularGaugeHalfSStyle,
        CircularGaugeHalfEStyle,
        CircularGaugeHalfWStyle,
        CircularGaugeQuarterNEStyle,
        CircularGaugeQuarterSEStyle,
        CircularGaugeQuarterSWStyle,
        CircularGaugeQuarterNWStyle,
        LinearGaugeBasic,
        Thermometer,
        Custom,
        Ball,
        Chrome,
        QuarterCircle,
        QuarterCircleGauge,
        SemiGloss,
        Shadow
    }
}
