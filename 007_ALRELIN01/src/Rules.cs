/*
 * Gathers one object of each calculation rule type into a single serializable rule set, each held
 * in its own private field and assigned through a property of the same type.
 */
using System;
using System.Windows.Forms;
namespace ALRELIN._0._1
{
    /// <summary>
    /// Serializing the whole set reaches every rule field, so each rule type stored here must be
    /// serializable too, as the rule types shown in these files are.
    /// </summary>
    [Serializable]
    public class Rules
    {
        Earth cml;
        public Earth earth
        {
            get { return cml; }
            set { cml = value; }
        }

        PipeBrush cmm;
        public PipeBrush brush
        {
            get { return cmm; }
            set { cmm = value; }
        }

        PipeKeepwarm cmn;
        public PipeKeepwarm pipekeepwarm
        {
            get { return cmn; }
            set { cmn = value; }
        }

        PipingRacks cmo;
        public PipingRacks pipingrack
        {
            get { return cmo; }
            set { cmo = value; }
        }

        Aczoiling cmp;
        public Aczoiling aczoiling
        {
            get { return cmp; }
            set { cmp = value; }
        }

        PipingRack_Warms cmq;
        public PipingRack_Warms pipingrack_Warm
        {
            get { return cmq; }
            set { cmq = value; }
        }

        Groove cmr;
        public Groove groove
        {
            get { return cmr; }
            set { cmr = value; }
        }

        PontRacks cms;
        public PontRacks pontRack
        {
            get { return cms; }
            set { cms = value; }
        }

        SprayerCalc cmt;
        public SprayerCalc sprayerCalc
        {
            get { return cmt; }
            set { cmt = value; }
        }

    }
}
