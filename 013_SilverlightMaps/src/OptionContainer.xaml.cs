/*
 * Runs the map's side panel. It rebuilds the legend from the configuration's colour ranges and
 * lists the data members that no entity of the cached map carries. When the user ties such a
 * member to an area, each entity with that long name gets its data, tooltip, colour and label
 * redone through the map container. The region and map combos are filled from the static
 * listMapLabels, and picking a map sets the configuration's map name and reloads the files. The
 * isLoaded flag is cleared while the code itself sets combos or sliders, so that those changes
 * load no map and turn nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using SilverlightBI.Library;
using SilverlightMaps.SlData;
using SilverlightMaps.Utils;
using static SilverlightMaps.SlData.AppCache;

namespace SilverlightMaps
{
    /// <summary>
    /// The map's side panel: the legend (the colour ranges with their texts) and the options the
    /// toolbar opens: the XML map by region (listMapLabels), 3D and the turn of the map, and the
    /// data members no area of the map matched (UnknownMemberDataList), which the user maps onto an
    /// area by picking one and clicking the area (Configuration.NamesMapping).
    /// </summary>
    public partial class OptionContainer : UserControl
    {
        /// <summary>The XML maps by region (Map.LoadXmlMapsList).</summary>
        public static Dictionary<string, List<string>> listMapLabels;

        /// <summary>
        /// ShowOptions, LegendDraw, MapSelectedMember and chk3D_Click use this without a null
        /// check, so it must be assigned before any of them runs.
        /// </summary>
        internal Map MainMap;
        /// <summary>False while the map sets the region lists itself, so that this loads no map.</summary>
        internal bool isLoaded = true;

        public OptionContainer()
        {
            InitializeComponent();
            // The list is bound to this one collection here; later code only clears it and adds to
            // it, so the binding keeps showing the current members.
            UnknownMemberDataList = new ObservableCollection<UnknownMemberData>();
            lstUnknownMembers.ItemsSource = UnknownMemberDataList;
            lbRegion.Text = TalteVo.Translate("rsRegion", lbRegion.Text);
            lbSubRegion.Text = TalteVo.Translate("rsMap", lbSubRegion.Text);
        }

        public ObservableCollection<UnknownMemberData> UnknownMemberDataList { get; private set; }

        /// <summary>A data member that no area of the map matched.</summary>
        public class UnknownMemberData
        {
            public string ID { get; set; }
            public LinearGradientBrush Color { get; set; }
            public string DisplayValue { get; set; }
            public string DisplayValue2 { get; set; }
            public double FontSize { get; set; }
            public FontFamily FontFamily { get; set; }
        }

        public void ShowOptions(bool show)
        {
            if (show)
            {
                FillRegions();
                // Cleared while the sliders take the configuration's values, so
                // slRotate_ValueChanged ignores these three changes instead of writing them back
                // and calling ChangePerspective for each.
                isLoaded = false;
                chk3D.IsChecked = MainMap.Configuration.ShowMap3D;
                slXRotate.Value = MainMap.Configuration.RotationX;
                slYRotate.Value = MainMap.Configuration.RotationY;
                slZRotate.Value = MainMap.Configuration.RotationZ;
                isLoaded = true;
            }
            pnlOptions.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Draws the legend from the colour ranges and lists the data members no area matched.</summary>
        public void LegendDraw()
        {
            MapConfiguration configuration = MainMap.Configuration;
            FillRegions();
            pnlLegendItems.Children.Clear();
            foreach (ColorRange range in configuration.ColorRangeList)
            {
                StackPanel item = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 1, 0, 1) };
                item.Children.Add(new Rectangle { Width = 16, Height = 12, Fill = range.color, Stroke = configuration.BorderColor, StrokeThickness = 1, Margin = new Thickness(0, 0, 4, 0) });
                item.Children.Add(new TextBlock { Text = range.DisplayValue, Foreground = range.Foreground, FontSize = range.FontSize, FontFamily = configuration.BaseFont, TextAlignment = range.LegendTextAlignment });
                pnlLegendItems.Children.Add(item);
            }
            txtLegendCaption.Text = configuration.LegendCaption;
            // The caption is shown only when the header is enabled and the caption has text.
            txtLegendCaption.Visibility = configuration.ShowLegendHeader && !string.IsNullOrEmpty(configuration.LegendCaption) ? Visibility.Visible : Visibility.Collapsed;
            // The legend stays hidden when there are no colour ranges, even if ShowLegend is set.
            pnlLegend.Visibility = configuration.ShowLegend && configuration.ColorRangeList.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            UnknownMemberDataList.Clear();
            // If the map is not in the cache, the member list stays empty after the Clear above.
            MapData map = MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, configuration.MapName)
                ? MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, configuration.MapName) : null;
            if (map == null)
                return;
            // A member counts as matched when some entity's EntityData is found in this set. For
            // example, with DataList A, B, C and entities carrying A and C, only B is listed.
            HashSet<Data> shown = new HashSet<Data>(map.Entities.Select(entity => entity.EntityData));
            foreach (Data data in configuration.DataList.Where(d => !shown.Contains(d)))
                UnknownMemberDataList.Add(new UnknownMemberData
                {
                    ID = data.ID,
                    Color = ColorRange.GetColorRange(data, configuration).color,
                    DisplayValue = data.DisplayValue,
                    DisplayValue2 = data.ToolTips != null && data.ToolTips.Length > 0 ? data.ToolTip : "",
                    FontSize = data.FontSize,
                    FontFamily = configuration.BaseFont
                });
        }

        /// <summary>
        /// Maps the member picked in the list onto the area of the long name (NamesMapping), gives
        /// the area its data and takes the member off the list; false when none is picked.
        /// </summary>
        internal bool MapSelectedMember(string longName)
        {
            UnknownMemberData member = lstUnknownMembers.SelectedItem as UnknownMemberData;
            // Without a picked member or a non-empty area name nothing changes and the caller gets
            // false.
            if (member == null || string.IsNullOrEmpty(longName))
                return false;
            MapConfiguration configuration = MainMap.Configuration;
            configuration.NamesMapping.AddSafe(member.DisplayValue, longName);
            UnknownMemberDataList.Remove(member);
            // The mapping is recorded and the member leaves the list even when the map is not
            // cached; only the entity refresh depends on the cache.
            if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, configuration.MapName))
                foreach (Entity entity in MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, configuration.MapName).Entities.Where(en => en.LongName == longName))
                {
                    // Every entity with this long name is refreshed, not just one. Its data is
                    // looked up again before tooltip, colour and label, which all read it.
                    entity.EntityData = MainMap.pnlMapContainer.GetDataByPathID(entity.ID, entity.ShortName, entity.LongName);
                    MainMap.pnlMapContainer.SetToolTip(entity);
                    MainMap.pnlMapContainer.SetPathColor(entity);
                    MainMap.pnlMapContainer.SetLabelContent(entity);
                }
            return true;
        }

        private void FillRegions()
        {
            // The combo is refilled only when the number of regions differs from the number of
            // items it holds.
            if (listMapLabels == null || cbRegion.Items.Count == listMapLabels.Count)
                return;
            // Cleared during the refill, so selection changes caused by clearing and adding items
            // load no map.
            isLoaded = false;
            cbRegion.Items.Clear();
            foreach (string region in listMapLabels.Keys)
                cbRegion.Items.Add(region);
            isLoaded = true;
        }

        private void cbRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The caller's flag is saved and put back rather than set to true. When this runs
            // inside FillRegions or ShowOptions, the flag then stays false until they finish.
            bool loaded = isLoaded;
            isLoaded = false;
            cbSubRegion.Items.Clear();
            string region = cbRegion.SelectedItem as string;
            if (region != null && listMapLabels != null && listMapLabels.ContainsKey(region))
                foreach (string map in listMapLabels[region])
                    cbSubRegion.Items.Add(map);
            isLoaded = loaded;
        }

        private void cbSubRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string map = cbSubRegion.SelectedItem as string;
            // Only a choice made while isLoaded is true, with a map name and an owning map, sets
            // MapName and reloads the files.
            if (isLoaded && map != null && MainMap != null)
            {
                MainMap.Configuration.MapName = map;
                MainMap.LoadFiles();
            }
        }

        private void chk3D_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable; a null state counts as unchecked.
            MainMap.Configuration.ShowMap3D = chk3D.IsChecked == true;
            MainMap.ChangePerspective(MainMap.Configuration.ShowMap3D);
        }

        private void slRotate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // While isLoaded is false the sliders are being set from the configuration, so nothing
            // is written. Otherwise all three angles are written together on each change, and the
            // perspective is redone with the current 3D setting.
            if (!isLoaded || MainMap == null)
                return;
            MainMap.Configuration.RotationX = slXRotate.Value;
            MainMap.Configuration.RotationY = slYRotate.Value;
            MainMap.Configuration.RotationZ = slZRotate.Value;
            MainMap.ChangePerspective(MainMap.Configuration.ShowMap3D);
        }
    }
}
