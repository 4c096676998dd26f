/*
 * Declares a delegate type for this part of the window-message-filtering form; it takes a
 * single object argument and returns nothing. The nested classes below hold the lookups that
 * the save handler (toolStripButton7_Click) runs while it turns recognised pipes, head groups and
 * fittings into records: each keeps the item being saved and tests a size, material, queued row
 * or queued record against it.
 */
using CADLocation;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Transfer;


namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        private delegate void MarkWindicatorDelegate(object obj);

        /// <summary>
        /// A recognised pipe line being saved.
        /// </summary>
        private sealed class SavedLine
        {
            public WLine wlinemodel;

            /// <summary>
            /// The line's size: same material and the name of its trimmed detected mark.
            /// </summary>
            public bool IsLineSize(SpecificationsModel predicate)
            {
                return predicate.TextureID == wlinemodel.TextureID && predicate.name == wlinemodel.DetectedMark.Trim();
            }

            /// <summary>
            /// Any size of the line's material; their count orders a new size.
            /// </summary>
            public bool IsLineTexture(SpecificationsModel predicate)
            {
                return predicate.TextureID == wlinemodel.TextureID;
            }
        }

        private sealed class LineRowLookup
        {
            public SavedLine line;

            public SpecificationsModel firstspecificationmodel;

            /// <summary>
            /// The horizontal-pipe row of the same material and size, into which this line's length
            /// is summed.
            /// </summary>
            public bool IsLineRow(Tuple<string, string, string, List<string>, List<string>> predicate)
            {
                return predicate.Item1 == "楼层水平管" && predicate.Item2 == line.wlinemodel.TextureID && predicate.Item3 == firstspecificationmodel.ID;
            }
        }

        /// <summary>
        /// A head group being saved.
        /// </summary>
        private sealed class SavedHeadGroup
        {
            public WaterBlockCollection waterblockcollection;
        }

        private sealed class HeadSizeLookup
        {
            public SavedHeadGroup headGroup;

            public string textureid;

            /// <summary>
            /// The head size: the head material with the group's specification name.
            /// </summary>
            public bool IsHeadSize(SpecificationsModel predicate)
            {
                return predicate.TextureID == textureid && predicate.name == headGroup.waterblockcollection.SpecificationName;
            }

            public bool IsHeadTexture(SpecificationsModel predicate)
            {
                return predicate.TextureID == textureid;
            }
        }

        /// <summary>
        /// A fitting being saved.
        /// </summary>
        private sealed class SavedFitting
        {
            public Fitting fitmodel;

            /// <summary>
            /// The 给排水 material named like the fitting, e.g. "管件--正四通".
            /// </summary>
            public bool IsFittingTexture(TextureModel predicate)
            {
                return predicate.systemName == "给排水" && predicate.name == fitmodel.Name;
            }
        }

        private sealed class FittingSizeLookup
        {
            public SavedFitting fitting;

            public string textureid;

            public SpecificationsModel firstspecificationmodel;

            /// <summary>
            /// The fitting size: its material with the fitting's Specific as name.
            /// </summary>
            public bool IsFittingSize(SpecificationsModel predicate)
            {
                return predicate.TextureID == textureid && predicate.name == fitting.fitmodel.Specific;
            }

            public bool IsSizeTexture(SpecificationsModel predicate)
            {
                return predicate.TextureID == textureid;
            }

            /// <summary>
            /// The row of the same material and size, into which this fitting's count is summed.
            /// </summary>
            public bool IsFittingRow(Tuple<string, string, string, List<string>, List<string>> predicate)
            {
                return predicate.Item2 == textureid && predicate.Item3 == firstspecificationmodel.ID;
            }
        }

        /// <summary>
        /// A horizontal record being queued.
        /// </summary>
        private sealed class QueuedHorizontalRecord
        {
            public WaterModel savewatermodel;

            /// <summary>
            /// The record's size.
            /// </summary>
            public bool IsRecordSize(SpecificationsModel predicate)
            {
                return predicate.ID == savewatermodel.SpecificationsID;
            }

            /// <summary>
            /// A record already queued for the same project, material and size.
            /// </summary>
            public bool IsSameRecord(WaterModel predicate)
            {
                return predicate.ProjectName == savewatermodel.ProjectName && predicate.TextureID == savewatermodel.TextureID && predicate.SpecificationsID == savewatermodel.SpecificationsID;
            }
        }

        /// <summary>
        /// A riser record being queued; the same lookups as QueuedHorizontalRecord.
        /// </summary>
        private sealed class QueuedRiserRecord
        {
            public WaterModel savewatermodel;

            public bool IsRecordSize(SpecificationsModel predicate)
            {
                return predicate.ID == savewatermodel.SpecificationsID;
            }

            public bool IsSameRecord(WaterModel predicate)
            {
                return predicate.ProjectName == savewatermodel.ProjectName && predicate.TextureID == savewatermodel.TextureID && predicate.SpecificationsID == savewatermodel.SpecificationsID;
            }
        }
    }
}
