/*
 * Holds one row's label, named option lists and image byte arrays, and is marked serializable so
 * that all three fields are written together.
 */
using System;
using System.Collections.Generic;
namespace ALRELIN._0._1
{
    [Serializable]
    public class LampRowTag
    {
        private string rowTag;
        private Dictionary<string, List<string>> dics;
        /// <summary>
        /// Each entry is one image as raw bytes, and the setter keeps the caller's list reference
        /// without copying it.
        /// </summary>
        private List<Byte[]> pics;
        public string RowTag
        {
            get { return rowTag; }
        }
        public Dictionary<string, List<string>> Dics
        {
            get { return dics; }
            set { dics = value; }
        }
        public List<Byte[]> Pics
        {
            get { return pics; }
            set { pics = value; }
        }
    }
}
