using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Maps.MapControl;

namespace SilverlightMaps
{
    /// <summary>
    /// Values at places on the Bing map (the members that the analysis view geocoded): a circle at
    /// each location, its area after the value's share of the largest (legend's positive or negative
    /// colour), its text as tooltip and label; the view fitted to them.
    /// </summary>
    public partial class Map
    {
        private const double MaxPointRadius = 30, MinPointRadius = 4;

        public void ShowBingPoints(IList<Location> locations, IList<double> values, IList<string> texts)
        {
            UseBingMaps = true;
            mapLayer.Children.Clear();
            labelLayer.Children.Clear();
            if (locations.Count == 0)
                return;
            double max = values.Where(v => !double.IsNaN(v)).Select(Math.Abs).DefaultIfEmpty(0).Max();
            for (int i = 0; i < locations.Count; i++)
            {
                double value = values[i];
                double share = max > 0 && !double.IsNaN(value) ? Math.Abs(value) / max : 0;
                double radius = MinPointRadius + (MaxPointRadius - MinPointRadius) * Math.Sqrt(share);
                Color color = value < 0 ? Configuration.LegendNegativeColor : Configuration.LegendPositiveColor;
                Ellipse point = new Ellipse
                {
                    Width = 2 * radius,
                    Height = 2 * radius,
                    Fill = new SolidColorBrush(Color.FromArgb(170, color.R, color.G, color.B)),
                    Stroke = new SolidColorBrush(color),
                    StrokeThickness = 1,
                };
                ToolTipService.SetToolTip(point, texts[i]);
                MapLayer.SetPosition(point, locations[i]);
                MapLayer.SetPositionOrigin(point, PositionOrigin.Center);
                mapLayer.Children.Add(point);
                if (Configuration.ShowLabels)
                {
                    TextBlock label = new TextBlock { Text = texts[i], FontSize = Configuration.BaseFontSize, IsHitTestVisible = false };
                    MapLayer.SetPosition(label, locations[i]);
                    MapLayer.SetPositionOrigin(label, PositionOrigin.TopLeft);
                    labelLayer.Children.Add(label);
                }
            }
            double north = locations.Max(l => l.Latitude), south = locations.Min(l => l.Latitude);
            double west = locations.Min(l => l.Longitude), east = locations.Max(l => l.Longitude);
            // One place alone: a box of a degree around it.
            if (north - south < 1) { north += 0.5; south -= 0.5; }
            if (east - west < 1) { east += 0.5; west -= 0.5; }
            bingMap.SetView(new LocationRect(new Location(north, west), new Location(south, east)));
            IsActive = false;
        }
    }
}
