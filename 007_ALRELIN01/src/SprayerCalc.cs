/*
 * Holds the sprinkler rule: the inherited table plus an integer WindPipeWidth, with SprayerCount
 * and PipeCount kept as doubles.
 */
using System;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 喷淋统计规则
    /// </summary>
    [Serializable]
    public class SprayerCalc : BasicRule
    {
        int cod;
        public int WindPipeWidth
        {
            get { return cod; }
            set { cod = value; }
        }

        double coe;
        public double SprayerCount
        {
            get { return coe; }
            set { coe = value; }
        }

        double cof;
        public double PipeCount
        {
            get { return cof; }
            set { cof = value; }
        }

        /// <summary>
        /// There is no parameterless constructor, so all three values must be given; dt stays null
        /// until it is assigned separately.
        /// </summary>
        public SprayerCalc(int windPipeWidth, double sprayerCount, double pipeCount)
        {
            this.WindPipeWidth = windPipeWidth;
            this.SprayerCount = sprayerCount;
            this.PipeCount = pipeCount;
        }
    }
}
