namespace OBTAVEL.ADS
{
    /// <summary>
    /// Where a banner sits on the screen.
    /// </summary>
    public enum AdPosition
    {
        BOTTOM_CENTER,
        TOP,
        BOTTOM_LEFT,
        BOTTOM_RIGHT,
        TOP_LEFT,
        TOP_RIGHT,
        CENTER,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// A banner's size in dp (density-independent pixels: 160 a inch).
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public readonly int width;
        public readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return width + "x" + height;
        }
    }
}
