/*
 * Builds a tree of SearcherModel nodes: a root holding a system type has system-name children,
 * which hold projects either directly or under material-type nodes. Every Add method finds the
 * parent by key with FirstOrDefault and appends a child only when no sibling shares its key, so
 * repeated calls add nothing. Parents must be added before their children, and GetShowMsg then
 * gives each node its tree label.
 */
using System.Collections.Generic;
using System.Linq;

namespace ALRELIN._0._1
{
    public partial class SearcherModel
    {
        public string guid { get; set; }
        public string systemtype { get; set; }
        public string systemname { get; set; }
        /// <summary>
        /// The getter is private, so only this class's own lookups and GetShowMsg read the material
        /// type.
        /// </summary>
        public string texturetype { set; private get; }
        public string id { get; set; }
        public string name { private get; set; }
        public List<SearcherModel> searcherlist { get; set; }


        public SearcherModel()
        {
            this.searcherlist = new List<SearcherModel>();
            // Each node gets its own key: the searcher's tree finds a node's parent by it.
            this.guid = System.Guid.NewGuid().ToString();
        }

        public SearcherModel(string _systemtype) : this()
        {
            this.systemtype = _systemtype;
        }

        private SearcherModel(string _systemtype, string _systemname) : this(_systemtype)
        {
            this.systemname = _systemname;
        }

        private SearcherModel(string _systemtype, string _systemname, string _texturetype) : this(_systemtype, _systemname)
        {
            this.texturetype = _texturetype;
        }

        private SearcherModel(string _systemtype, string _systemname, string _id, string _name) : this(_systemtype, _systemname)
        {
            this.id = _id;
            this.name = _name;
        }

        private SearcherModel(string _systemtype, string _systemname, string _texturetype, string _id, string _name) : this(_systemtype, _systemname, _texturetype)
        {
            this.id = _id;
            this.name = _name;
        }


        public void AddSystemName(string _systemname)
        {
            // Duplicates are judged by system name alone; a match ends the call unchanged.
            SearcherModel smt = (from c in searcherlist where c.systemname == _systemname select c).FirstOrDefault();
            if (smt != null)
                return;
            searcherlist.Add(new SearcherModel(this.systemtype, _systemname));
        }

        public void AddSystemName(string _systemname,string _id)
        {
            // When the system name already exists, the node keeps its first id and _id is dropped.
            var m = searcherlist.FirstOrDefault(a => a.systemname == _systemname);
            if (m == null)
            {
                m = new SearcherModel(this.systemtype, _systemname);
                m.id = _id;
                searcherlist.Add(m);
            }
        }


        public void AddProject(string _systemname,string _id,string _name)
        {
            // AddSystemName must already have run for _systemname; otherwise s is null and the
            // next line throws.
            var s = searcherlist.FirstOrDefault(a => a.systemname == _systemname);

            // Projects are unique by id within one system only, so the same id under two systems
            // gives two nodes.
            var m = s.searcherlist.FirstOrDefault(a=>a.id == _id);
             bool rst = m!= null;
            if (!rst)
            {
                s.searcherlist.Add(new SearcherModel(this.systemtype,_systemname,_id,_name));
            }
        }

        public void AddProject(string _systemname, string _texturetype, string _id, string _name)
        {
            // Both the system name and, through AddTextureType, the material type under it must
            // already be present.
            var s = searcherlist.FirstOrDefault(a => a.systemname == _systemname);
            var ss = s.searcherlist.FirstOrDefault(a => a.texturetype == _texturetype);
            var m = ss.searcherlist.FirstOrDefault(a => a.id == _id);
            bool rst = m != null;
            if (!rst)
            {
                ss.searcherlist.Add(new SearcherModel(this.systemtype, _systemname,_texturetype, _id, _name));
            }
        }


        public void AddTextureType(string stp,string _systemname, string _texturetype)
        {
            var s = searcherlist.FirstOrDefault(a => a.systemname == _systemname);


            var m = s.searcherlist.FirstOrDefault(a => a.texturetype == _texturetype);
            bool rst = m != null;
            if (!rst)
            {
                // The new node takes stp as its system type, not the root's.
                s.searcherlist.Add(new SearcherModel(stp, _systemname, _texturetype));
            }
        }

        public  string GetShowMsg()
        {
            // The most specific field wins: systemtype "A" with systemname "B" and no name or
            // material type shows "B"; all empty returns null.
            if(!string.IsNullOrEmpty(this.name))
            {
                return name;
            }
            if(!string.IsNullOrEmpty(this.texturetype))
            {
                return texturetype;
            }
            if (!string.IsNullOrEmpty(this.systemname))
            {
                return systemname;
            }
            if (!string.IsNullOrEmpty(this.systemtype))
            {
                return systemtype;
            }
            return null;
        }


        public override string ToString()
        {
            string msg = string.Format("systemtype={0},systemname={1},texturetype={2},id={3},name={4}", this.systemtype, this.systemname, this.texturetype, this.id ,this.name);
            return msg;
        }

    }
}
