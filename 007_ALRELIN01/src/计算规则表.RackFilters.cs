/*
 * Holds small predicate classes that select rack records by type and height, with one class for
 * each rack kind. The caller fills the public criteria field first, then passes the method as a
 * single-argument predicate, so the criteria object's type and height at call time decide the
 * result. The height filters keep records up to a limit, and the exact filter keeps only one
 * height.
 */
using System.Data.SQLite;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 计算规则表 : Form, IMessageFilter
    {
        // Nested Types
        private sealed class PipingRackHeightFilter
        {
            // Fields
            public PipingRacks racks;

            // Methods
            public bool IsWithinHeight(PipingRack predicate)
            {
                // Both tests must hold, and the limit is inclusive: with height 6, records at 4
                // and 6 pass, while a record at 8 or of another type fails.
                return (predicate.Type == this.racks.type && (predicate.Height <= this.racks.height));
            }
        }

        private sealed class PipingRackWarmHeightFilter
        {
            // Fields
            public PipingRack_Warms racks;

            // Methods
            public bool IsWithinHeight(PipingRack_Warm predicate)
            {
                // Same inclusive rule as the piping filter, applied to warm rack records.
                return (predicate.Type == this.racks.type && (predicate.Height <= this.racks.height));
            }
        }

        private sealed class PontRackHeightFilter
        {
            // Fields
            public PontRacks racks;

            // Methods
            public bool IsWithinHeight(PontRack predicate)
            {
                return (predicate.Type == this.racks.type && (predicate.Height <= this.racks.height));
            }
        }

        private sealed class PontRackHeightFilterB
        {
            // Fields
            public PontRacks racks;

            // Methods
            public bool IsWithinHeight(PontRack predicate)
            {
                // Same test as the bridge filter above, so both give the same selection for the
                // same criteria.
                return (predicate.Type == this.racks.type && (predicate.Height <= this.racks.height));
            }
        }

        private sealed class PipingRackHeightFilterB
        {
            // Fields
            public PipingRacks racks;

            // Methods
            public bool IsWithinHeight(PipingRack predicate)
            {
                return (predicate.Type == this.racks.type && (predicate.Height <= this.racks.height));
            }
        }

        private sealed class PipingRackWarmHeightFilterB
        {
            // Fields
            public PipingRack_Warms racks;

            // Methods
            public bool IsWithinHeight(PipingRack_Warm predicate)
            {
                return (predicate.Type == this.racks.type && (predicate.Height <= this.racks.height));
            }
        }

        /// <summary>
        /// One instance can carry criteria for all three rack kinds, and each method reads only its
        /// own field, so only the field for the kind being filtered must be set.
        /// </summary>
        private sealed class ExactRackFilter
        {
            // Fields
            public PipingRacks pipingracks;
            public PipingRack_Warms pipingrack_warms;
            public PontRacks pontracks;

            // Methods
            public bool MatchesPipingRack(PipingRack predicate)
            {
                // Height must be equal, not merely lower: with height 6, a record at 4 fails even
                // when its type matches.
                return ((predicate.Type == this.pipingracks.type) && (predicate.Height == this.pipingracks.height));
            }

            public bool MatchesPipingRackWarm(PipingRack_Warm predicate)
            {
                return ((predicate.Type == this.pipingrack_warms.type) && (predicate.Height == this.pipingrack_warms.height));
            }

            public bool MatchesPontRack(PontRack predicate)
            {
                return ((predicate.Type == this.pontracks.type) && (predicate.Height == this.pontracks.height));
            }
        }
    }
}
