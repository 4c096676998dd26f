/*
 * Holds serializable containers for a named project and its sub-projects. Project keeps a name and
 * a dictionary of SingleProject entries keyed by Guid, and each SingleProject carries a Guid, a
 * name and a DataTable. Only the two names can be read back.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ALRELIN._0._1
{
    [Serializable]
    public class Project
    {
        /// <summary>
        /// project name
        /// </summary>
        private string esk;

        /// <summary>
        /// Project name
        /// </summary>
        public string ProjectName
        {
            get { return esk; }
            set { esk = value; }
        }
        /// <summary>
        ///  contain
        /// </summary>
        private Dictionary<Guid, SingleProject> esl;

        /// <summary>
        /// Setter only: it replaces the whole dictionary reference rather than adding entries to
        /// it.
        /// </summary>
        public Dictionary<Guid, SingleProject> pro_dics
        {
            set { esl = value; }
        }
    }


    [Serializable]
    public class SingleProject
    {
        private Guid esm;

        public Guid guid
        {
            set { esm = value; }
        }

        private string esn;

        public string singleProjectName
        {
            get { return esn; }
            set {esn = value; }
        }



        private DataTable eso;

        public DataTable data
        {
            set { eso = value; }
        }
    }
}
