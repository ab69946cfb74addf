/*
 * Turns XMLA Discover answers into a catalog's cube names, a MetadataNode tree for one cube, and
 * Item lists of a level's members or of the members under a given member. Every request goes
 * through Discover, which turns the callback's state array into rows of column-to-value
 * dictionaries plus an error message. Each loader hands its result to a done callback instead of
 * returning it. LoadCube runs its four schema requests one after another, starting each only from
 * the previous callback, and builds the tree with the static Tree once all four have answered.
 * Missing columns read as empty strings and unparsable numbers as zero throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SilverlightOlap
{
    /// <summary>A node of the cube tree: measure group, measure, dimension, hierarchy or level.</summary>
    public class MetadataNode
    {
        public TreeNodeType Type;
        public string UniqueName = "";
        public string Caption = "";
        /// <summary>
        /// For a level node, its LEVEL_NUMBER; hierarchy nodes leave it at zero.
        /// </summary>
        public int LevelNumber;
        /// <summary>
        /// Set on a hierarchy and on each of its level nodes to the count of its levels other than
        /// (All).
        /// </summary>
        public int LevelCount;
        /// <summary>
        /// On a hierarchy node, the unique name of its lowest-numbered level other than (All); it
        /// stays empty if the hierarchy has no such level.
        /// </summary>
        public string DefaultLevel = "";
        public List<MetadataNode> Children = new List<MetadataNode>();
    }

    /// <summary>
    /// Reads a catalog's cubes and a cube's metadata over XMLA Discover (MDSCHEMA_CUBES, then
    /// MDSCHEMA_DIMENSIONS, _HIERARCHIES, _LEVELS and _MEASURES restricted to the cube) and the
    /// members of a level or the children of a member (MDSCHEMA_MEMBERS) for the filter lists.
    /// </summary>
    public class Metadata
    {
        readonly Xmla xmla;
        readonly string catalog;

        public Metadata(Xmla xmla, string catalog)
        {
            this.xmla = xmla;
            this.catalog = catalog;
        }

        /// <summary>Runs one Discover; done gets its rows, or the error.</summary>
        public void Discover(string requestType, string restrictions, Action<List<Dictionary<string, string>>, string> done)
        {
            // A missing answer is the only failure case: the rows are then empty and the error is
            // the exception's message, or "No answer" when there is none. When an answer exists,
            // the error is always null.
            Xmla.ProcessXmlaResultsDelegate callback = state =>
            {
                var answer = state[1] as XDocument;
                var error = state.Length > 3 ? state[3] as Exception : null;
                done(answer == null ? new List<Dictionary<string, string>>() : Xmla.Rows(answer), answer == null ? (error == null ? "No answer" : error.Message) : null);
            };
            xmla.Discover(requestType, restrictions, Xmla.Properties(catalog, false), "", this, callback);
        }

        public void LoadCubes(Action<List<string>, string> done)
        {
            // Rows without CUBE_NAME are skipped and repeated names are dropped. On error the list
            // is empty, not null.
            Discover("MDSCHEMA_CUBES", Xmla.Restrictions("CATALOG_NAME", catalog), (rows, error) =>
                done(rows.Where(r => r.ContainsKey("CUBE_NAME")).Select(r => r["CUBE_NAME"]).Distinct().ToList(), error));
        }

        /// <summary>The tree of a cube: the measures (by measure group) first, then each dimension's hierarchies and levels.</summary>
        public void LoadCube(string cube, Action<List<MetadataNode>, string> done)
        {
            string restrictions = Xmla.Restrictions("CATALOG_NAME", catalog, "CUBE_NAME", cube);
            // The same catalog and cube restriction is reused for all four requests. The first
            // error stops the chain and gives done a null tree, so later requests are never sent.
            Discover("MDSCHEMA_DIMENSIONS", restrictions, (dimensions, e1) =>
            {
                if (e1 != null) { done(null, e1); return; }
                Discover("MDSCHEMA_HIERARCHIES", restrictions, (hierarchies, e2) =>
                {
                    if (e2 != null) { done(null, e2); return; }
                    Discover("MDSCHEMA_LEVELS", restrictions, (levels, e3) =>
                    {
                        if (e3 != null) { done(null, e3); return; }
                        Discover("MDSCHEMA_MEASURES", restrictions, (measures, e4) =>
                            done(e4 != null ? null : Tree(dimensions, hierarchies, levels, measures), e4));
                    });
                });
            });
        }

        public static List<MetadataNode> Tree(List<Dictionary<string, string>> dimensions, List<Dictionary<string, string>> hierarchies,
            List<Dictionary<string, string>> levels, List<Dictionary<string, string>> measures)
        {
            var roots = new List<MetadataNode>();
            var groups = new Dictionary<string, MetadataNode>();
            // Groups are keyed by MEASUREGROUP_NAME. A missing name gives the key "", captioned
            // "Measures". Every group node has the unique name "[Measures]", so group nodes can't
            // be told apart by UniqueName. Groups are added to roots when first seen, ahead of all
            // dimensions.
            foreach (var m in measures.Where(Visible("MEASURE_IS_VISIBLE")))
            {
                string group = Get(m, "MEASUREGROUP_NAME");
                MetadataNode g;
                if (!groups.TryGetValue(group, out g))
                {
                    groups.Add(group, g = new MetadataNode { Type = TreeNodeType.MeasureGroup, UniqueName = "[Measures]", Caption = group == "" ? "Measures" : group });
                    roots.Add(g);
                }
                g.Children.Add(new MetadataNode { Type = TreeNodeType.Measure, UniqueName = Get(m, "MEASURE_UNIQUE_NAME"), Caption = Caption(m, "MEASURE") });
            }
            foreach (var d in dimensions.Where(Visible("DIMENSION_IS_VISIBLE")).Where(d => Get(d, "DIMENSION_TYPE") != "2"))
            {
                string dimension = Get(d, "DIMENSION_UNIQUE_NAME");
                var dn = new MetadataNode { Type = TreeNodeType.Dimension, UniqueName = dimension, Caption = Caption(d, "DIMENSION") };
                // Only hierarchies are filtered by visibility; their levels are not. A dimension
                // with no visible hierarchy is still added, with no children.
                foreach (var h in hierarchies.Where(Visible("HIERARCHY_IS_VISIBLE")).Where(h => Get(h, "DIMENSION_UNIQUE_NAME") == dimension))
                {
                    string hierarchy = Get(h, "HIERARCHY_UNIQUE_NAME");
                    var hn = new MetadataNode { Type = TreeNodeType.Hierarchy, UniqueName = hierarchy, Caption = Caption(h, "HIERARCHY") };
                    // Unparsable numbers sort as 0. For example, levels (All)=0, Year=1 and
                    // Month=2 give DefaultLevel Year and LevelCount 2.
                    foreach (var l in levels.Where(l => Get(l, "HIERARCHY_UNIQUE_NAME") == hierarchy).OrderBy(l => Int(Get(l, "LEVEL_NUMBER"))))
                    {
                        int number = Int(Get(l, "LEVEL_NUMBER"));
                        // The (All) level is the hierarchy's top; it is not offered as a level.
                        if (Get(l, "LEVEL_TYPE") == "1") continue;
                        if (hn.DefaultLevel == "") hn.DefaultLevel = Get(l, "LEVEL_UNIQUE_NAME");
                        hn.Children.Add(new MetadataNode { Type = TreeNodeType.Level, UniqueName = Get(l, "LEVEL_UNIQUE_NAME"), Caption = Caption(l, "LEVEL"), LevelNumber = number });
                    }
                    hn.LevelCount = hn.Children.Count;
                    foreach (var ln in hn.Children) ln.LevelCount = hn.LevelCount;
                    dn.Children.Add(hn);
                }
                roots.Add(dn);
            }
            return roots;
        }

        /// <summary>The members of a level, or the children of a member, for a filter list.</summary>
        public void LoadMembers(string cube, string hierarchy, string levelUniqueName, string parentUniqueName, Action<List<Item>, string> done)
        {
            // A null parent selects the level's members. Any non-null parent, even an empty one,
            // switches to the member restriction, and levelUniqueName is then ignored.
            string restrictions = parentUniqueName == null
                ? Xmla.Restrictions("CATALOG_NAME", catalog, "CUBE_NAME", cube, "HIERARCHY_UNIQUE_NAME", hierarchy, "LEVEL_UNIQUE_NAME", levelUniqueName)
                : Xmla.Restrictions("CATALOG_NAME", catalog, "CUBE_NAME", cube, "HIERARCHY_UNIQUE_NAME", hierarchy, "MEMBER_UNIQUE_NAME", parentUniqueName, "TREE_OP", "1");
            // Rows without MEMBER_UNIQUE_NAME are dropped. A missing or non-numeric
            // CHILDREN_CARDINALITY gives HasChildren false, and IsSelected starts false.
            Discover("MDSCHEMA_MEMBERS", restrictions, (rows, error) => done(rows.Where(r => r.ContainsKey("MEMBER_UNIQUE_NAME")).Select(r => new Item
            {
                UName = r["MEMBER_UNIQUE_NAME"],
                Caption = Caption(r, "MEMBER"),
                LevelNumber = Int(Get(r, "LEVEL_NUMBER")),
                HasChildren = Int(Get(r, "CHILDREN_CARDINALITY")) > 0,
            }).ToList(), error));
        }

        static Func<Dictionary<string, string>, bool> Visible(string column)
        {
            // Only the text "false", in any case, hides a row. A missing column reads as "" and
            // counts as visible.
            return r => Get(r, column).ToLowerInvariant() != "false";
        }

        static string Caption(Dictionary<string, string> row, string prefix)
        {
            // With prefix "LEVEL", reads LEVEL_CAPTION, and falls back to LEVEL_NAME when that is
            // empty or missing.
            string c = Get(row, prefix + "_CAPTION");
            return c != "" ? c : Get(row, prefix + "_NAME");
        }

        static string Get(Dictionary<string, string> row, string column)
        {
            string v;
            return row.TryGetValue(column, out v) ? v : "";
        }

        static int Int(string s)
        {
            int i;
            // Empty, non-numeric or out-of-range text gives 0.
            return int.TryParse(s, out i) ? i : 0;
        }
    }
}
