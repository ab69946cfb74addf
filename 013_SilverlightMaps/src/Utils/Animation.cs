/*
 * Builds and runs Silverlight storyboards that fade, scale, recolor or thicken the stroke of map
 * shapes and other elements. Each entry point collects property paths with their values into
 * PropertyValues, groups them by kind in AnimationList, wraps them in a Storyboards entry with its
 * own GUID ID, registers that entry in the shared dbStoryboards dictionary and passes it to
 * CreateStoryboard. CreateStoryboard turns the groups into child animations through
 * CreateAnimationList and starts the storyboard. When the storyboard completes,
 * storyboard_Completed removes the entry and may reset the element's ZIndex. Durations and spline
 * shape come from the static Speed and SplinePoint settings at build time, so a value a previous
 * call left in Speed applies to callers that don't set it.
 */
namespace SilverlightMaps.Utils
{
    using Microsoft.Maps.MapControl;
    using Microsoft.Maps.MapControl.Core;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Holds static settings and the registry of running storyboards, shared by every caller; the
    /// nested types only carry data between the entry points and CreateAnimationList.
    /// </summary>
    public static class Animation
    {
        /// <summary>
        /// One group of animations of a single kind aimed at one target; CreateAnimationList
        /// chooses the animation class from AnimationType and reads each KeyValue entry's Values by
        /// position.
        /// </summary>
        public class AnimationList
        {
            public AnimationTypeEnum _AnimationType;
            public DependencyObject _ObjectToExtend;
            public List<PropertyValues> _KeyValue;

            public AnimationTypeEnum AnimationType
            {
                get { return _AnimationType; }
                set { _AnimationType = value; }
            }
            public DependencyObject ObjectToExtend
            {
                get { return _ObjectToExtend; }
                set { _ObjectToExtend = value; }
            }
            public List<PropertyValues> KeyValue
            {
                get { return _KeyValue; }
                set { _KeyValue = value; }
            }
            private static AnimationList _boAnimationList;
            /// <summary>
            /// Each call returns a new instance; the static field only keeps the last one built and
            /// is read nowhere else here.
            /// </summary>
            public static AnimationList GetAnim(AnimationTypeEnum AnimationType, DependencyObject ObjectToExtend, List<PropertyValues> KeyValue)
            {
                _boAnimationList = new AnimationList();
                _boAnimationList.AnimationType = AnimationType;
                _boAnimationList.ObjectToExtend = ObjectToExtend;
                _boAnimationList.KeyValue = KeyValue;
                return _boAnimationList;
            }
        }
        /// <summary>
        /// Pairs a property path with its values. For OpacityScale and ColorAnimation entries
        /// Values[0] is the start and Values[1] the end; for Double, Values[0] is the end value;
        /// for Point, Values[0] and Values[1] are the target X and Y.
        /// </summary>
        public class PropertyValues
        {
            private object _Property;
            private List<object> _Values;
            public object Property
            {
                get { return _Property; }
                set { _Property = value; }
            }
            public List<object> Values
            {
                get { return _Values; }
                set { _Values = value; }
            }
            private static PropertyValues _boPropertyValue;
            /// <summary>
            /// Builds a fresh instance per call; the static field is only overwritten, not shared
            /// between results.
            /// </summary>
            public static PropertyValues GetPropertyValue(object Property, List<object> Values)
            {
                _boPropertyValue = new PropertyValues();
                _boPropertyValue._Property = Property;
                _boPropertyValue._Values = Values;
                return _boPropertyValue;
            }
        }
        /// <summary>
        /// One tracked run: the element, the built storyboard and its animation groups. ID is the
        /// key both in dbStoryboards and in the UserControl's resources.
        /// </summary>
        public class Storyboards
        {
            /// <summary>
            /// A new GUID per instance, so each entry starts with its own key.
            /// </summary>
            private string _ID = Guid.NewGuid().ToString();
            private UIElement _UIObject;
            private System.Windows.Media.Animation.Storyboard _sb;
            /// <summary>
            /// The default -1 marks an entry whose element ZIndex storyboard_Completed does not reset.
            /// </summary>
            private int _zIndex = -1;
            private List<AnimationList> _AnimationList = new List<AnimationList>();
            public string ID
            {
                get { return _ID; }
                set { _ID = value; }
            }
            public UIElement UIObject
            {
                get { return _UIObject; }
                set { _UIObject = value; }
            }
            public int zIndex
            {
                get { return _zIndex; }
                set { _zIndex = value; }
            }
            public List<AnimationList> AnimationList
            {
                get { return _AnimationList; }
                set { _AnimationList = value; }
            }
            /// <summary>
            /// Set by CreateStoryboard; storyboard_Completed compares the finished storyboard
            /// against this reference to find the entry.
            /// </summary>
            public System.Windows.Media.Animation.Storyboard sb
            {
                get { return _sb; }
                set { _sb = value; }
            }
            private static Storyboards _Storyboards;
            /// <summary>
            /// Builds a fresh instance per call; the static field only holds the latest one.
            /// </summary>
            public static Storyboards GetStoryboards(UIElement UIObject, int zIndex, List<AnimationList> AnimationList)
            {
                _Storyboards = new Storyboards();
                _Storyboards._UIObject = UIObject;
                _Storyboards._zIndex = zIndex;
                _Storyboards._AnimationList = AnimationList;
                return _Storyboards;
            }
        }
        public class StoryboardDict : Dictionary<string, Storyboards>
        {
            private static StoryboardDict _StoryboardDict;
            /// <summary>
            /// Creates a separate dictionary holding one entry; it does not touch dbStoryboards.
            /// </summary>
            public static StoryboardDict GetStoryboardDict(string key, Storyboards value)
            {
                _StoryboardDict = new StoryboardDict();
                _StoryboardDict.AddSafe(key, value);
                return _StoryboardDict;
            }
        }
        /// <summary>
        /// Control points of the KeySpline used by the key-frame animations. Both ends of the curve
        /// are flat, so the value eases in and out, and because both points sit at x 0.2 the steep
        /// part comes early.
        /// </summary>
        private static Point splinePoint1 = new Point(0.2, 0);
        public static Point SplinePoint1
        {
            get { return splinePoint1; }
            set { splinePoint1 = value; }
        }
        private static Point splinePoint2 = new Point(0.2, 1);
        public static Point SplinePoint2
        {
            get { return splinePoint2; }
            set { splinePoint2 = value; }
        }
        /// <summary>
        /// Seconds used for each animation's Duration or KeyTime and for the storyboard Duration,
        /// read when they are built. ZoomAnimation, DefaultAnimation and AnimationOpacity overwrite
        /// it, and the other entry points use whatever is left.
        /// </summary>
        private static double _Speed = 2;
        public static double Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }
        private static double _BegingSeconds = 0;
        public static double BegingSeconds
        {
            get { return _BegingSeconds; }
            set { _BegingSeconds = value; }
        }
        private static AnimationTypeEnum _AnimationType = AnimationTypeEnum.Double;
        public static AnimationTypeEnum AnimationType
        {
            get { return _AnimationType; }
            set { _AnimationType = value; }
        }
        /// <summary>
        /// Registry of runs in progress, keyed by Storyboards.ID. Each entry point adds its entry
        /// before CreateStoryboard, and storyboard_Completed removes it.
        /// </summary>
        private static StoryboardDict _dbStoryboards = new StoryboardDict();
        public static StoryboardDict dbStoryboards
        {
            get { return _dbStoryboards; }
            set { _dbStoryboards = value; }
        }
        /// <summary>
        /// Appends one child animation per PropertyValues to the given storyboard and returns that
        /// same storyboard. Values are unboxed with exact casts, so a boxed int in place of a
        /// double throws InvalidCastException, which is why callers write (double)0. An
        /// AnimationType outside the four handled adds nothing.
        /// </summary>
        public static System.Windows.Media.Animation.Storyboard CreateAnimationList(System.Windows.Media.Animation.Storyboard storyboard, List<AnimationList> animationList)
        {
            for (int i = 0; i < animationList.Count; i++)
            {
                PropertyValues prop = new PropertyValues();
                if (animationList[i].AnimationType == AnimationTypeEnum.OpacityScale)
                {
                    for (int j = 0; j < animationList[i].KeyValue.Count; j++)
                    {
                        prop = (PropertyValues)animationList[i].KeyValue[j];
                        // OpacityScale entries become plain From/To animations, so this branch
                        // serves opacity, scale and stroke thickness alike.
                        DoubleAnimation doubleAnimation1 = CreateOpacityAnimation((double)prop.Values[0], (double)prop.Values[1]);
                        System.Windows.Media.Animation.Storyboard.SetTarget(doubleAnimation1, animationList[i].ObjectToExtend);
                        // Property is used as a path string, e.g. "(Opacity)" or an indexed
                        // transform path.
                        System.Windows.Media.Animation.Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath(prop.Property.ToString()));
                        storyboard.Children.Add(doubleAnimation1);
                    }
                }
                else if (animationList[i].AnimationType == AnimationTypeEnum.ColorAnimation)
                {
                    for (int j = 0; j < animationList[i].KeyValue.Count; j++)
                    {
                        prop = (PropertyValues)animationList[i].KeyValue[j];
                        System.Windows.Media.Animation.ColorAnimation colorAnimation1 = CreateColorAnimation((System.Windows.Media.Color)prop.Values[0], (System.Windows.Media.Color)prop.Values[1]);
                        System.Windows.Media.Animation.Storyboard.SetTarget(colorAnimation1, animationList[i].ObjectToExtend);
                        System.Windows.Media.Animation.Storyboard.SetTargetProperty(colorAnimation1, new PropertyPath(prop.Property.ToString()));
                        storyboard.Children.Add(colorAnimation1);
                    }
                }
                else if (animationList[i].AnimationType == AnimationTypeEnum.Double)
                {
                    for (int j = 0; j < animationList[i].KeyValue.Count; j++)
                    {
                        prop = (PropertyValues)animationList[i].KeyValue[j];
                        // Double entries carry no start value: the single key frame moves from the
                        // property's current value to Values[0].
                        DoubleAnimationUsingKeyFrames doubleAnimation1 = CreateDoubleAnimation((double)prop.Values[0]);
                        System.Windows.Media.Animation.Storyboard.SetTarget(doubleAnimation1, animationList[i].ObjectToExtend);
                        System.Windows.Media.Animation.Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath(prop.Property));
                        storyboard.Children.Add(doubleAnimation1);
                    }
                }
        else if (animationList[i].AnimationType == AnimationTypeEnum.Point)
        {
            for (int j = 0; j < animationList[i].KeyValue.Count; j++)
            {
                prop = (PropertyValues)animationList[i].KeyValue[j];
                // Values are the target X and Y as doubles; the animation starts from the point's
                // current value.
                PointAnimationUsingKeyFrames doubleAnimation1 = CreatePointAnimation((double)prop.Values[0], (double)prop.Values[1]);
                System.Windows.Media.Animation.Storyboard.SetTarget(doubleAnimation1, animationList[i].ObjectToExtend);
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath(prop.Property));
                storyboard.Children.Add(doubleAnimation1);
            }
        }
    }
            return storyboard;
        }
        /// <summary>
        /// If the UserControl's resources already hold this ID, nothing is built or started and the
        /// entry stays in dbStoryboards.
        /// </summary>
        public static void CreateStoryboard(Storyboards storyboards, UserControl UC)
        {
            // Body of the storyboard.
            Storyboard storyboard = new Storyboard();

            if (!UC.Resources.Contains(storyboards.ID))
            {
                // sb must be set before Begin so that storyboard_Completed can find this entry by
                // reference.
                storyboards.sb = storyboard;
                // CreateAnimationList fills and returns this same storyboard, so the resource and
                // sb are one object. The storyboard sits in Resources only while Begin runs and is
                // removed right after.
                UC.Resources.Add(storyboards.ID, CreateAnimationList(storyboard, storyboards.AnimationList));
                // Uses Speed as it stands now; e.g. after AnimationOpacity set it to 1, a
                // storyboard built later without setting Speed lasts one second.
                storyboard.Duration = new Duration(TimeSpan.FromSeconds(Speed));
                // storyboard_Completed detaches itself, so each storyboard runs the handler once.
                storyboard.Completed += new EventHandler(storyboard_Completed);
                storyboard.Begin();
                UC.Resources.Remove(storyboards.ID);
            }
        }
        /// <summary>
        /// Runs when a storyboard started by CreateStoryboard ends, and matches it to its
        /// dbStoryboards entry by reference.
        /// </summary>
        static void storyboard_Completed(object sender, EventArgs e)
        {
            ((System.Windows.Media.Animation.Storyboard)sender).Completed -= storyboard_Completed;
            foreach(string key in dbStoryboards.Keys)
            {
                // Every finished entry is removed. Only entries with zIndex above -1 have their
                // ZIndex reset to 0. Entries left at the default -1 keep their ZIndex. This
                // applies to those created by ZoomAnimation, DefaultAnimation, AnimationOpacity
                // and AnimationStrokeThickness.
                if(dbStoryboards[key].sb == ((System.Windows.Media.Animation.Storyboard)sender))
                {
                    if (dbStoryboards[key].zIndex > -1)
                        Canvas.SetZIndex(dbStoryboards[key].UIObject, 0);
                    dbStoryboards.Remove(key);
                    // Leaving the loop right after Remove is required, because enumerating Keys
                    // after the dictionary changes throws InvalidOperationException.
                    break;
                }
            }
        }
        /// <summary>
        /// From/To animation in which infinite inputs become 0, e.g. from +∞ to 1 runs from 0 to 1.
        /// NaN is not checked and passes through.
        /// </summary>
        public static DoubleAnimation CreateOpacityAnimation(double animFrom, double animTo)
        {
            if (double.IsInfinity((double)animFrom))
            {
                animFrom = 0;
            }
            if (double.IsInfinity((double)animTo))
            {
                animTo = 0;
            }
            // Create the animation.
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.From = animFrom;
            doubleAnimation.To = animTo;
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(Speed));
            return doubleAnimation;
        }

        /// <summary>
        /// Straight From/To color animation lasting Speed seconds.
        /// </summary>
        public static System.Windows.Media.Animation.ColorAnimation CreateColorAnimation(System.Windows.Media.Color colorFrom,System.Windows.Media.Color colorTo)
        {
            // Create the animation.
            System.Windows.Media.Animation.ColorAnimation colorAnimation = new System.Windows.Media.Animation.ColorAnimation();
            colorAnimation.From = colorFrom;
            colorAnimation.To = colorTo;
            colorAnimation.Duration = new Duration(TimeSpan.FromSeconds(Speed));
            return colorAnimation;
        }
        /// <summary>
        /// Single spline key frame that reaches newValue at Speed seconds; with Speed 2 the value
        /// arrives at 2 s. No From is set, so it starts from the current value.
        /// </summary>
        public static DoubleAnimationUsingKeyFrames CreateDoubleAnimation(double newValue)
        {
            // Create the animation.
            DoubleAnimationUsingKeyFrames doubleAnimation = new DoubleAnimationUsingKeyFrames();

            // Create key frames.
            SplineDoubleKeyFrame kf1 = new SplineDoubleKeyFrame();

            kf1.Value = newValue;
            kf1.KeyTime = TimeSpan.FromSeconds(Speed);
            kf1.KeySpline = CreateKeySpline();

            // Add key frames to the animation.
            doubleAnimation.KeyFrames.Add(kf1);
            return doubleAnimation;
        }
        /// <summary>
        /// Same shape as CreateDoubleAnimation, for a Point target built from pointX and pointY.
        /// </summary>
        public static PointAnimationUsingKeyFrames CreatePointAnimation(double pointX, double pointY)
        {
            // Create the animation.
            PointAnimationUsingKeyFrames doubleAnimation = new PointAnimationUsingKeyFrames();

            // Create key frames.
            SplinePointKeyFrame kf1 = new SplinePointKeyFrame();

            kf1.Value = new Point(pointX, pointY);
            kf1.KeyTime = TimeSpan.FromSeconds(Speed);
            kf1.KeySpline = CreateKeySpline();

            // Add key frames to the animation.
            doubleAnimation.KeyFrames.Add(kf1);
            return doubleAnimation;
        }
        /// <summary>
        /// Builds a new KeySpline on each call from the current SplinePoint1 and SplinePoint2, so
        /// changing them affects only animations created afterwards.
        /// </summary>
        public static System.Windows.Media.Animation.KeySpline CreateKeySpline()
        {
            return new System.Windows.Media.Animation.KeySpline { ControlPoint1 = SplinePoint1, ControlPoint2 = SplinePoint2 };
        }
        /// <summary>
        /// Scales dpObject from `from` to percentTo on both axes. dpObject must be a UIElement or
        /// the cast throws. A RenderTransform that is not a TransformGroup is replaced by an empty
        /// group, which drops that transform.
        /// </summary>
        public static void ZoomAnimation(DependencyObject dpObject, double from, double percentTo, double Speed, bool isGis, UserControl UC)
        {
            bool transformFound = false;
            var anim = new List<PropertyValues>();
            if (!(((UIElement)dpObject).RenderTransform is TransformGroup))
            {
                ((UIElement)dpObject).RenderTransform = new TransformGroup();
            }

            var transformGroup = ((UIElement)dpObject).RenderTransform as TransformGroup;
            // Only checks whether any ScaleTransform exists; one is added if none does.
            for (int i = 0; i <= transformGroup.Children.Count - 1; i++)
            {
                if (transformGroup.Children[i] is ScaleTransform)
                {

                    transformFound = true;

                }
            }

            if (!transformFound)
            {
                transformGroup.Children.Add(new ScaleTransform());
            }

            // The first ScaleTransform's index goes into the path; e.g. with a RotateTransform at
            // 0 and a ScaleTransform at 1, the path reads Children[1].
            for (int i = 0; i <= transformGroup.Children.Count - 1; i++)
            {
                if (transformGroup.Children[i] is ScaleTransform)
                {

                    anim.Add(PropertyValues.GetPropertyValue("(FrameworkElement.RenderTransform).(TransformGroup.Children)[" + i + "].(ScaleTransform.ScaleX)",
                        new List<object> { from, percentTo }));
                    // With isGis the Y target is negated, which mirrors vertically: from 1 and
                    // percentTo 2 give ScaleX 1→2 and ScaleY 1→-2.
                    anim.Add(PropertyValues.GetPropertyValue("(FrameworkElement.RenderTransform).(TransformGroup.Children)[" + i + "].(ScaleTransform.ScaleY)",
                       new List<object> { from, isGis ? -percentTo : percentTo }));
                    break;

                }
            }

            var animList = new List<AnimationList> { AnimationList.GetAnim(AnimationTypeEnum.OpacityScale, dpObject, anim) };
            // The parameter named Speed hides the static property, so the class name is needed to
            // set the shared duration.
            Animation.Speed = Speed;
            // The entry keeps UIObject null and zIndex -1, so completion only removes it.
            Storyboards sb = new Storyboards();
            sb.AnimationList = animList;
            dbStoryboards.AddSafe(sb.ID, sb);
            CreateStoryboard(sb, UC);
        }

        /// <summary>
        /// Fades canvas from fully transparent to opaque over two seconds, and leaves the shared
        /// Speed at 2 for later calls.
        /// </summary>
        public static void DefaultAnimation(Canvas canvas, UserControl UC)
        {
            var anim = new List<PropertyValues>();
            anim.Add(PropertyValues.GetPropertyValue("(Opacity)",
            new List<object> { (double)0, (double)1 }));
            var animList = new List<AnimationList> { AnimationList.GetAnim(AnimationTypeEnum.OpacityScale, canvas, anim) };
            Speed = 2;
            Storyboards sb = new Storyboards();
            sb.AnimationList = animList;
            dbStoryboards.AddSafe(sb.ID, sb);
            CreateStoryboard(sb, UC);
        }

        /// <summary>
        /// Builds up to three animation groups in one storyboard: gradient colors, scale and stroke
        /// thickness. A NaN zoomTo or strokeThickness skips that group, and the color group is
        /// built only when obj is a Path.
        /// </summary>
        public static void ColorAnimation(FrameworkElement obj, System.Windows.Media.LinearGradientBrush toColor, double zoomTo, double strokeThickness, int zIndex, UserControl UC)
        {

            Storyboard storyboard = new Storyboard();

            var animList = new List<AnimationList>();
            if (obj is System.Windows.Shapes.Path)
            {
                var anim = new List<PropertyValues>();
                var fromBrush = obj is System.Windows.Shapes.Path ? ((System.Windows.Shapes.Shape)(System.Windows.Shapes.Path)obj).Fill : obj is MapPolygon ? ((MapPolygon)obj).Fill : null;
                // If the fill is not a LinearGradientBrush, the group stays empty and adds no
                // child animations.
                if (fromBrush is System.Windows.Media.LinearGradientBrush)
                {
                    var fromGradientBrush = fromBrush as System.Windows.Media.LinearGradientBrush;
                    if (fromGradientBrush.GradientStops.Count > 0)
                    {
                        for (int i = 0; i < fromGradientBrush.GradientStops.Count; i++)
                        {
                            if (obj is System.Windows.Shapes.Path || obj is MapPolygon)
                            {
                                // Stops are matched by index, and any extra source stops head to
                                // toColor's first stop. E.g. with a fill of 3 stops and a toColor
                                // of 2, stops 0 and 1 go to their matches and stop 2 goes to
                                // toColor stop 0. toColor then needs at least one stop, or the [0]
                                // index throws.
                                if (i < toColor.GradientStops.Count)
                                {
                                    // The path animates the colors of the existing Fill brush in
                                    // place, starting from their current colors.
                                    anim.Add(PropertyValues.GetPropertyValue("(" + (obj is System.Windows.Shapes.Path ? "Shape" : "MapShapeBase") + ".Fill).(LinearGradientBrush.GradientStops)[" + i + "].(GradientStop.Color)",
                                                                new List<object> { fromGradientBrush.GradientStops[i].Color, toColor.GradientStops[i].Color }));
                                }
                                else
                                {
                                    anim.Add(PropertyValues.GetPropertyValue("(" + (obj is System.Windows.Shapes.Path ? "Shape" : "MapShapeBase") + ".Fill).(LinearGradientBrush.GradientStops)[" + i + "].(GradientStop.Color)",
                                                                new List<object> { fromGradientBrush.GradientStops[i].Color, toColor.GradientStops[0].Color }));

                                }
                            }
                        }
                    }
                }
                animList.Add(AnimationList.GetAnim(AnimationTypeEnum.ColorAnimation, obj, anim));
            }


            if (!double.IsNaN(zoomTo))
            {
                var anim = new List<PropertyValues>();

                var transformFound = false;
                var fromScale = (double)1;
                // As in ZoomAnimation, a RenderTransform that is not a group is replaced and lost.
                if (!(obj.RenderTransform is TransformGroup))
                {
                    obj.RenderTransform = new TransformGroup();
                }

                var transformGroup = obj.RenderTransform as TransformGroup;
                // Each ScaleTransform is re-centred on half the element's current ActualWidth and
                // ActualHeight, e.g. 40×20 gives centre (20,10), so it scales about its middle.
                // Before layout both are 0, and scaling is then about the top-left. fromScale ends
                // as the ScaleX of the last transform met and is used as the start for both axes.
                for (int i = 0; i <= transformGroup.Children.Count - 1; i++)
                {
                    if (transformGroup.Children[i] is ScaleTransform)
                    {

                        fromScale = (transformGroup.Children[i] as ScaleTransform).ScaleX;
                        (transformGroup.Children[i] as ScaleTransform).CenterX = obj.ActualWidth / 2;
                        (transformGroup.Children[i] as ScaleTransform).CenterY = obj.ActualHeight / 2;
                        transformFound = true;
                    }
                }

                if (!transformFound)
                {
                    var sc = new ScaleTransform();
                    sc.CenterX = obj.ActualWidth / 2;
                    sc.CenterY = obj.ActualHeight / 2;
                    transformGroup.Children.Add(sc);
                }

                // Targets the first ScaleTransform; X and Y share the same start and end, which
                // keeps proportions.
                for (int i = 0; i <= transformGroup.Children.Count - 1; i++)
                {
                    if (transformGroup.Children[i] is ScaleTransform)
                    {

                        anim.Add(PropertyValues.GetPropertyValue("(FrameworkElement.RenderTransform).(TransformGroup.Children)[" + i + "].(ScaleTransform.ScaleX)",
                        new List<object> { fromScale, zoomTo }));
                        anim.Add(PropertyValues.GetPropertyValue("(FrameworkElement.RenderTransform).(TransformGroup.Children)[" + i + "].(ScaleTransform.ScaleY)",
                           new List<object> { fromScale, zoomTo }));
                        break;

                    }
                }

                animList.Add(AnimationList.GetAnim(AnimationTypeEnum.OpacityScale, obj, anim));
            }
            // The stroke animates from the Path's current StrokeThickness; other objects get no
            // stroke group.
            if (!double.IsNaN(strokeThickness))
            {
                if (obj is System.Windows.Shapes.Path)
                {
                    var anim = new List<PropertyValues>();
                    if (obj is System.Windows.Shapes.Path)
                    {
                        anim.Add(PropertyValues.GetPropertyValue("(Shape.StrokeThickness)",
                        new List<object> { ((System.Windows.Shapes.Shape)(System.Windows.Shapes.Path)obj).StrokeThickness, strokeThickness }));
                    }
                    else
                    {
                        anim.Add(PropertyValues.GetPropertyValue("(MapShapeBase.StrokeThickness)",
                        new List<object> { ((MapShapeBase)(MapPolygon)obj).StrokeThickness, strokeThickness }));
                    }

                    animList.Add(AnimationList.GetAnim(AnimationTypeEnum.OpacityScale, obj, anim));
                }
            }
            // The zIndex given here makes storyboard_Completed set the element's ZIndex to 0
            // when the entry is removed.
            var sb = new Storyboards { UIObject = obj, zIndex = zIndex, AnimationList = animList };
            dbStoryboards.AddSafe(sb.ID, sb);
            CreateStoryboard(sb, UC);
        }
        /// <summary>
        /// Runs the same scale step as ColorAnimation's zoom group, without a NaN check and without
        /// setting Speed. A zIndex above -1 makes completion reset obj's ZIndex to 0.
        /// </summary>
        public static void ZoomScale(FrameworkElement obj, double zoomTo, int zIndex, UserControl UC)
        {

            Storyboard storyboard = new Storyboard();

            var animList = new List<AnimationList>();


            {
                var anim = new List<PropertyValues>();

                var transformFound = false;
                var fromScale = (double)1;
                if (!(obj.RenderTransform is TransformGroup))
                {
                    obj.RenderTransform = new TransformGroup();
                }

                var transformGroup = obj.RenderTransform as TransformGroup;
                for (int i = 0; i <= transformGroup.Children.Count - 1; i++)
                {
                    if (transformGroup.Children[i] is ScaleTransform)
                    {

                        // Starting from the current ScaleX means a later call continues from
                        // wherever the scale was left.
                        fromScale = (transformGroup.Children[i] as ScaleTransform).ScaleX;
                        (transformGroup.Children[i] as ScaleTransform).CenterX = obj.ActualWidth / 2;
                        (transformGroup.Children[i] as ScaleTransform).CenterY = obj.ActualHeight / 2;
                        transformFound = true;
                    }
                }

                if (!transformFound)
                {
                    var sc = new ScaleTransform();
                    sc.CenterX = obj.ActualWidth / 2;
                    sc.CenterY = obj.ActualHeight / 2;
                    transformGroup.Children.Add(sc);
                }

                for (int i = 0; i <= transformGroup.Children.Count - 1; i++)
                {
                    if (transformGroup.Children[i] is ScaleTransform)
                    {

                        anim.Add(PropertyValues.GetPropertyValue("(FrameworkElement.RenderTransform).(TransformGroup.Children)[" + i + "].(ScaleTransform.ScaleX)",
                        new List<object> { fromScale, zoomTo }));
                        anim.Add(PropertyValues.GetPropertyValue("(FrameworkElement.RenderTransform).(TransformGroup.Children)[" + i + "].(ScaleTransform.ScaleY)",
                           new List<object> { fromScale, zoomTo }));
                        break;
                    }
                }

                animList.Add(AnimationList.GetAnim(AnimationTypeEnum.OpacityScale, obj, anim));
            }



            var sb = new Storyboards
            {
                UIObject = obj,
                zIndex = zIndex,
                AnimationList = animList
            };
            dbStoryboards.AddSafe(sb.ID, sb);
            CreateStoryboard(sb, UC);
        }
        /// <summary>
        /// Extension that fades obj from its current Opacity to 1 when visiblityStatus is true,
        /// otherwise to 0, over one second. It sets Speed to 1, which later calls that don't set
        /// Speed inherit. Visibility itself is not changed.
        /// </summary>
        public static void AnimationOpacity(this FrameworkElement obj, bool visiblityStatus, UserControl UC)
        {
                    var anim = new List<PropertyValues>();

                    if (visiblityStatus)
                    {
                        // GetValue on OpacityProperty yields a boxed double, which the exact
                        // unboxing in CreateAnimationList requires.
                        anim.Add(PropertyValues.GetPropertyValue("(Opacity)",
                        new List<object> { obj.GetValue(FrameworkElement.OpacityProperty), (double)1 }));
                    }
                    else
                    {
                        anim.Add(PropertyValues.GetPropertyValue("(Opacity)",
                        new List<object> { obj.GetValue(FrameworkElement.OpacityProperty), (double)0 }));

                    }


            var animList = new List<AnimationList> { AnimationList.GetAnim(AnimationTypeEnum.OpacityScale, obj, anim) };
            Speed = 1;
            Storyboards sb = new Storyboards();
            sb.AnimationList = animList;
            dbStoryboards.AddSafe(sb.ID, sb);
            CreateStoryboard(sb, UC);
        }

        /// <summary>
        /// Extension that animates StrokeThickness from its current value to changeTo over the
        /// current Speed. UIObject is set, but zIndex stays -1, so completion does not touch
        /// ZIndex.
        /// </summary>
        public static void AnimationStrokeThickness(this Shape obj, double changeTo,UserControl UC)
        {
            var anim = new List<PropertyValues>();

            anim.Add(PropertyValues.GetPropertyValue("(Shape.StrokeThickness)",
            new List<object> { obj.GetValue(Shape.StrokeThicknessProperty), changeTo}));

            var animList = new List<AnimationList> { AnimationList.GetAnim(AnimationTypeEnum.OpacityScale, obj, anim) };

            Storyboards sb = new Storyboards { UIObject=obj, AnimationList=animList};
            dbStoryboards.AddSafe(sb.ID, sb);
            CreateStoryboard(sb, UC);
        }
    }
}
