/*
 * Turns rule rows that the user entered in grids into generated quantity rows for an ancillary
 * works project. GetData_风管增加喷头 reads the duct sprinkler grid and groups its rows by system and by
 * project name. AddSave_风管增加喷头 turns each group into one quantity row per configured
 * specification, summing either head counts or pipe lengths. AddSave_风口风阀扣减 does the same for
 * outlet and damper deductions, and it also creates and saves any specification it cannot find.
 * Both AddSave methods share the form's project, specification and texture lists, and they return
 * new projects and rows through out parameters without saving them.
 */
using Calculator;
using EnumCollection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management.Instrumentation;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_SetRule : UserControl
    {

        /// <summary>
        /// Returns one entry per non-empty system ID. Each entry holds one sub-entry per project
        /// name, with that name's head-count strings, pipe-length strings and the multiple of the
        /// first row seen for it. Returns null when the grid is not found exactly once, or when its
        /// data source is not a non-empty List&lt;RuleModel风管保温&gt;.
        /// </summary>
        List<Tuple<string, List<Tuple<string, List<string>, List<string>, double>>>> GetData_风管增加喷头()
        {
            // Passing true makes Find search child controls recursively, so the grid is found even
            // inside nested containers.
            var dgvs = this.Controls.Find("dgv_通风排烟-风管增加喷头", true);

            if (dgvs.Length == 1)
            {
                var dgv = dgvs.FirstOrDefault() as DataGridView;

                var dataresource = dgv.DataSource as List<RuleModel风管保温>;

                if (dataresource != null && dataresource.Any())
                {
                    List<Tuple<string, List<Tuple<string, List<string>, List<string>, double>>>> tempdata = new List<Tuple<string, List<Tuple<string, List<string>, List<string>, double>>>>();

                    foreach (var groupbysystemid in dataresource.GroupBy(predicate => predicate.systemid))
                    {
                        // Rows with a null or empty systemid are dropped and produce no output.
                        if (!string.IsNullOrEmpty(groupbysystemid.Key))
                        {
                            var tuple1 = tempdata.FirstOrDefault(predicate => predicate.Item1 == groupbysystemid.Key);
                            int tuple1index = 0;
                            if (tuple1 == null)
                            {
                                tuple1 = Tuple.Create(groupbysystemid.Key, new List<Tuple<string, List<string>, List<string>, double>>());
                                tempdata.Add(tuple1);
                                tuple1index = tempdata.IndexOf(tuple1);
                            }

                            foreach (var model in groupbysystemid)
                            {
                                var tuple2list = tuple1.Item2;
                                // Rows that share a 项目名称 within one system are merged into one
                                // sub-entry. Its multiple comes from the first such row, and the
                                // multiple values of later rows are not used.
                                var tuple2 = tuple2list.FirstOrDefault(all => all.Item1 == model.项目名称);
                                if (tuple2 == null)
                                {
                                    tuple2 = Tuple.Create(model.项目名称, new List<string>(), new List<string>(), model.multiple);
                                    tuple2list.Add(tuple2);
                                }

                                // Head counts and pipe lengths stay as strings so they can later
                                // be joined into a formula; rows with heads 2 and 3 give Item2
                                // ["2","3"]. A duct too narrow for heads leaves both blank and
                                // adds no term.
                                if (!string.IsNullOrEmpty(model.喷头个数)) tuple2.Item2.Add(model.喷头个数);
                                if (!string.IsNullOrEmpty(model.管道长度)) tuple2.Item3.Add(model.管道长度);

                                var temptuple1 = tempdata[tuple1index];
                                tempdata[tuple1index] = Tuple.Create(temptuple1.Item1, tuple2list);
                            }

                        }
                    }

                    return tempdata;
                }
                else
                {
                    return null;
                }

            }

            return null;

        }

        /// <summary>
        /// Always assigns both out lists and leaves them empty when there is no grid data. For each
        /// system and project-name group, it makes sure an ancillary works project exists for that
        /// system. It then emits one water row per specification ID returned by
        /// GetPracticeAndRules_风管增加喷头.
        /// </summary>
        void AddSave_风管增加喷头(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            var tempdata = GetData_风管增加喷头();

            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();

            if (tempdata != null && tempdata.Any())
            {
                var certainpractices = GetPracticeAndRules_风管增加喷头();

                foreach (var tuple1 in tempdata)
                {
                    Func<ProjectModel, bool> tempfunc1 = predicate => predicate.SystemID == tuple1.Item1 && predicate.name == "附属工程";

                    foreach (var tuple2 in tuple1.Item2)
                    {

                        ProjectModel tempproject;
                        // A project already in allprojectlist is used first, then one created
                        // earlier in this call, so each system gets at most one new project here.
                        tempproject = allprojectlist.FirstOrDefault(tempfunc1);
                        if (tempproject == null)
                        {
                            tempproject = saveprojectlist.FirstOrDefault(tempfunc1);
                            if (tempproject == null)
                            {
                                tempproject = new ProjectModel();
                                tempproject.ID = Guid.NewGuid().ToString();
                                tempproject.name = "附属工程";
                                tempproject.SystemID = tuple1.Item1;
                                tempproject.systemType = "给排水";
                                tempproject.Unit = "倍";
                                saveprojectlist.Add(tempproject);
                            }
                        }

                        // positionindex restarts at 1 for every project-name group, so each
                        // group's rows are named (1), (2) and so on, in the order of the
                        // specification IDs.
                        int positionindex = 1;

                        foreach (var specificationid in certainpractices)
                        {

                            var tempspecification = allspecificationslist.FirstOrDefault(predicate => predicate.ID == specificationid);
                            var temptexture = alltexturelist.FirstOrDefault(predicate => predicate.ID == tempspecification.TextureID);

                            WaterModel tempwater = new WaterModel();
                            tempwater.ID = Guid.NewGuid().ToString();
                            tempwater.TextureID = temptexture.ID;
                            tempwater.SpecificationsID = tempspecification.ID;
                            tempwater.SpecificationsName = tempspecification.name;

                            tempwater.ProjectName = "附属工程";
                            tempwater.SystemID = tuple1.Item1;
                            // Rows whose texture is named 喷头末端 sum head counts, and all other
                            // textures sum pipe lengths. A multiple of 1 or less leaves the sum
                            // bare, as does an empty one, which is then not saved; a larger one
                            // brackets and multiplies it. Heads 2 and 3 give "(2+3)*2" with
                            // multiple 2 and "2+3" with multiple 1.
                            if (temptexture.name == "喷头末端")
                            {
                                if (tuple2.Item4 <= 1 || tuple2.Item2.Count == 0)
                                    tempwater.calc = string.Join("+", tuple2.Item2);
                                else
                                    tempwater.calc = string.Format("({0})*{1}", string.Join("+", tuple2.Item2), tuple2.Item4);
                            }
                            else
                            {

                                if (tuple2.Item4 <= 1 || tuple2.Item3.Count == 0)
                                    tempwater.calc = string.Join("+", tuple2.Item3);
                                else
                                    tempwater.calc = string.Format("({0})*{1}", string.Join("+", tuple2.Item3), tuple2.Item4);
                            }

                            tempwater.positionindex = positionindex;
                            tempwater.orderID = positionindex;
                            tempwater.name = string.Format("({0})", tempwater.orderID);
                            // waterguids is indexed by the specification's orderID minus one, so
                            // orderID 1 maps to index 0. The orderID must therefore be at least 1
                            // and within the array's length.
                            tempwater.guid = StaticHelper.waterguids[(int)(tempspecification.orderID - 1)];
                            tempwater.oprationType = OprationType.AutoMatic.ToString();
                            // The sort key joins the texture orderID, the specification orderID
                            // and fixed text; texture 3 and specification 2 give "3.21.1".
                            tempwater.OrderID = string.Format("{0}.{1}1.1", temptexture.orderID, tempspecification.orderID);

                            savewaterlist.Add(tempwater);

                            positionindex++;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Uses the same out-list contract as AddSave_风管增加喷头 but reads its data from
        /// GetData_风口风阀扣减. It emits one water row for every combination of system, project name,
        /// specification entry and texture ID from GetPracticeAndRules_风口风阀扣减. Each row's formula
        /// sums all the weighted item groups of its specification entry.
        /// </summary>
        void AddSave_风口风阀扣减(out List<ProjectModel> saveprojectlist, out List<WaterModel> savewaterlist)
        {
            var tempdata = GetData_风口风阀扣减();

            saveprojectlist = new List<ProjectModel>();
            savewaterlist = new List<WaterModel>();

            if (tempdata != null && tempdata.Any())
            {
                var certainpractices = GetPracticeAndRules_风口风阀扣减();

                List<SpecificationsModel> newSpecifications = new List<SpecificationsModel>();

                int positionindex = 1;

                foreach (var tuple1 in tempdata)
                {

                    foreach (var tuple_projectname in tuple1.Item2)
                    {

                        Func<ProjectModel, bool> tempfunc2 = predicate => predicate.SystemID == tuple1.Item1 && predicate.name == "附属工程";
                        ProjectModel tempproject;
                        // allprojectlist is checked first, then the projects created earlier in
                        // this call, so each system gets at most one new project here.
                        tempproject = allprojectlist.FirstOrDefault(tempfunc2) ?? saveprojectlist.FirstOrDefault(tempfunc2);
                        if (tempproject == null)
                        {
                            tempproject = new ProjectModel();
                            tempproject.ID = Guid.NewGuid().ToString();
                            tempproject.name = "附属工程";
                            tempproject.SystemID = tuple1.Item1;
                            tempproject.systemType = "通风排烟";
                            tempproject.Unit = "倍";
                            saveprojectlist.Add(tempproject);
                        }

                        foreach (var tuple_specification in tuple_projectname.Item2)
                        {
                            foreach (var textureid in certainpractices)
                            {
                                SpecificationsModel tempspecification = null;
                                // A specification matches when its TextureID equals the texture
                                // and its name equals the specification entry's Item1. When nothing
                                // matches, a new specification named after that entry is created.
                                tempspecification = allspecificationslist.FirstOrDefault(predicate => predicate.TextureID == textureid && predicate.name == tuple_specification.Item1);
                                if (tempspecification == null)
                                {
                                    tempspecification = new SpecificationsModel(Guid.NewGuid().ToString(), tuple_specification.Item1, null, textureid, "附属工程-风口风阀扣减-自动新建规格");
                                    // A new orderID is one past the highest among the
                                    // specifications, or 1 when none exist; a highest value of 7
                                    // gives 8. Adding the specification to allspecificationslist
                                    // makes it visible to later searches of that list. The
                                    // separate list collects it so it can be saved at the end.
                                    tempspecification.orderID = allspecificationslist.Count > 0 ? allspecificationslist.Max(predicate => predicate.orderID) + 1 : 1;
                                    allspecificationslist.Add(tempspecification);
                                    newSpecifications.Add(tempspecification);
                                }

                                List<string> calclist = new List<string>();

                                foreach (var calcobject in tuple_specification.Item2)
                                {
                                    // Only a multiple of exactly 1 leaves the group unbracketed;
                                    // any other value, including 0 or a fraction, multiplies it.
                                    if (calcobject.Item1 == (double)1)
                                    {
                                        var temps = new List<string>();

                                        foreach (var item in calcobject.Item2)
                                        {
                                            if (!string.IsNullOrEmpty(item))
                                            {
                                                // Empty items are skipped, and negative items are
                                                // bracketed so the joined sum stays valid. Items "5"
                                                // and "-2" give "5+(-2)", or "(5+(-2))*3" with
                                                // multiple 3.
                                                if (item.FirstOrDefault() == '-')
                                                    temps.Add(string.Format("({0})", item));
                                                else
                                                    temps.Add(item);
                                            }
                                        }

                                        calclist.Add(string.Join("+", temps));
                                    }
                                    else
                                    {
                                        var temps = new List<string>();

                                        foreach (var item in calcobject.Item2)
                                        {
                                            if (!string.IsNullOrEmpty(item))
                                            {
                                                if (item.FirstOrDefault() == '-')
                                                    temps.Add(string.Format("({0})", item));
                                                else
                                                    temps.Add(item);
                                            }
                                        }

                                        calclist.Add(string.Format("({0})*{1}", string.Join("+", temps), calcobject.Item1));
                                    }
                                }

                                WaterModel tempwater = new WaterModel();
                                tempwater.ID = Guid.NewGuid().ToString();
                                tempwater.TextureID = textureid;
                                tempwater.SpecificationsID = tempspecification.ID;
                                tempwater.SpecificationsName = tempspecification.name;

                                tempwater.ProjectName = "附属工程";
                                tempwater.SystemID = tuple1.Item1;
                                // The item groups are joined with + into one formula, which is
                                // stored in both calc and ExtCalc.
                                tempwater.ExtCalc = tempwater.calc = string.Join("+", calclist);
                                tempwater.positionindex = positionindex;
                                tempwater.orderID = positionindex;
                                tempwater.name = string.Format("({0})", tempwater.orderID);

                                tempwater.oprationType = OprationType.AutoMatic.ToString();
                                tempwater.OrderID = string.Format("{0}.{1}1.1", alltexturelist.FirstOrDefault(predicate => predicate.ID == textureid).orderID, tempspecification.orderID);

                                savewaterlist.Add(tempwater);
                            }
                        }
                    }
                }

                // Only specifications created in this call are saved, one Save call each, after
                // all rows have been built.
                foreach (var item in newSpecifications)
                {
                    BllInstance.Specificationsbll.Save(item);
                }

                Console.WriteLine(saveprojectlist);
                Console.WriteLine(savewaterlist);
            }
        }

    }
}
