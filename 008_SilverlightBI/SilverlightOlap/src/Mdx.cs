using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SilverlightOlap
{
    /// <summary>
    /// Builds the query of an analysis view from its options: one set per axis from the items on rows
    /// and columns (hierarchies cross-joined in their order, measures as one set, drilled-down members
    /// added as their children), the filter panel's picked members as a subselect. Sets MDXSelect,
    /// MDXFilter, MDXWhere, MDXFrom, MDX and the axis lists (RowList, ColumnList, HierachyLevels) that
    /// the dashboards read.
    /// </summary>
    public static class Mdx
    {
        public const string CellProperties = "CELL PROPERTIES CELL_ORDINAL, VALUE, FORMATTED_VALUE, FORMAT_STRING, FORE_COLOR, BACK_COLOR, FONT_NAME, FONT_SIZE, FONT_FLAGS, ACTION_TYPE, UPDATEABLE, LANGUAGE";
        const string DimensionProperties = " DIMENSION PROPERTIES PARENT_UNIQUE_NAME, PARENT_LEVEL, MEMBER_VALUE";

        public static string Build(AppOptions o)
        {
            var levels = new Dictionary<string, List<PanelItem>>();
            o.RowList = AxisList(o.ItemsOnRow, levels);
            o.ColumnList = AxisList(o.ItemsOnColumns, levels);
            o.HierachyLevels = levels;
            o.Filters = new Dictionary<string, PanelItem>();
            foreach (var f in o.ItemsOnFilter) o.Filters[f.UniqueName] = f;

            string columns = AxisSet(o, o.ColumnList, levels);
            string rows = AxisSet(o, o.RowList, levels);
            if (columns == "" && rows != "") columns = "{[Measures].DefaultMember}";
            string nonEmpty = o.NonEmpty ? "NON EMPTY " : "";
            var select = new StringBuilder("SELECT");
            if (columns != "") select.Append("\n\t").Append(nonEmpty).Append(columns).Append(DimensionProperties).Append(" ON COLUMNS");
            if (rows != "") select.Append(",\n\t").Append(nonEmpty).Append(rows).Append(DimensionProperties).Append(" ON ROWS");
            o.MDXSelect = select.ToString();

            var filters = new List<string>();
            foreach (var f in o.ItemsOnFilter)
            {
                string set = FilterSet(o, f.UniqueName, f.IsInverseSelection);
                if (set != "") filters.Add(set);
            }
            o.MDXFilter = string.Join("*", filters);
            o.MDXFilterNoAutoFilter = o.MDXFilter;
            o.MDXWhere = string.Join("|", filters);
            string cube = "[" + (string.IsNullOrEmpty(o.Perspective) ? o.Cube ?? "" : o.Perspective).Replace("]", "]]") + "]";
            o.MDXFrom = "FROM " + (filters.Count == 0 ? cube : "(SELECT " + o.MDXFilter + " ON COLUMNS FROM " + cube + ")");
            o.MDX = o.MDXSelect + "\n" + o.MDXFrom + "\n" + CellProperties;
            return o.MDX;
        }

        /// <summary>Hierarchy (or "[Measures]") to the unique names of its items, in the order of the items.</summary>
        static Dictionary<string, List<string>> AxisList(List<PanelItem> items, Dictionary<string, List<PanelItem>> levels)
        {
            var list = new Dictionary<string, List<string>>();
            foreach (var i in items)
            {
                string h = i.Hierarchy;
                if (!list.ContainsKey(h)) { list.Add(h, new List<string>()); }
                if (!levels.ContainsKey(h)) levels.Add(h, new List<PanelItem>());
                list[h].Add(i.UniqueName);
                levels[h].Add(i);
            }
            return list;
        }

        static string AxisSet(AppOptions o, Dictionary<string, List<string>> axis, Dictionary<string, List<PanelItem>> levels)
        {
            var sets = new List<string>();
            string measures = null;
            foreach (var h in axis.Keys)
            {
                if (h == "[Measures]") measures = "{" + string.Join(", ", axis[h]) + "}";
                else sets.Add(HierarchySet(o, h, levels[h]));
            }
            if (measures != null) sets.Add(measures);
            if (sets.Count == 0) return "";
            string set = sets[sets.Count - 1];
            for (int i = sets.Count - 2; i >= 0; i--) set = "CrossJoin(" + sets[i] + ", " + set + ")";
            // Members drilled down inside a cross join: {before}*{member.Children}*{after}.
            Dictionary<string, ExpandedMember> expanded;
            var extra = new List<string>();
            foreach (var h in axis.Keys)
                if (o.ExpandedMembers.TryGetValue(h, out expanded))
                    foreach (var key in expanded.Keys.Where(k => k.Contains("}*{")))
                        extra.Add("{" + expanded[key].Before + expanded[key].UName + ".Children" + expanded[key].After + "}");
            if (extra.Count == 0) return sets.Count == 1 ? set : "{" + set + "}";
            return "Hierarchize({" + set + ", " + string.Join(", ", extra) + "})";
        }

        /// <summary>The set of one hierarchy on an axis: its picked members if it is filtered, else its
        /// levels' members, with the children of its drilled-down members.</summary>
        static string HierarchySet(AppOptions o, string h, List<PanelItem> items)
        {
            string filtered = FilterSet(o, h, items.Any(i => i.IsInverseSelection));
            if (filtered == "") filtered = FilterSet(o, items[0].UniqueName, items[0].IsInverseSelection);
            var parts = new List<string>();
            if (filtered != "") parts.Add(filtered);
            else
                foreach (var i in items)
                {
                    string baseName = i.UniqueName;
                    if (i.NodeType == (int)TreeNodeType.Hierarchy || i.NodeType == (int)TreeNodeType.TabularHierarchy)
                        parts.Add(string.IsNullOrEmpty(i.DefaultLevel) || i.DefaultLevel == i.UniqueName ? baseName + ".Levels(0).Members" : i.DefaultLevel + ".Members");
                    else if (i.NodeType == (int)TreeNodeType.SSASMember || i.NodeType == (int)TreeNodeType.TabularMember)
                        parts.Add(baseName);
                    else
                        parts.Add(baseName + (o.AddCalculatedMembers ? ".AllMembers" : ".Members"));
                }
            Dictionary<string, ExpandedMember> expanded;
            if (o.ExpandedMembers.TryGetValue(h, out expanded))
                foreach (var key in expanded.Keys.Where(k => !k.Contains("}*{")))
                    parts.Add(expanded[key].UName + ".Children");
            string set = "{" + string.Join(", ", parts) + "}";
            return parts.Count > 1 ? "Hierarchize(" + set + (o.ShowParentOnTop == false ? ", POST" : "") + ")" : set;
        }

        /// <summary>The picked members of a hierarchy as a set ("" when none are picked); an inverse
        /// selection is every member of the first picked member's level but the picked ones.</summary>
        public static string FilterSet(AppOptions o, string hierarchy, bool inverse)
        {
            Dictionary<string, string> members;
            if (!o.FilteredMembers.TryGetValue(hierarchy, out members) || members == null || members.Count == 0) return "";
            string list = "{" + string.Join(", ", members.Keys) + "}";
            return inverse ? "Except(" + members.Keys.First() + ".Level.Members, " + list + ")" : list;
        }
    }

    /// <summary>The analysis view's helpers that dashboards call too.</summary>
    public static partial class TalteVo
    {
        /// <summary>
        /// Drills a member of a result tuple down (or, with collapse, back up): records it among the
        /// expanded members of its hierarchy, keyed by its unique name alone when the tuple has one
        /// member, else by the whole cross-joined tuple (Before + member + After), so that only that
        /// tuple's row is opened.
        /// </summary>
        public static void ExpandMembers(AppOptions options, Dictionary<string, Dictionary<string, ExpandedMember>> expandedMembers, Tuple tuple,
            string lName, string uName, string expandedUName, int memberIndex, string parentUName, bool collapse, string caption)
        {
            string hierarchy = tuple.Members[memberIndex].strHierarchy;
            if (string.IsNullOrEmpty(hierarchy)) hierarchy = PanelItem.HierarchyOf(uName);
            string before = "", after = "";
            for (int i = 0; i < tuple.Members.Count; i++)
            {
                if (i < memberIndex) before += "{" + tuple.Members[i].strUName + "}*";
                if (i > memberIndex) after += "*{" + tuple.Members[i].strUName + "}";
            }
            if (before != "") before += "{";
            if (after != "") after = "}" + after;
            if (before == "" && after != "") before = "{";
            if (after == "" && before != "") after = "}";
            string key = before + expandedUName + after;
            Dictionary<string, ExpandedMember> expanded;
            if (!expandedMembers.TryGetValue(hierarchy, out expanded))
                expandedMembers.Add(hierarchy, expanded = new Dictionary<string, ExpandedMember>());
            if (collapse)
            {
                // The member and everything drilled below it close.
                foreach (var k in expanded.Keys.Where(k => k == key || (expanded[k].UName != expandedUName && IsBelow(expanded[k].UName, expandedUName, expanded))).ToList())
                    expanded.Remove(k);
                if (expanded.Count == 0) expandedMembers.Remove(hierarchy);
            }
            else if (!expanded.ContainsKey(key))
                expanded.Add(key, new ExpandedMember { UName = expandedUName, LName = lName, Before = before, After = after, Caption = caption });
            if (options != null && options.ExpandedMembers != expandedMembers) options.ExpandedMembers = expandedMembers;
        }

        // A drilled member opened under another: its unique name continues the other's key path.
        static bool IsBelow(string uName, string ancestor, Dictionary<string, ExpandedMember> expanded)
        {
            return uName.StartsWith(ancestor.TrimEnd(']'), StringComparison.Ordinal);
        }

        /// <summary>The culture name of a cell's LANGUAGE (an LCID such as "1033"), "" when unknown.</summary>
        public static string GetLocale(string lcid)
        {
            int id;
            if (string.IsNullOrEmpty(lcid) || !int.TryParse(lcid, out id) || id <= 0) return "";
            try { return CultureInfo.GetCultureInfo(id).Name; }
            catch (ArgumentException) { return ""; }
        }

        public static T CreateObjectFromXml<T>(string xml)
        {
            return SilverlightBI.Library.TalteVo.CreateObjectFromXml<T>(xml);
        }

        public static string WriteObjectToXml<T>(object obj)
        {
            return SilverlightBI.Library.TalteVo.WriteObjectToXml<T>(obj);
        }

        /// <summary>The view's own translation of a text (Resources.LocStrings in the user's language), else the library's.</summary>
        public static string Translate(string resName, string resDefaultValue)
        {
            var culture = Resources.LocStrings.Culture ?? System.Threading.Thread.CurrentThread.CurrentUICulture;
            if (culture.TwoLetterISOLanguageName != "en")
            {
                string value = Resources.LocStrings.ResourceManager.GetString(resName, culture);
                if (!string.IsNullOrEmpty(value)) return value;
            }
            return SilverlightBI.Library.TalteVo.Translate(resName, resDefaultValue);
        }
    }
}
