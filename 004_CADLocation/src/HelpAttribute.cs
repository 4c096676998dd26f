/*
 * Custom attribute that carries a single Mark string.
 */
using System;

namespace CADLocation
{
    public class HelpAttribute : Attribute
    {
        public string Mark { get; set; }
    }
}
