namespace SilverlightMaps.Utils
{
    /// <summary>
    /// The kinds of animation that Animation.CreateAnimationList builds: a double from one value to
    /// another (opacity, scale), a colour from one to another, a double to a target through a key
    /// spline, and a point to a target.
    /// </summary>
    public enum AnimationTypeEnum
    {
        OpacityScale,
        ColorAnimation,
        Double,
        Point
    }
}
