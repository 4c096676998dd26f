/*
 * Models specification entries: RePreject carries one specification's name, code, default flag and
 * string identifiers for texture type, texture, texture order, specification and specification
 * order, while RePrejects collects such entries under one type string.
 */
using System;
using System.Collections.Generic;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 规格类型
    /// </summary>
    [Serializable]
    public class RePreject
    {
        string cna;
        public string Name
        {
            get { return cna; }
            set { cna = value; }
        }

        string cnb;
        public string TextureTypeID
        {
            get { return cnb; }
            set { cnb = value; }
        }

        string cnc;
        public string TextureID
        {
            set { cnc = value; }
        }

        string cnd;
        public string TextureorderID
        {
            get { return cnd; }
            set { cnd = value; }
        }

        string cne;
        public string SpeID
        {
            set { cne = value; }
        }

        string cnf;
        public string SpeorderID
        {
            get { return cnf; }
            set { cnf = value; }
        }

        bool cng;
        public bool Default
        {
            set { cng = value; }
        }

        string cnh;
        public string Code
        {
            get { return cnh; }
            set { cnh = value; }
        }

    }

    public class RePrejects
    {
        string _type;
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Entries keep their insertion order, and nothing here stops the same RePreject from being
        /// added twice.
        /// </summary>
        List<RePreject> _projects;
        public List<RePreject> projects
        {
            get { return _projects; }
            set { _projects = value; }
        }

        /// <summary>
        /// Creates the projects list up front, so a new group is empty rather than null and entries
        /// can be added straight away.
        /// </summary>
        public RePrejects(string type)
        {
            this.type = type;
            this.projects = new List<RePreject>();
        }
    }
}
