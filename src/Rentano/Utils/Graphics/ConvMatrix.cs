namespace Rentano.Utils.Graphics
{
    /// <summary>
    /// Assists in setting the parameters for the convolution filter.
    /// </summary>
    public class ConvMatrix
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConvMatrix"/> class.
        /// </summary>
        public ConvMatrix()
        {
        }
        public int BottomLeft;
        public int BottomMid;
        public int BottomRight;
        /// <summary>
        /// Factor defaults to 1 and divides the weighted sum, so it must not be set to 0.
        /// </summary>
        public int Factor = 1;
        public int MidLeft;
        public int MidRight;
        public int Offset;

        // +-+-+-+
        // |T|T|T|
        // +-+-+-+
        // |M|M|M|
        // +-+-+-+
        // |B|B|B|
        // +-+-+-+

        public int TopLeft;
        public int TopMid;
        public int TopRight;
        /// <summary>
        /// Pixel is the centre weight, and only the centre defaults to 1, which leaves the image
        /// unchanged.
        /// </summary>
        public int Pixel = 1;

        /// <summary>
        /// Factor and Offset stay as they are, so after SetAll(1) Factor usually has to become 9 to
        /// keep the brightness.
        /// </summary>
        public void SetAll(int nVal)
        {
            TopLeft = TopMid = TopRight =
                      MidLeft = Pixel = MidRight =
                                        BottomLeft = BottomMid = BottomRight = nVal;
        }
    }
}
