/*
 * Groups style definitions and style applications. A Styles object pairs one DefinitionStyleList
 * with one ApplicationStyleList. Each list type has a factory method that returns a new
 * one-element list. DefinitionStyle and ApplicationStyle build their items through static
 * factories that set every field, and unset fields fall back to DefaultValues. Each factory stores
 * its newest result in a field before returning it, and the next call replaces that field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Windows.Resources;
using SilverlightMaps.Utils;

namespace SilverlightMaps.SlData
{
    public class Styles
    {
        #region Properties

        public Styles() { }
        public DefinitionStyleList DefinitionList
        {
            set { _DefinitionList = value; }
            get { return _DefinitionList; }
        }
        public ApplicationStyleList ApplicationList
        {
            set { _ApplicationList = value; }
            get { return _ApplicationList; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Static, so it is shared by all callers and holds only the most recently built Styles.
        /// </summary>
        private static Styles _Styles;
        /// <summary>
        /// The two lists are assigned by reference, not copied. Later changes to the caller's lists
        /// therefore show through the returned Styles.
        /// </summary>
        public static Styles GetStyles(List<Shape> ShapesList, DefinitionStyleList DefinitionList, ApplicationStyleList ApplicationList)
        {
            _Styles = new Styles();
            _Styles._DefinitionList = DefinitionList;
            _Styles._ApplicationList = ApplicationList;
            return _Styles;
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Both lists start empty, so the getters return non-null lists unless a caller assigns
        /// null.
        /// </summary>
        private DefinitionStyleList _DefinitionList = new DefinitionStyleList();
        private ApplicationStyleList _ApplicationList = new ApplicationStyleList();
        #endregion

    }
    public class DefinitionStyleList : List<DefinitionStyle> 
    {
        public DefinitionStyleList _DefinitionStyleList;
        /// <summary>
        /// Instance method that leaves the receiver list unchanged. It returns a new list holding
        /// exactly one DefinitionStyle built from the arguments and keeps that list in the public
        /// field.
        /// </summary>
        public DefinitionStyleList GetDefinitionStyleList(string Type, string Name, string Param, Double Start, Double Duration)
        {
            _DefinitionStyleList = new DefinitionStyleList();
            _DefinitionStyleList.Add(DefinitionStyle.GetDefinitionStyle(Type, Name, Param, Start, Duration));
            return _DefinitionStyleList;
        }
    }

    public class DefinitionStyle
    {
        private string _Type = DefaultValues.DefinitionStyle.Type;
        private string _Name =DefaultValues.DefinitionStyle.Name ;
        private string _Param = DefaultValues.DefinitionStyle.Param;
        private Double _Start = DefaultValues.DefinitionStyle.Start;
        private Double _Duration = DefaultValues.DefinitionStyle.Duration;
        #region Properties

        /// <summary>
        /// Static, so it is shared and replaced by every GetDefinitionStyle call.
        /// </summary>
        private static DefinitionStyle _DefinitionStyle;

        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Param
        {
            get { return _Param; }
            set { _Param = value; }
        }
        public Double Start
        {
            get { return _Start; }
            set { _Start = value; }
        }
        public Double Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }
        #endregion

        /// <summary>
        /// Builds a new instance and assigns all five fields straight from the arguments, so null
        /// strings are stored as given.
        /// </summary>
        public static DefinitionStyle GetDefinitionStyle(string Type, string Name, string Param, Double Start, Double Duration)
        {
            _DefinitionStyle = new DefinitionStyle();
            _DefinitionStyle._Type = Type;
            _DefinitionStyle._Name = Name;
            _DefinitionStyle._Param = Param;
            _DefinitionStyle._Start = Start;
            _DefinitionStyle._Duration = Duration;
            return _DefinitionStyle;
        }

    }

    public class ApplicationStyleList : List<ApplicationStyle>
    {
        public ApplicationStyleList _ApplicationStyleList;
        /// <summary>
        /// Like GetDefinitionStyleList, this returns a new one-element list and does not add to the
        /// list it is called on.
        /// </summary>
        public ApplicationStyleList GetApplicationStyleList(string ToObject, string Styles)
        {
            _ApplicationStyleList = new ApplicationStyleList();
            _ApplicationStyleList.Add(ApplicationStyle.GetApplicationStyle(ToObject, Styles));
            return _ApplicationStyleList;
        }
    }

    public class ApplicationStyle
    {
        private string _ToObject =DefaultValues.ApplicationStyle.ToObject;
        private string _Styles =DefaultValues.ApplicationStyle.Styles;

        private static ApplicationStyle _ApplicationStyle;

        #region Properties
        public string ToObject
        {
            get { return _ToObject; }
            set { _ToObject = value; }
        }
        public string Styles
        {
            get { return _Styles; }
            set { _Styles = value; }
        }
        #endregion

        /// <summary>
        /// Creates a fresh ApplicationStyle from the two strings, storing nulls as given, and keeps
        /// it in the shared static field until the next call.
        /// </summary>
        public static ApplicationStyle GetApplicationStyle
            (string ToObject, string Styles)
        {
            _ApplicationStyle = new ApplicationStyle();
            _ApplicationStyle._ToObject = ToObject;
            _ApplicationStyle._Styles = Styles;
            return _ApplicationStyle;
        }
    }
}
