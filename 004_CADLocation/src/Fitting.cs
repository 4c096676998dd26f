/*
 * Records one fitting as a serializable entry with an index, a name, a Specific string and the
 * handles of the drawing entities that belong to it.
 */
using System;
using System.Collections.Generic;

namespace CADLocation
{
    [Serializable] 
   public class Fitting
    {
        public Fitting(String Name, String Specific,int Index)
        {
            this.Index = Index;
            this.Name = Name;
            this.Specific = Specific;
            this.Handles = new List<String>();
        }
        public int Index { get; set; }
        public String Name { get; set; }
        public String Specific { get; set; }
      
        public List<String> Handles { get; set; }
    }
}
