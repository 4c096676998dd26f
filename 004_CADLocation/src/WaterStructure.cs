/*
 * Serializable data for flow-indicator results. A WResult holds layers, each WLayers holds
 * indicators, and each WIndicator gathers its water blocks into one collection per block name,
 * alongside lines keyed by string and a list of fittings. LinesCollection sorts lines into three
 * lists by their detection mark, and Pop takes a line out by handle from whichever list holds it.
 * WLine records a line's end identifiers, its length and the marks found on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CADLocation
{
    /// <summary>
    /// 水流指示结果
    /// </summary>
    [Serializable]
    public class WResult
    {
        public string Name { get; set; }
        public string Guid { get; set; }
        public List<WLayers> Layers { get; set; }
        /// <summary>
        /// The drawing's tag, under the names the program reads it by.
        /// </summary>
        public string DocTag { get { return Guid; } }
        public string DwgHandle { get { return Guid; } }

        /// <summary>
        /// The drawing's name and tag, with no layer yet.
        /// </summary>
        public WResult(string name, string guid)
        {
            Name = name;
            Guid = guid;
            Layers = new List<WLayers>();
        }
    }

    /// <summary>
    /// 层信息
    /// </summary>
    [Serializable]
    public class WLayers
    {
        public string Scale { get; set; }
        public string LayerName { get; set; }
        public string LayerHandle { get; set; }
        public List<WIndicator> windicators { get; set; }
        public string Height { get; set; }
        /// <summary>
        /// The layer's name, under the name the program reads it by.
        /// </summary>
        public string Name { get { return LayerName; } }
        /// <summary>
        /// The argument order is name, handle, scale, height, which differs from the property
        /// order, so callers must pass them positionally in that order. The indicator list starts
        /// empty.
        /// </summary>
        public WLayers(string name,string handle,string scale,string height)
        {
            LayerName = name;
            Scale = scale;
            LayerHandle = handle;
            windicators = new List<WIndicator>();
            Height = height;
        }
    }

    /// <summary>
    /// 水流指示类
    /// </summary>
    [Serializable]
    public class LinesCollection
    {
        public List<WLine> Lines_NullMark { get; set; }//正常线
        public List<WLine> Lines_DiffMark { get; set; }//异常线
        public List<WLine> Lines_SameMark { get; set; }//相同线
        /// <summary>
        /// All three lists start empty, as GetResult adds to them at once; Pop still checks each
        /// for null, since a deserialized collection may lack one.
        /// </summary>
        public LinesCollection()
        {
            Lines_NullMark = new List<WLine>();
            Lines_DiffMark = new List<WLine>();
            Lines_SameMark = new List<WLine>();
        }

        /// <summary>
        /// The line with the handle, from whichever list holds it, left in its list; null when
        /// none does.
        /// </summary>
        public WLine Find(string handle)
        {
            foreach (var list in new[] { Lines_NullMark, Lines_DiffMark, Lines_SameMark })
            {
                var res = list?.Find(e => e.Handle == handle);
                if (res != null)
                    return res;
            }
            return null;
        }

        /// <summary>
        /// Searches the normal list, then the abnormal list, then the duplicate list. It removes
        /// and returns the first line whose handle matches and stops at that first hit, so if a
        /// handle sits in several lists only the earliest list's copy is removed. Returns null when
        /// no list holds the handle.
        /// </summary>
        public WLine Pop(string handle)
        {
            if (Lines_NullMark != null)
            {
                //去除正常的
                var res = Lines_NullMark.Find(e => e.Handle == handle);
                if (res != null)
                {
                    Lines_NullMark.Remove(res);
                    return res;
                }
            }
            if (Lines_DiffMark != null)
            {
                //去除异常的
                var res = Lines_DiffMark.Find(e => e.Handle == handle);
                if (res != null)
                {
                    Lines_DiffMark.Remove(res);
                    return res;
                }
            }
            if (Lines_SameMark != null)
            {
                //去除重复的
                var res = Lines_SameMark.Find(e => e.Handle == handle);
                if (res != null)
                {
                    Lines_SameMark.Remove(res);
                    return res;
                }
            }
            return null;
        }
    }

    //直线类
    [Serializable]
    public class WLine
    {
        public string TextureID { get; set; }
        public string StartGuid { get; set; }
        public string EndGuid { get; set; }
        public string Handle { get; set; }
        public double Length { get; set; }//长度
        public string DetectedMark { get; set; }//检测标记
        public string DetectedMarkHandle{get;set;}
        public string SpeMark { get; set; }//特殊垝线标记
        public string SpeMarkHandle { get; set; }
        /// <summary>
        /// 终点坐标: where the line ends, the point of the node it leads to
        /// </summary>
        public DefinePoint Coord { get; set; }
    }

    [Serializable]
    public class WIndicator
    {
        public string Scale { get; set; }
        public WaterStruct Points { get; set; }
        public Dictionary<string,LinesCollection>Lines{get; set; }
        public List<WaterBlockCollection> Blocks { get; set; }
        public List<Fitting>Fits { get; set; }
        public string IndicatorHandle { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Groups the blocks by BlockName, making one WaterBlockCollection per name in order of
        /// first appearance, and gives every collection the same length string. A null block list
        /// leaves Blocks empty. Fits is never set here and stays null.
        /// </summary>
        /// <summary>
        /// An indicator without a count or length: "水流指示器0", blocks grouped with an empty
        /// length.
        /// </summary>
        public WIndicator(WaterStruct ws, List<WaterBlock> wb, string handle) : this(ws, wb, handle, 0, "")
        {
        }
        public WIndicator(WaterStruct ws,List<WaterBlock>wb,string handle,int geshu,string length)
        {
            Points = ws;
            Blocks = new List<WaterBlockCollection>();
            Lines = new Dictionary<string, LinesCollection>();
            if (wb != null)
            {
                var groupInfos = wb.GroupBy(r => r.BlockName).ToList();
                foreach (var g in groupInfos)
                {                   
                    WaterBlockCollection wc = new WaterBlockCollection()
                    {
                        Name = g.Key,
                        Blocks = new List<WaterBlock>(),
                        SpecificationName = "",
                        Length = length
                    };
                    wc.Blocks.AddRange(g);
                    Blocks.Add(wc);
                }
            }
            // Scale is always "1", whatever the inputs.
            Scale = "1";
            IndicatorHandle = handle;
            // The name is the fixed prefix followed by the count, so geshu 3 gives "水流指示器3".
            Name = "水流指示器" + geshu;
        }

        /// <summary>
        /// Same grouping as the constructor above, except the name is taken as given instead of
        /// being built from a count.
        /// </summary>
        public WIndicator(WaterStruct ws, List<WaterBlock> wb, string handle, string name, string length)
        {
            Points = ws;
            Blocks = new List<WaterBlockCollection>();
            Lines = new Dictionary<string, LinesCollection>();
            if (wb != null)
            {
                var groupInfos = wb.GroupBy(r => r.BlockName).ToList();
                foreach (var g in groupInfos)
                {
                    WaterBlockCollection wc = new WaterBlockCollection()
                    {
                        Name = g.Key,
                        Blocks = new List<WaterBlock>(),
                        SpecificationName = "",
                        Length = length
                    };
                    wc.Blocks.AddRange(g);
                    Blocks.Add(wc);
                }
            }
            Scale = "1";
            IndicatorHandle = handle;
            Name = name;
        }

    }

    [Serializable]
    public class WaterBlockCollection
    {
        public string Name { get; set; }
        public string SpecificationName { get; set; }
        public string Length { get; set; }
        /// <summary>
        /// These lowercase properties are separate from Name and SpecificationName. The indicator
        /// constructors set only SpecificationName, to an empty string.
        /// </summary>
        public string textureid { get; set; }
        public string texturename { get; set; }
        public string specificationid { get; set; }
        public string specificationname { get; set; }
        public List<WaterBlock> Blocks { get; set; }
    }

    [Serializable]
    public class WaterBlock
    {
        /// <summary>
        /// Handle, BlockName, Center, Left, Bottom and Insert have private setters, while Right and
        /// Up can be set from outside the class.
        /// </summary>
        public string Handle { get; private set; }
        public string BlockName { get; private set; }
        public double[] Center { get; private set; }
        public double[] Left { get; private set; }  
        public double[] Bottom { get; private set; }
        public double[] Right { get; set; }
        public double[] Up { get; set; }
        public double[] Insert { get; private set; }

        /// <summary>
        /// The block's handle, name, insertion point, centre and the middles of its four edges.
        /// </summary>
        public WaterBlock(DefineBlock block)
        {
            Handle = block.handle;
            BlockName = block.name;
            Insert = block.position;
            Center = block.center;
            double[][] c = block.corners;
            Bottom = new double[] { (c[0][0] + c[1][0]) / 2, (c[0][1] + c[1][1]) / 2 };
            Right = new double[] { (c[1][0] + c[2][0]) / 2, (c[1][1] + c[2][1]) / 2 };
            Up = block.Up;
            Left = new double[] { (c[3][0] + c[0][0]) / 2, (c[3][1] + c[0][1]) / 2 };
        }
    }
}
