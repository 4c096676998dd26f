/*
 * Builds a 2D rotation-about-a-centre matrix as three rows and applies it to a point given in
 * homogeneous form.
 */
namespace CADLocation
{
    public class DefineArray
    {
        #region Properties
        public double[] LineOne
        {
            get;
            set;
        }

        public double[] LineTwo
        {
            get;
            set;
        }

        public double[] LineThree
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// a is the sine, b the cosine and (c, d) the centre; for example a=1, b=0 with centre
        /// (1,0) sends (2,0) to (1,1).
        /// </summary>
        public DefineArray(double a, double b, double c, double d)
        {
            LineOne = new double[3] { b, -a, ((1 - b) * c) + d * a };
            LineTwo = new double[3] { a, b, (1 - b) * d - c * a };
            LineThree = new double[3] { 0, 0, 1 };
        }

        public double[] Multiply(double[] m)
        {
            double[] result = new double[3];

            // m needs three elements, with m[2] as 1 so that the translation column applies.
            result[0] = LineOne[0] * m[0] + LineOne[1] * m[1] + LineOne[2] * m[2];
            result[1] = LineTwo[0] * m[0] + LineTwo[1] * m[1] + LineTwo[2] * m[2];
            result[2] = LineThree[0] * m[0] + LineThree[1] * m[1] + LineThree[2] * m[2];

            return result;
        }

    }
}
