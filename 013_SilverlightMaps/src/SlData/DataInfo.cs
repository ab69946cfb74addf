/*
 * Builds single-item lists of legend color ranges and of data points. Each Get method allocates a
 * fresh list, adds exactly one item made from its arguments, keeps that list in a public field and
 * returns it. The list the method is called on is left unchanged.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;



namespace SilverlightMaps.SlData
{
    public class ColorRangeObs: List<ColorRange>
    {
        public ColorRangeObs _ColorRangeObs;
        /// <summary>
        /// Each call replaces _ColorRangeObs with a new list. A list returned by an earlier call
        /// stays usable but is no longer the one held in the field, so combining several ranges is
        /// left to the caller.
        /// </summary>
        public ColorRangeObs GetColorRangeObs(double minValue, double maxValue, string displayValue, string displayValue2, string  displayValue3, LinearGradientBrush color, SolidColorBrush foreground,double fontSize, TextAlignment LegendTextAlignment)
        {
            _ColorRangeObs = new ColorRangeObs();

            _ColorRangeObs.Add(ColorRange.GetColorRange(minValue, maxValue, displayValue, displayValue2, displayValue3, color,foreground, fontSize, LegendTextAlignment));
            return _ColorRangeObs;
        }   

    }
    public class DataList : List<Data>
    {

        public DataList _DataList;
        /// <summary>
        /// Passes its nineteen arguments unchanged, in the same order, to the Data constructor. The
        /// result is a one-element list, as in GetColorRangeObs.
        /// </summary>
        public DataList GetDataList(string ID, double[] Values, string[] SeriesLabels, string DisplayValue, string[] ToolTips, string[] SeriesFormatTypes, string[] SeriesLocale, Brush Color, string Alpha, string[] Links, string Font, double FontSize, string FontColor, bool FontBold, bool ShowLabel, string BGImage, bool DrillDown, double X, double Y)
        {
            _DataList = new DataList();

            _DataList.Add(new Data(ID, Values,  SeriesLabels,  DisplayValue,  ToolTips,  SeriesFormatTypes,  SeriesLocale, Color, Alpha,  Links,  Font,  FontSize,  FontColor,  FontBold,  ShowLabel,  BGImage,  DrillDown, X, Y));
            return _DataList;
        }

    }
}
