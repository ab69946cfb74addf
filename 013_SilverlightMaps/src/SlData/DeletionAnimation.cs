/*
 * Builds and starts one-second eased storyboards that slide UI elements to new Canvas positions.
 * Every method follows the same path: one keyframe animation per attached Canvas.Left or
 * Canvas.Top property, each with a single spline keyframe at one second that uses the shared
 * SplinePoint1 and SplinePoint2 easing. These are grouped into a storyboard, which is stored in
 * the given UserControl's resources and begun at once. No From value is set, so each element moves
 * from wherever it currently sits. Storing a storyboard first clears that control's whole resource
 * dictionary, so only the latest storyboard remains there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;




namespace SilverlightMaps.SlData
{
   public class DeletionAnimation
    {
        /// <summary>
        /// These default control points shape the easing curve. With (0.2,0) and (0.2,1) the motion
        /// starts slowly, speeds up through the middle, then settles gently. Halfway along the
        /// Bezier parameter the time fraction is 0.275 and the value fraction is 0.5, so a move
        /// from Top 100 to 300 passes 200 at about 0.275 s.
        /// </summary>
        Point splinePoint1 = new Point(0.2, 0);
        Point splinePoint2 = new Point(0.2, 1);

        public DeletionAnimation()
        {
        }
        /// <summary>
        /// Read each time an animation method runs, so changing these properties affects only
        /// storyboards built afterwards. KeySpline control-point coordinates are expected to lie
        /// between 0 and 1.
        /// </summary>
        public Point SplinePoint1
        {
            get { return splinePoint1; }
            set { splinePoint1 = value; }
        }

        public Point SplinePoint2
        {
            get { return splinePoint2; }
            set { splinePoint2 = value; }
        }

        /// <summary>
        /// Slides focusCanvas vertically to offsetY over one second and leaves its horizontal
        /// position untouched. Canvas.Top moves the element only when its parent is a Canvas.
        /// </summary>
        public void DeletionCanvasAnimation(Canvas focusCanvas, UserControl uc, double offsetY)
        {
            DoubleAnimationUsingKeyFrames timeLine = new DoubleAnimationUsingKeyFrames();

            KeySpline mSpline2 = new KeySpline();
            mSpline2.ControlPoint1 = SplinePoint1;
            mSpline2.ControlPoint2 = SplinePoint2;

            SplineDoubleKeyFrame dlLengthKeyFrame2 = new SplineDoubleKeyFrame();
            // The keyframe holds only the end value, so the animation runs from the current Top to
            // offsetY. An offsetY equal to the current Top produces no visible motion.
            dlLengthKeyFrame2.Value = offsetY;
            dlLengthKeyFrame2.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame2.KeySpline = mSpline2;

            timeLine.KeyFrames.Add(dlLengthKeyFrame2);

            Storyboard storyBoard = new Storyboard();
            // The storyboard duration matches the keyframe time, so it ends exactly when the
            // element reaches its target. A shorter duration would cut the motion off early.
            storyBoard.Duration = new Duration(TimeSpan.FromSeconds(1));
            storyBoard.BeginTime = TimeSpan.FromSeconds(0);


            Storyboard.SetTarget(timeLine, focusCanvas);
            Storyboard.SetTargetProperty(timeLine, new PropertyPath("(Canvas.Top)"));
            storyBoard.Children.Add(timeLine);

            // Clear runs before Add because ResourceDictionary.Add throws on a key that is already
            // present, so a second call on the same control would otherwise fail. It also drops
            // every other resource that control held.
            uc.Resources.Clear();
            uc.Resources.Add("DeletionCanvasAnimation", storyBoard);
            storyBoard.Begin();

        }


        /// <summary>
        /// Moves focusCanvas to (newX, newY) by animating Canvas.Left and Canvas.Top in one
        /// storyboard. Both coordinates start and finish together and follow the same easing.
        /// </summary>
        public void MoveMarkerAnimation(Canvas focusCanvas, UserControl uc, double newX, double newY)
        {
            DoubleAnimationUsingKeyFrames timeLine = new DoubleAnimationUsingKeyFrames();
            DoubleAnimationUsingKeyFrames timeLine2 = new DoubleAnimationUsingKeyFrames();

            // Each keyframe gets its own KeySpline instance, all built from the same two control
            // points, so X and Y follow identical timing.
            KeySpline mSpline2 = new KeySpline();
            mSpline2.ControlPoint1 = SplinePoint1;
            mSpline2.ControlPoint2 = SplinePoint2;

            KeySpline mSpline = new KeySpline();
            mSpline.ControlPoint1 = SplinePoint1;
            mSpline.ControlPoint2 = SplinePoint2;

            SplineDoubleKeyFrame dlLengthKeyFrame = new SplineDoubleKeyFrame();
            dlLengthKeyFrame.Value = newX;
            dlLengthKeyFrame.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame.KeySpline = mSpline;

            timeLine.KeyFrames.Add(dlLengthKeyFrame);

            SplineDoubleKeyFrame dlLengthKeyFrame2 = new SplineDoubleKeyFrame();
            dlLengthKeyFrame2.Value = newY;
            dlLengthKeyFrame2.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame2.KeySpline = mSpline2;

            timeLine2.KeyFrames.Add(dlLengthKeyFrame2);

            Storyboard storyBoard = new Storyboard();
            storyBoard.Duration = new Duration(TimeSpan.FromSeconds(1));
            storyBoard.BeginTime = TimeSpan.FromSeconds(0);


            Storyboard.SetTarget(timeLine, focusCanvas);
            Storyboard.SetTargetProperty(timeLine, new PropertyPath("(Canvas.Left)"));
            storyBoard.Children.Add(timeLine);


            Storyboard.SetTarget(timeLine2, focusCanvas);
            Storyboard.SetTargetProperty(timeLine2, new PropertyPath("(Canvas.Top)"));
            storyBoard.Children.Add(timeLine2);

            // Same reset as in DeletionCanvasAnimation. The key differs, but because the
            // dictionary is cleared first, calling any of these methods drops the storyboard
            // stored by another.
            uc.Resources.Clear();
            uc.Resources.Add("MoveMarkerSB", storyBoard);
            storyBoard.Begin();

        }

        /// <summary>
        /// Moves a shape and its text label together. Four timelines animate the shape's and the
        /// text block's Canvas.Left and Canvas.Top to separate targets, all in one storyboard so
        /// they arrive at the same moment. The offset between shape and label comes from the
        /// caller: passing newTxtX = newShpX + 10 keeps the label 10 units right of the shape.
        /// </summary>
        public void MoveMarkerAnimationTwo(TextBlock focusTxt, Shape shp, UserControl uc, double newShpX, double newShpY, double newTxtX, double newTxtY)
        {
            DoubleAnimationUsingKeyFrames timeLine = new DoubleAnimationUsingKeyFrames();
            DoubleAnimationUsingKeyFrames timeLine2 = new DoubleAnimationUsingKeyFrames();
            DoubleAnimationUsingKeyFrames timeLine3 = new DoubleAnimationUsingKeyFrames();
            DoubleAnimationUsingKeyFrames timeLine4 = new DoubleAnimationUsingKeyFrames();
            KeySpline mSpline2 = new KeySpline();
            mSpline2.ControlPoint1 = SplinePoint1;
            mSpline2.ControlPoint2 = SplinePoint2;

            KeySpline mSpline = new KeySpline();
            mSpline.ControlPoint1 = SplinePoint1;
            mSpline.ControlPoint2 = SplinePoint2;

            KeySpline mSpline3 = new KeySpline();
            mSpline3.ControlPoint1 = SplinePoint1;
            mSpline3.ControlPoint2 = SplinePoint2;

            KeySpline mSpline4 = new KeySpline();
            mSpline4.ControlPoint1 = SplinePoint1;
            mSpline4.ControlPoint2 = SplinePoint2;
            SplineDoubleKeyFrame dlLengthKeyFrame = new SplineDoubleKeyFrame();
            dlLengthKeyFrame.Value = newShpX;
            dlLengthKeyFrame.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame.KeySpline = mSpline;

            timeLine.KeyFrames.Add(dlLengthKeyFrame);

            SplineDoubleKeyFrame dlLengthKeyFrame2 = new SplineDoubleKeyFrame();
            dlLengthKeyFrame2.Value = newShpY;
            dlLengthKeyFrame2.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame2.KeySpline = mSpline2;

            timeLine2.KeyFrames.Add(dlLengthKeyFrame2);


            SplineDoubleKeyFrame dlLengthKeyFrame3 = new SplineDoubleKeyFrame();
            dlLengthKeyFrame3.Value = newTxtX;
            dlLengthKeyFrame3.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame3.KeySpline = mSpline3;

            timeLine3.KeyFrames.Add(dlLengthKeyFrame3);

            SplineDoubleKeyFrame dlLengthKeyFrame4 = new SplineDoubleKeyFrame();
            dlLengthKeyFrame4.Value = newTxtY;
            dlLengthKeyFrame4.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame4.KeySpline = mSpline4;

            timeLine4.KeyFrames.Add(dlLengthKeyFrame4);

            Storyboard storyBoard = new Storyboard();
            storyBoard.Duration = new Duration(TimeSpan.FromSeconds(1));
            // A BeginTime of zero starts the motion with no delay as soon as Begin is called.
            storyBoard.BeginTime = TimeSpan.FromSeconds(0);


            // Timelines 1 and 2 target the shape and timelines 3 and 4 the text block. Swapping
            // the targets here would send the label to the shape's coordinates.
            Storyboard.SetTarget(timeLine, shp);
            Storyboard.SetTargetProperty(timeLine, new PropertyPath("(Canvas.Left)"));
            storyBoard.Children.Add(timeLine);


            Storyboard.SetTarget(timeLine2, shp);
            Storyboard.SetTargetProperty(timeLine2, new PropertyPath("(Canvas.Top)"));
            storyBoard.Children.Add(timeLine2);


            Storyboard.SetTarget(timeLine3, focusTxt);
            Storyboard.SetTargetProperty(timeLine3, new PropertyPath("(Canvas.Left)"));
            storyBoard.Children.Add(timeLine3);


            Storyboard.SetTarget(timeLine4, focusTxt);
            Storyboard.SetTargetProperty(timeLine4, new PropertyPath("(Canvas.Top)"));
            storyBoard.Children.Add(timeLine4);

            uc.Resources.Clear();
            uc.Resources.Add("MoveMarkerSBTwo", storyBoard);
            storyBoard.Begin();

        }

        /// <summary>
        /// Same as the Shape overload, but for an Image marker. Both overloads store their
        /// storyboard under the key MoveMarkerSBTwo, so whichever runs last is the one left in the
        /// resources.
        /// </summary>
        public void MoveMarkerAnimationTwo(TextBlock focusTxt, Image shp, UserControl uc, double newShpX, double newShpY, double newTxtX, double newTxtY)
        {
            DoubleAnimationUsingKeyFrames timeLine = new DoubleAnimationUsingKeyFrames();
            DoubleAnimationUsingKeyFrames timeLine2 = new DoubleAnimationUsingKeyFrames();
            DoubleAnimationUsingKeyFrames timeLine3 = new DoubleAnimationUsingKeyFrames();
            DoubleAnimationUsingKeyFrames timeLine4 = new DoubleAnimationUsingKeyFrames();
            KeySpline mSpline2 = new KeySpline();
            mSpline2.ControlPoint1 = SplinePoint1;
            mSpline2.ControlPoint2 = SplinePoint2;

            KeySpline mSpline = new KeySpline();
            mSpline.ControlPoint1 = SplinePoint1;
            mSpline.ControlPoint2 = SplinePoint2;

            KeySpline mSpline3 = new KeySpline();
            mSpline3.ControlPoint1 = SplinePoint1;
            mSpline3.ControlPoint2 = SplinePoint2;

            KeySpline mSpline4 = new KeySpline();
            mSpline4.ControlPoint1 = SplinePoint1;
            mSpline4.ControlPoint2 = SplinePoint2;
            SplineDoubleKeyFrame dlLengthKeyFrame = new SplineDoubleKeyFrame();
            dlLengthKeyFrame.Value = newShpX;
            dlLengthKeyFrame.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame.KeySpline = mSpline;

            timeLine.KeyFrames.Add(dlLengthKeyFrame);

            SplineDoubleKeyFrame dlLengthKeyFrame2 = new SplineDoubleKeyFrame();
            dlLengthKeyFrame2.Value = newShpY;
            dlLengthKeyFrame2.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame2.KeySpline = mSpline2;

            timeLine2.KeyFrames.Add(dlLengthKeyFrame2);


            SplineDoubleKeyFrame dlLengthKeyFrame3 = new SplineDoubleKeyFrame();
            dlLengthKeyFrame3.Value = newTxtX;
            dlLengthKeyFrame3.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame3.KeySpline = mSpline3;

            timeLine3.KeyFrames.Add(dlLengthKeyFrame3);

            SplineDoubleKeyFrame dlLengthKeyFrame4 = new SplineDoubleKeyFrame();
            dlLengthKeyFrame4.Value = newTxtY;
            dlLengthKeyFrame4.KeyTime = TimeSpan.FromSeconds(1);
            dlLengthKeyFrame4.KeySpline = mSpline4;

            timeLine4.KeyFrames.Add(dlLengthKeyFrame4);

            Storyboard storyBoard = new Storyboard();
            storyBoard.Duration = new Duration(TimeSpan.FromSeconds(1));
            storyBoard.BeginTime = TimeSpan.FromSeconds(0);


            // The Image receives the first two timelines (newShpX, newShpY) and the text block the
            // last two, matching the Shape overload's order.
            Storyboard.SetTarget(timeLine, shp);
            Storyboard.SetTargetProperty(timeLine, new PropertyPath("(Canvas.Left)"));
            storyBoard.Children.Add(timeLine);


            Storyboard.SetTarget(timeLine2, shp);
            Storyboard.SetTargetProperty(timeLine2, new PropertyPath("(Canvas.Top)"));
            storyBoard.Children.Add(timeLine2);


            Storyboard.SetTarget(timeLine3, focusTxt);
            Storyboard.SetTargetProperty(timeLine3, new PropertyPath("(Canvas.Left)"));
            storyBoard.Children.Add(timeLine3);


            Storyboard.SetTarget(timeLine4, focusTxt);
            Storyboard.SetTargetProperty(timeLine4, new PropertyPath("(Canvas.Top)"));
            storyBoard.Children.Add(timeLine4);

            uc.Resources.Clear();
            uc.Resources.Add("MoveMarkerSBTwo", storyBoard);
            storyBoard.Begin();

        }
    }
}
