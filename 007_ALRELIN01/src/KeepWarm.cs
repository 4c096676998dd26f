/*
 * Defines serializable rule and container types for pipe racks, insulated pipe racks and supports.
 * Each rule class inherits the lookup table dt from BasicRule and builds a quantity formula. It
 * finds the row whose first cell matches a specification and multiplies the caller's height
 * formula by that row's second cell. The plural container classes pair a type and a height with an
 * initially empty list of those rule objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    /// <summary>
    /// Adds only a free-text tip to the inherited rule data.
    /// </summary>
    [Serializable]
    public class WindPipeKeepWarm : BasicRule
    {
        private string _tip;


        public string tip { get => _tip; set => _tip = value; }
    }





    [Serializable]
    public class PipingRacks
    {
        /// <summary>
        /// Written through the racks property; runtime serialization of a [Serializable] class
        /// stores fields, so the list assigned here is kept.
        /// </summary>
        private List<PipingRack> _racks;
        private string _type;
        private double _height;



        public List<PipingRack> racks { get => _racks; set => _racks = value; }
        public string type { get => _type; set => _type = value; }
        public double height { get => _height; set => _height = value; }


        /// <summary>
        /// Starts with an empty rack list, so a new container never holds a null list; a becomes
        /// the type and b the height.
        /// </summary>
        public PipingRacks(string a, double b)
        {
            List<PipingRack> list = new List<PipingRack>();
            racks = list;
            type = a;
            height = b;
        }
    }


    [Serializable]
    public class PipingRack_Warms
    {
        private List<PipingRack_Warm> _racks;
        private string _type;
        private double _height;



        public List<PipingRack_Warm> racks { get => _racks; set => _racks = value; }
        public string type { get => _type; set => _type = value; }
        public double height { get => _height; set => _height = value; }


        /// <summary>
        /// Same set-up as PipingRacks.
        /// </summary>
        public PipingRack_Warms(string a, double b)
        {
            List<PipingRack_Warm> list = new List<PipingRack_Warm>();
            racks = list;
            type = a;
            height = b;
        }
    }

    [Serializable]
    public class PontRacks
    {
        private List<PontRack> _racks;
        private string _type;
        private double _height;



        public List<PontRack> racks { get => _racks; set => _racks = value; }
        public string type { get => _type; set => _type = value; }
        public double height { get => _height; set => _height = value; }


        /// <summary>
        /// Same set-up as the other containers.
        /// </summary>
        public PontRacks(string a, double b)
        {
            List<PontRack> list = new List<PontRack>();
            racks = list;
            type = a;
            height = b;
        }
    }

    [Serializable]
    public class PipingRack : BasicRule
    {
        private string _type;
        private double _height;
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }


        /// <summary>
        /// getCalc never reads Height, so the height reaches the result only through the formula
        /// string passed in.
        /// </summary>
        public double Height { get => _height; set => _height = value; }
        public double height { get => _height; set => _height = value; }

        public PipingRack(string a, double b)
        {
            Type = a;
            Height = b;
        }

        /// <summary>
        /// Returns an empty string when specific is null or empty, or when no row of dt has it in
        /// the first cell. Otherwise the first matching row's second cell multiplies the bracketed
        /// height formula: specific "DN100", formula "H-0.5" and a second cell of "2" give
        /// "(H-0.5)*2".
        /// </summary>
        public string getCalc(string specific, string formulaOfHeight)
        {
            if (string.IsNullOrEmpty(specific))
                return "";
            else
            {
                // Rows are searched in order, so if a specification appears twice only the
                // earliest row is used.
                EdRow edrow = dt.Rows.FirstOrDefault(p => p.Cells[0].Value == specific);
                // The brackets keep the whole height formula as one factor, so "H-0.5" is
                // multiplied as a unit rather than only its last term.
                if (edrow == null)
                    return "";
                else
                    return string.Format("({0})*{1}", formulaOfHeight, edrow.Cells[1].Value);
            }
        }
    }


    /// <summary>
    /// Has no constructor of its own, so type and height must be set through the properties
    /// after creation.
    /// </summary>
    [Serializable]
    public class PipingRack_Warm : BasicRule
    {
        private string _type;
        private double _height;
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }


        public double Height { get => _height; set => _height = value; }
        public double height { get => _height; set => _height = value; }


        /// <summary>
        /// Same lookup and formula as PipingRack.getCalc, with the same empty results for a missing
        /// specification or row.
        /// </summary>
        public string getCalc(string specific, string formulaOfHeight)
        {
            if (string.IsNullOrEmpty(specific))
                return "";
            else
            {
                EdRow edrow = dt.Rows.FirstOrDefault(p => p.Cells[0].Value == specific);
                if (edrow == null)
                    return "";
                else
                    return string.Format("({0})*{1}", formulaOfHeight, edrow.Cells[1].Value);
            }
        }
    }

    [Serializable]
    public class PontRack : BasicRule
    {
        private string _type;
        private double _height;
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        public double Height { get => _height; set => _height = value; }
        public double height { get => _height; set => _height = value; }

        /// <summary>
        /// a becomes the type and b the height, matching the argument order of the container
        /// constructors.
        /// </summary>
        public PontRack(string a, double b)
        {
            Type = a;
            Height = b;
        }

        public string getCalc(string specific, string formulaOfHeight)
        {
            if (string.IsNullOrEmpty(specific))
                return "";
            else
            {
                EdRow edrow = dt.Rows.FirstOrDefault(p => p.Cells[0].Value == specific);
                if (edrow == null)
                    return "";
                else
                {
                    // The multiplier is taken as stored text and inserted unchanged, so the result
                    // equals that of the other rack rules.
                    string str = edrow.Cells[1].Value;
                    return string.Format("({0})*{1}", formulaOfHeight, str);
                }
            }
        }
    }
}
