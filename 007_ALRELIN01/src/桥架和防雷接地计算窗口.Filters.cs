/*
 * Each nested class holds one or more public fields naming a reference record, control or form. It
 * exposes a bool method that tests a WaterModel quantity record or a TextureModel material against
 * them. Assign the fields before calling the method, because each call reads them. Several methods
 * also read the form's current selections, so the result follows whatever is selected at call
 * time. Records match on combinations of project name, system ID, material ID, specification ID
 * and a guid string taken from a control's Tag.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace ALRELIN._0._1
{
    public partial class 桥架和防雷接地计算窗口 : Form, IMessageFilter
    {
        private sealed partial class PanelWaterFilter
        {
            public 桥架和防雷接地计算窗口 form;

            public Panel panel;

            /// <summary>
            /// A record matches when its project name equals the trimmed project combo text, its
            /// material is the form's selected texture, and its guid equals the panel Tag as a string. A
            /// null Tag throws.
            /// </summary>
            public bool MatchesPanel(WaterModel predicate)
            {
                return predicate.ProjectName == form.com_Enam_Ele.Text.Trim() && predicate.TextureID == this.form.selectedTexture.ID && predicate.guid == this.panel.Tag.ToString();
            }
        }

        private sealed class MenuTextureFilter
        {
            public object sender;

            /// <summary>
            /// The sender must be a MenuItem whose Tag holds a TextureModel. Any other sender makes
            /// the cast yield null, and the call then throws.
            /// </summary>
            public bool MatchesTexture(WaterModel model)
            {
                return model.TextureID == ((this.sender as MenuItem).Tag as TextureModel).ID;
            }
        }

        private sealed class TextureIdFilter
        {
            public TextureModel model;

            public bool Matches(WaterModel predicate)
            {
                return predicate.TextureID == this.model.ID.ToString();
            }
        }

        private sealed class TreeNodeTextureFilter
        {
            public TreeNode treenode;

            public bool Matches(WaterModel predicate)
            {
                return predicate.TextureID == (this.treenode.Tag as TextureModel).ID.ToString();
            }
        }

        /// <summary>
        /// Used by LoadTexture to mark a material node whose material holds records.
        /// </summary>
        private sealed class NodeWaterMatcher
        {
            public TreeNode treenode;

            public bool IsMatch(WaterModel predicate)
            {
                return predicate.TextureID == (this.treenode.Tag as TextureModel).ID;
            }
        }

        private sealed class SpecificationsFilter
        {
            public SpecificationsModel _specificationsModel;

            public bool Matches(WaterModel predicate)
            {
                return predicate.SpecificationsID == this._specificationsModel.ID;
            }
        }

        private sealed class WaterTextureFilter
        {
            public 桥架和防雷接地计算窗口.SpecificationsFilter specificationsFilter;

            public WaterModel water;

            public bool Matches(TextureModel predicate)
            {
                return predicate.ID == this.water.TextureID;
            }
        }

        private sealed class TextBoxWaterFilter
        {
            public TextBox textbox;

            public WaterModel waterModel;

            public 桥架和防雷接地计算窗口 form;

            /// <summary>
            /// Compares against the form's live system, material and specification selections
            /// rather than stored values. The guid comes from the Tag of the text box's parent, so
            /// a text box without a parent, or whose parent has no Tag, throws.
            /// </summary>
            public bool MatchesTextBox(WaterModel predicate)
            {
                return predicate.SystemID == (this.form.com_St_Ele.SelectedItem as SystemModel).ID && predicate.TextureID == this.form.selectedTexture.ID && predicate.SpecificationsID == this.form.selectedSpecifications.ID && predicate.guid == this.textbox.Parent.Tag.ToString();
            }

            /// <summary>
            /// This method and MatchesId share the material, specification and guid tests against
            /// the stored waterModel and differ only in the fourth key. For example, a record with
            /// the same guid and material but a different ID passes here yet fails MatchesId.
            /// </summary>
            public bool MatchesProject(WaterModel predicate)
            {
                return predicate.ProjectName == this.waterModel.ProjectName && predicate.TextureID == this.waterModel.TextureID && predicate.SpecificationsID == this.waterModel.SpecificationsID && predicate.guid == this.waterModel.guid;
            }

            public bool MatchesId(WaterModel predicate)
            {
                return predicate.ID == this.waterModel.ID && predicate.TextureID == this.waterModel.TextureID && predicate.SpecificationsID == this.waterModel.SpecificationsID && predicate.guid == this.waterModel.guid;
            }
        }

        private sealed class TextureTypeFilter
        {
            public TextureModel model;

            /// <summary>
            /// Matches every material of the same textureType as model, not only model itself.
            /// </summary>
            public bool Matches(TextureModel predicate)
            {
                return predicate.textureType == this.model.textureType;
            }
        }

        private sealed class TextureIdLookup
        {
            public string textureID;

            public bool Matches(TextureModel predicate)
            {
                return predicate.ID == this.textureID;
            }
        }

        private sealed class TextureIdSearch
        {
            public string textureID;

            public bool Matches(TextureModel predicate)
            {
                return predicate.ID == this.textureID;
            }
        }

        private sealed class NewTextureFilter
        {
            public 桥架和防雷接地计算窗口 form;

            public TextureModel newtexturemodel;

            /// <summary>
            /// The project name is compared with the combo text untrimmed, so "A " does not match
            /// "A", whereas MatchesPanel trims first.
            /// </summary>
            public bool Matches(WaterModel predicate)
            {
                return predicate.SystemID == (this.form.com_St_Ele.SelectedItem as SystemModel).ID && predicate.TextureID == this.newtexturemodel.ID && predicate.ProjectName == this.form.com_Enam_Ele.Text;
            }
        }

        private sealed class SystemFilter
        {
            public SystemModel systemmodel;

            public bool Matches(SystemModel predicate)
            {
                return predicate.ID == this.systemmodel.ID;
            }
        }
    }
}
