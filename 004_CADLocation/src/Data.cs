/*
 * Holds the per-floor drawing data and fills it from AutoCAD objects. SetPontData breaks a
 * polyline into vertex-to-vertex segments and hands each one to LineHelp.DePartLine together with
 * the shared Ponts, Borders and Gaps lists. SetBlockData and SetDefineBlocks sort block references
 * by rotation. Unrotated references, and those whose rotation is within 0.01 of a multiple of
 * 1.57, are stored with their own bounds. Other rotations are stored against an unrotated
 * reference of the same name and scale, taken from a list local to each call. AddWaterBlock groups
 * references into named collections and AddText wraps text entities; the list properties are used
 * without null checks, so they must be assigned before these methods run.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CADLocation
{
    [Serializable]
    /// <summary>
    /// 初始化数据
    /// </summary>
    public class Layer
    {
        public string Name { get; set; }
        public string Handle { get; set; }
        public string Height { get; set; }
        public string Guid { get; set; }
        public string DownHeight { get; set; }
        public string Count { get; set; }
        public Point3dCollection Pts { get; set; }
        /// <summary>
        /// 关系字典
        /// </summary>
        public Dictionary<DBObject, List<DBObject>> dics { get; set; }
        public double[] Max { get; set; }
        public double[] Min { get; set; }
        /// <summary>
        /// 楼层内的图元
        /// </summary>
        public ObjectIdCollection Ids { get; set; }

        /// <summary>
        /// max and min are the corners of the outline's box, max first.
        /// </summary>
        public Layer(string name, string handle, string height, string downHeight, string guid, string count, Point3dCollection pts, double[] max, double[] min)
        {
            Name = name;
            Handle = handle;
            Height = height;
            DownHeight = downHeight;
            Guid = guid;
            Count = count;
            Pts = pts;
            Max = max;
            Min = min;
            Ids = new ObjectIdCollection();
        }
    }
    /// <summary>
    /// Inherits the floor fields from Layer. The methods here only append to the block, water and
    /// text lists and never clear them, so repeated calls accumulate entries.
    /// </summary>
    public class Data : Layer
    {
        /// <summary>
        /// Ponts, Gaps and Borders are passed together to LineHelp.DePartLine by SetPontData for
        /// every segment it builds.
        /// </summary>
        public List<DPline> Ponts { get; set; }
        public List<DPline> Gaps { get; set; }
        public List<GapBorder> Borders { get; set; }
        /// <summary>
        /// 消火栓供水管
        /// </summary>
        public List<DPipe> Pipes { get; set; }
        /// <summary>
        /// 已经使用的供水管
        /// </summary>
        public List<DPipe> UsedPipes { get; set; }
        public List<Polyline> DetectedPline { get; set; }
        /// <summary>
        /// Receives every reference with bounds that is passed to SetBlockData, whichever branch
        /// handles it.
        /// </summary>
        public List<DefineBlock> Blocks { get; set; }
        /// <summary>
        /// 十字中心图标集合
        /// </summary>
        public List<CrossBlock> CrossBlocks { get; set; }
        public BlockReference basicBlock { get; set; }

        public List<string> UsedBlocks { get; set; }
        /// <summary>
        /// 由块叠加而成的设施
        /// </summary>
        public List<DefineBlockCollection> WaterBlocks { get; set; }
        /// <summary>
        /// 立管定位块符号
        /// </summary>
        public List<DefineBlock> Indicators { get; set; }
        /// <summary>
        /// Filled one entry per call by AddText.
        /// </summary>
        public List<WaterText> Texts { get; set; }

        /// <summary>
        /// The floor's own values, with every list empty.
        /// </summary>
        public Data(Layer layer) : base(layer.Name, layer.Handle, layer.Height, layer.DownHeight, layer.Guid, layer.Count, layer.Pts, layer.Max, layer.Min)
        {
            dics = layer.dics;
            Ponts = new List<DPline>();
            Gaps = new List<DPline>();
            Borders = new List<GapBorder>();
            Pipes = new List<DPipe>();
            UsedPipes = new List<DPipe>();
            DetectedPline = new List<Polyline>();
            Blocks = new List<DefineBlock>();
            CrossBlocks = new List<CrossBlock>();
            UsedBlocks = new List<string>();
            WaterBlocks = new List<DefineBlockCollection>();
            Indicators = new List<DefineBlock>();
            Texts = new List<WaterText>();
        }

        /// <summary>
        /// Whether p lies in the floor's box, edges included; the placeholder floor holds every
        /// point.
        /// </summary>
        public bool ContainsPoint(Point3d p)
        {
            return p.X <= Max[0] && p.X >= Min[0] && p.Y <= Max[1] && p.Y >= Min[1];
        }

        /// <summary>
        /// 立管定位块: stored in Indicators as SetDefineBlocks stores blocks, height being the label.
        /// </summary>
        public void AddIndicators(List<BlockReference> blocks, string height, double scale, double precision)
        {
            SetDefineBlocks(blocks, Indicators, height, scale, precision);
        }
        /// <param name="polyline">多义线</param>
        public void SetPontData(Polyline polyline)
        {
            // The tolerance passed to DePartLine is SubClass.Check scaled by 100, so a Check of
            // 0.01 gives a tolerance of 1.
            double check = SubClass.Check * 100;
            // With more than two vertices, one DPline is made per consecutive vertex pair,
            // carrying the polyline handle twice and the segment index j; a 4-vertex polyline
            // gives segments 0, 1 and 2 when open. A closed polyline also gets segment 3, from
            // the last vertex back to the first.
            if (polyline.NumberOfVertices > 2)
            {
                var handle = polyline.Handle.ToString();              
                for (int j = 0; j < (polyline.Closed ? polyline.NumberOfVertices : polyline.NumberOfVertices - 1); j++)
                {
                    DPline obj = new DPline(polyline.GetPoint3dAt(j), polyline.GetPoint3dAt((j + 1) % polyline.NumberOfVertices), polyline.Layer,handle, handle,j);
                    LineHelp.DePartLine(0, obj, Ponts, check, Borders, Gaps, true);
                }
            }
            else
            {
                // With two vertices or fewer, the whole polyline becomes a single DPline built
                // from the entity.
                DPline obj = new DPline(polyline);
                LineHelp.DePartLine(0, obj, Ponts, check, Borders, Gaps, true);
            }
        }
        /// <summary>
        /// height is a label stored on every DefineBlock, and scale and precision are passed
        /// unchanged into each RefBlock and each bounds-based DefineBlock. refblocks is local, so
        /// reference shapes are never shared between calls.
        /// </summary>
        public void SetBlockData(List<BlockReference> blocks, string height, double scale, double precision)
        {
           
            List<RefBlock>
                refblocks = new List<RefBlock>();
            

            List<BlockReference> valueBlocks = new List<BlockReference>();

            foreach (BlockReference item in blocks)
            {
                Extents3d? bounds = item.Bounds;
                // References without bounds are skipped entirely and end up in no list.
                if (!bounds.HasValue)
                {
                    continue;
                }
                // A rotation within 0.001 of zero marks an unrotated instance. It may become the
                // reference for its name and scale, and it is always stored with its own bounds.
                if (item.Rotation > -0.001 && item.Rotation < 0.001)
                {
                 
                        // A reference matches when the names are equal and both X and Y scales
                        // differ by less than 0.01. For example, scales 1.000 and 1.005 match,
                        // while 1.00 and 1.02 do not.
                        RefBlock refBlock = refblocks.FirstOrDefault((RefBlock r) => {
                        

                        if (r.Name == item.Name)
                        {
                            if (r.Xscale - item.ScaleFactors.X > -0.01)
                            {
                                if (r.Xscale - item.ScaleFactors.X < 0.01)
                                {
                                    if (r.Yscale - item.ScaleFactors.Y > -0.01)
                                    {
                                        return r.Yscale - item.ScaleFactors.Y < 0.01;
                                    }
                                }
                            }
                        }
                        return false;
                    });
                    // Only the first unrotated instance for each name and scale becomes the
                    // reference. Later ones are still stored as blocks but do not replace it.
                    if (refBlock == null)
                    {
                        RefBlock item4 = new RefBlock(item.Name, item.Position.ToArray(), item.Bounds.Value.MinPoint.ToArray(), item.Bounds.Value.MaxPoint.ToArray(), item.ScaleFactors.X, item.ScaleFactors.Y, scale, precision);
                        refblocks.Add(item4);
                    }
                    DefineBlock item2 = new DefineBlock(item.Id, item.Name, height, item.Handle.ToString(), item.Layer, item.Position.ToArray(), item.Bounds.Value.MinPoint.ToArray(), item.Bounds.Value.MaxPoint.ToArray(), scale, precision);
                    Blocks.Add(item2);
                }
                else
                {
                    // A remainder of the rotation by 1.57 that lies within 0.01 of zero or of 1.57
                    // counts as axis-aligned, and the block is stored with its bounds like an
                    // unrotated one. A rotation of 3.1416 leaves about 0.0016 and takes this path.
                    double num = item.Rotation % 1.57;
                    if ((num > -0.01 && num < 0.01) || Math.Abs(num) > 1.56)
                    {
                        DefineBlock item3 = new DefineBlock(item.Id, item.Name, height, item.Handle.ToString(), item.Layer, item.Position.ToArray(), item.Bounds.Value.MinPoint.ToArray(), item.Bounds.Value.MaxPoint.ToArray(), scale, precision);
                        Blocks.Add(item3);
                    }
                    else
                    {
                        RefBlock refBlock2 = refblocks.FirstOrDefault((RefBlock r) =>
                        {
                            if (r.Name == item.Name)
                            {
                                if (r.Xscale - item.ScaleFactors.X > -0.01)
                                {
                                    if (r.Xscale - item.ScaleFactors.X < 0.01)
                                    {
                                        if (r.Yscale - item.ScaleFactors.Y > -0.01)
                                        {
                                            return r.Yscale - item.ScaleFactors.Y < 0.01;
                                        }
                                    }
                                }
                            }
                            return false;
                        });
                        // With no reference yet, the block is deferred to the second pass, because
                        // an unrotated instance later in the input may still supply one.
                        if (refBlock2 == null)
                        {

                            valueBlocks.Add(item);
                            continue;
                        }
                        double cos = Math.Cos(item.Rotation);
                        double sin = Math.Sin(item.Rotation);
                        // A rotated instance with a reference is stored through the
                        // reference-based constructor. That constructor gets the sine before the
                        // cosine, plus the position, instead of the instance's own bounds.
                        DefineBlock item7 = new DefineBlock(item.Id, item.Name, height, item.Handle.ToString(), item.Layer, sin, cos, item.Position.ToArray(), refBlock2);
                        Blocks.Add(item7);
                    }
                }
            }
            if (valueBlocks == null || valueBlocks.Count <= 0)
            {
                return;
            }
            // Second pass over the deferred references, now that every unrotated instance has been
            // seen. The lookup is repeated against the completed refblocks list.
            foreach (BlockReference item8 in valueBlocks)
            {
                RefBlock refBlock3 = refblocks.FirstOrDefault((RefBlock r) => {
                    if (r.Name == item8.Name)
                    {
                        if (r.Xscale - item8.ScaleFactors.X > -0.01)
                        {
                            if (r.Xscale - item8.ScaleFactors.X < 0.01)
                            {
                                if (r.Yscale - item8.ScaleFactors.Y > -0.01)
                                {
                                    return r.Yscale - item8.ScaleFactors.Y < 0.01;
                                }
                            }
                        }
                    }

                    return false;
                });
                // If there is still no reference, the instance falls back to its own bounds, the
                // same way an axis-aligned block is stored.
                if (refBlock3 == null)
                {
                    DefineBlock item10 = new DefineBlock(item8.Id, item8.Name, height, item8.Handle.ToString(), item8.Layer, item8.Position.ToArray(), item8.Bounds.Value.MinPoint.ToArray(), item8.Bounds.Value.MaxPoint.ToArray(), scale, precision);
                    Blocks.Add(item10);
                    continue;
                }
                double cos = Math.Cos(item8.Rotation);
                double sin = Math.Sin(item8.Rotation);
                DefineBlock item13 = new DefineBlock(item8.Id, item8.Name, height, item8.Handle.ToString(), item8.Layer, sin, cos, item8.Position.ToArray(), refBlock3);
                Blocks.Add(item13);
            }
        }
        /// <summary>
        /// Uses the same two-pass sorting as SetBlockData but appends to the given list defineBlocks
        /// instead of Blocks.
        /// AddWaterBlock calls it to fill a collection.
        /// </summary>
        private void SetDefineBlocks(List<BlockReference> blocks, List<DefineBlock> defineBlocks, string height, double scale, double precision)
        {
            List<RefBlock>
                refblocks = new List<RefBlock>();

            List<BlockReference> list = new List<BlockReference>();

            foreach (BlockReference item in blocks)
            {

                // For a nullable Extents3d this comparison with null tests HasValue, so references
                // without bounds are skipped as in SetBlockData.
                if (item.Bounds != null)
                {
                    if (item.Rotation > -0.001 && item.Rotation < 0.001)
                    {
                        RefBlock refBlock = refblocks.FirstOrDefault((RefBlock r) => {
                            if (r.Name == item.Name)
                            {
                                if (r.Xscale - item.ScaleFactors.X > -0.01)
                                {
                                    if (r.Xscale - item.ScaleFactors.X < 0.01)
                                    {
                                        if (r.Yscale - item.ScaleFactors.Y > -0.01)
                                        {
                                            return r.Yscale - item.ScaleFactors.Y < 0.01;
                                        }
                                    }
                                }
                            }
                            return false;
                        });
                        if (refBlock == null)
                        {
                            RefBlock item4 = new RefBlock(item.Name, item.Position.ToArray(), item.Bounds.Value.MinPoint.ToArray(), item.Bounds.Value.MaxPoint.ToArray(), item.ScaleFactors.X, item.ScaleFactors.Y, scale, precision);
                            refblocks.Add(item4);
                        }
                        DefineBlock item2 = new DefineBlock(item.Id, item.Name, height, item.Handle.ToString(), item.Layer, item.Position.ToArray(), item.Bounds.Value.MinPoint.ToArray(), item.Bounds.Value.MaxPoint.ToArray(), scale, precision);
                        defineBlocks.Add(item2);
                    }
                    else
                    {
                        double num = item.Rotation % 1.57;
                        if ((num > -0.01 && num < 0.01) || Math.Abs(num) > 1.56)
                        {
                            DefineBlock item3 = new DefineBlock(item.Id, item.Name, height, item.Handle.ToString(), item.Layer, item.Position.ToArray(), item.Bounds.Value.MinPoint.ToArray(), item.Bounds.Value.MaxPoint.ToArray(), scale, precision);
                            defineBlocks.Add(item3);
                        }
                        else
                        {
                            RefBlock refBlock2 = refblocks.FirstOrDefault((RefBlock r) =>
                            {
                                if (r.Name == item.Name)
                                {
                                    if (r.Xscale - item.ScaleFactors.X > -0.01)
                                    {
                                        if (r.Xscale - item.ScaleFactors.X < 0.01)
                                        {
                                            if (r.Yscale - item.ScaleFactors.Y > -0.01)
                                            {
                                                return r.Yscale - item.ScaleFactors.Y < 0.01;
                                            }
                                        }
                                    }
                                }
                                return false;
                            });
                            if (refBlock2 == null)
                            {
                                list.Add(item);
                                continue;
                            }
                            double cos = Math.Cos(item.Rotation);
                            double sin = Math.Sin(item.Rotation);
                            DefineBlock item7 = new DefineBlock(item.Id, item.Name, height, item.Handle.ToString(), item.Layer, sin, cos, item.Position.ToArray(), refBlock2);
                            defineBlocks.Add(item7);
                        }
                    }
                }
            }
            // The deferred references are resolved only after the first loop, for the same reason
            // as in SetBlockData.
            if (list != null && list.Count > 0)
            {
                foreach (BlockReference item8 in list)
                {
                    RefBlock refBlock3 = refblocks.FirstOrDefault((RefBlock r) => { 
                        if (r.Name == item8.Name)
                    {
                        if (r.Xscale - item8.ScaleFactors.X > -0.01)
                        {
                            if (r.Xscale - item8.ScaleFactors.X < 0.01)
                            {
                                if (r.Yscale - item8.ScaleFactors.Y > -0.01)
                                {
                                    return r.Yscale - item8.ScaleFactors.Y < 0.01;
                                }
                            }
                        }
                    }

                         return false; });
                    if (refBlock3 == null)
                    {
                        DefineBlock item10 = new DefineBlock(item8.Id, item8.Name, height, item8.Handle.ToString(), item8.Layer, item8.Position.ToArray(), item8.Bounds.Value.MinPoint.ToArray(), item8.Bounds.Value.MaxPoint.ToArray(), scale, precision);
                        defineBlocks.Add(item10);
                        continue;
                    }
                    double cos = Math.Cos(item8.Rotation);
                    double sin = Math.Sin(item8.Rotation);
                    DefineBlock item13 = new DefineBlock(item8.Id, item8.Name, height, item8.Handle.ToString(), item8.Layer, sin, cos, item8.Position.ToArray(), refBlock3);
                    defineBlocks.Add(item13);
                }
            }
        }
        /// <summary>
        /// name is the collection's name, height is the label given to each stored block, and scale
        /// and precision are forwarded to SetDefineBlocks.
        /// </summary>
        public void AddWaterBlock(List<BlockReference> blocks, string name, string height, double scale, double precision)
        {
            List<DefineBlockCollection> waterBlocks = WaterBlocks;
            // Collections are matched by exact name, so at most one exists per name and later
            // calls with the same name append to it.
            Predicate<DefineBlockCollection> match = (DefineBlockCollection c) => {
                return c.Name == name;
            };
            DefineBlockCollection collection = waterBlocks.Find(match);
            if (collection != null)
            {
                SetDefineBlocks(blocks, collection.DefineBlocks, height, scale, precision);
                return;
            }
            // A new collection gets a fixed layer string and is added to WaterBlocks before it is
            // filled.
            collection = new DefineBlockCollection(name, "CCZA喷头专用图层");
            WaterBlocks.Add(collection);
            SetDefineBlocks(blocks, collection.DefineBlocks, height, scale, precision);
        }
        /// <summary>
        /// Each call appends one WaterText, so passing the same DBText twice yields two entries.
        /// </summary>
        public void AddText(DBText dbText)
        {
            Texts.Add(new WaterText(dbText));
        }
        public void AddText(MText mText)
        {
            Texts.Add(new WaterText(mText));
        }
    }
    /// <summary>
    /// Pairs a block reference with a string tag, both set by the constructor and still settable
    /// afterwards.
    /// </summary>
    public class CrossBlock
    {
        public BlockReference block { get; set; }
        public string Tag { get; set; }
        public CrossBlock(BlockReference blockRef, string tag)
        {
            block = blockRef;
            Tag = tag;
        }
    }
}
