namespace Any.Model
{
    /// <summary>
    /// How a picture is fitted into a width × height box when it is shrunk.
    /// </summary>
    public enum ImageCompressMode
    {
        /// <summary>
        /// Inside the box, proportions kept.
        /// </summary>
        Auto,
        /// <summary>
        /// Same as Auto.
        /// </summary>
        ProPortion,
        /// <summary>
        /// Same as Auto.
        /// </summary>
        MaxWH_View,
        /// <summary>
        /// Same as Auto.
        /// </summary>
        Size,
        /// <summary>
        /// Exactly the box, proportions not kept.
        /// </summary>
        SizeForce,
        /// <summary>
        /// Same as SizeForce.
        /// </summary>
        WidthHeight,
        /// <summary>
        /// Same as SizeForce.
        /// </summary>
        Equal,
        /// <summary>
        /// Fills the box, proportions kept, the overflow cut off evenly on both sides.
        /// </summary>
        Cut,
        /// <summary>
        /// Inside the box, proportions kept, on a white canvas of the box's size.
        /// </summary>
        Fill,
        /// <summary>
        /// Same as Fill.
        /// </summary>
        AutoCompareOriFillBlank,
        /// <summary>
        /// The box's width, the height from the proportions.
        /// </summary>
        Width,
        /// <summary>
        /// Same as Width.
        /// </summary>
        LockWidth,
        /// <summary>
        /// Same as Width.
        /// </summary>
        Wait_Wide,
        /// <summary>
        /// The box's height, the width from the proportions.
        /// </summary>
        Wait_Long
    }
}
