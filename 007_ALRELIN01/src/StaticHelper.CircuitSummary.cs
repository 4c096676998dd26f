/*
 * Turns database rows into typed objects and sorts circuit entries from drawings into wire and
 * cable quantity summaries. AddCircuitToSummary is the entry point. When a laying method is given, it tests the
 * circuit name against the CableType patterns in a fixed order and passes the entry to one routine
 * per kind. Each routine takes the specification string returned by CutLoopSpecification, splits it into core
 * counts and areas, calls AddSlotting and AddConduit, and then adds to one list in the shared summary dictionary:
 * key 1 holds wires, key 2 copper, aluminium and branch cables, and key 3 mineral insulated
 * cables. New summary items get a code and price from the cost tables stored under tableKey in
 * CommunalTabledics, so those tables must be loaded before AddCircuitToSummary runs.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    internal static partial class StaticHelper
    {
        /// <summary>
        /// Builds a T from a DataRow, choosing the branch from the ModelType that GetModelType returns for
        /// T. For the struct, enum, string and object kinds only the first column is read. For any
        /// other kind a new instance is filled property by property from columns with the same
        /// names. A kind outside the enum gives default(T).
        /// </summary>
        public static T RowToModel<T>(DataRow row)
        {
            T result;
            Type resultType = typeof(T);
            ModelType modelType = GetModelType(resultType);

            switch (modelType)
            {
                case ModelType.Struct:
                    result = default(T);
                    // This is a direct cast, so the column's runtime type must already be T (or
                    // its boxed form); no conversion is attempted here.
                    if (row[0] != null && row[0] != DBNull.Value) result = (T)row[0];
                    break;
                case ModelType.Enum:
                    result = default(T);
                    if (row[0] == null) break;
                    Type valueType = row[0].GetType();
                    // An int column is cast straight to the enum and a string column is parsed by
                    // member name. Any other column type leaves default(T). Enum.Parse throws when
                    // the string names no member.
                    if (valueType == typeof(int))
                    {
                        result = (T)row[0];
                        break;
                    }
                    if (valueType != typeof(string)) break;
                    result = (T)Enum.Parse(typeof(T), row[0].ToString());
                    break;
                case ModelType.String:
                    result = default(T);
                    if (row[0] != null && row[0] != DBNull.Value) result = (T)row[0];
                    break;
                case ModelType.Object:
                    result = default(T);
                    if (row[0] != null) result = (T)row[0];
                    break;
                case ModelType.Else:
                    // Activator.CreateInstance<T> needs a public parameterless constructor, and
                    // every public property is then a candidate for filling.
                    result = Activator.CreateInstance<T>();
                    PropertyInfo[] properties = resultType.GetProperties();
                    for (int j = 0; j < properties.Length; j++)
                    {
                        PropertyInfo property = properties[j];
                        string name = property.Name;
                        // Properties with no column of the same name are skipped and keep their
                        // constructor value, so a row may carry only some of the type's fields.
                        if (!row.Table.Columns.Contains(name) || row[name] == null || row[name] == DBNull.Value) continue;
                        ModelType propertyModelType = GetModelType(property.PropertyType);
                        switch (propertyModelType)
                        {
                            case ModelType.Struct:
                                // Convert.ChangeType converts the stored value to the property
                                // type, so, for example, a long column can fill an int property as
                                // long as the value fits.
                                object value = Convert.ChangeType(row[name], property.PropertyType);
                                property.SetValue(result, value, null);
                                break;
                            case ModelType.Enum:
                                // Same rule as the first-column case: int values are assigned as
                                // they are, strings are parsed by name, and other column types
                                // leave the property unchanged.
                                valueType = row[name].GetType();
                                if (valueType == typeof(int))
                                {
                                    property.SetValue(result, row[name], null);
                                    break;
                                }
                                if (valueType != typeof(string)) break;
                                object parsed = Enum.Parse(property.PropertyType, row[name].ToString());
                                if (parsed != null) property.SetValue(result, parsed, null);
                                break;
                            case ModelType.String:
                                value = Convert.ChangeType(row[name], property.PropertyType);
                                property.SetValue(result, value, null);
                                break;
                            case ModelType.Object:
                                property.SetValue(result, row[name], null);
                                break;
                            // Only one level of mapping is supported, so a property whose type is
                            // itself a complex model stops the whole conversion with an exception.
                            case ModelType.Else:
                                throw new Exception("不支持该类型转换");
                            default:
                                throw new Exception("未知类型");
                        }
                    }
                    break;
                default:
                    result = default(T);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sorts one circuit entry into the summary by cable kind. An empty or null laying means
        /// nothing is recorded. The kind comes from the first CableType pattern that matches
        /// loopName, so when a name fits several patterns the order of the tests decides the
        /// result. The dictionary is filled in place and the caller keeps the same instance.
        /// </summary>
        public static void AddCircuitToSummary(string sourceName, string itemName, int count, string groupName, string loopName, string remark, string laying, string wireType, ref Dictionary<int, List<ElectSumType>> summary, string tableKey)
        {
            if (!string.IsNullOrEmpty(laying))
            {
                // The regexes are rebuilt on every call and handed down. numberRegex matches an
                // integer or decimal such as 2.5, and voltageRegex a figure followed by KV such as
                // 0.6KV, with case ignored.
                Regex specRegex = new Regex(@"\b[\d+(\.\d+)(\*|×|x)+]+\b", RegexOptions.IgnoreCase);
                Regex numberRegex = new Regex(@"\d+(\.\d+)?");
                Regex voltageRegex = new Regex(@"\d+(\.\d+)?KV", RegexOptions.IgnoreCase);
                // Wires are tested first and are the only kind that receives wireType and
                // voltageRegex. Each cable branch passes its own fixed type label instead.
                if (!string.IsNullOrEmpty(new Regex(CableType.Electric_Wire).Match(loopName).Value))
                {
                    AddWire(sourceName, specRegex, numberRegex, voltageRegex, itemName, count, groupName, loopName, wireType, remark, "", laying, summary, tableKey);
                }
                else if (!string.IsNullOrEmpty(new Regex(CableType.Copper_Cable).Match(loopName).Value))
                {
                    AddCable(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, "铜芯电缆", remark, "", laying, summary, tableKey);
                }
                else if (!string.IsNullOrEmpty(new Regex(CableType.Aluminium_Cable).Match(loopName).Value))
                {
                    AddCable(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, "铝芯电缆", remark, "", laying, summary, tableKey);
                }
                else if (!string.IsNullOrEmpty(new Regex(CableType.Branch_Cable).Match(loopName).Value))
                {
                    AddCable(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, "预分支主干电缆", remark, "", laying, summary, tableKey);
                }
                else if (!string.IsNullOrEmpty(new Regex(CableType.Mineral_Insulated_Cable).Match(loopName).Value))
                {
                    AddMineralCable(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, "矿物绝缘电力电缆", remark, "", laying, summary, tableKey);
                }
                else if (!string.IsNullOrEmpty(new Regex(CableType.Control_Cable).Match(loopName).Value))
                {
                    AddOtherWire(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, "控制电缆", remark, "", laying, summary, tableKey);
                }
                else if (!string.IsNullOrEmpty(new Regex(CableType.Cabtyre_Cable).Match(loopName).Value))
                {
                    AddOtherWire(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, "橡套电缆", remark, "", laying, summary, tableKey);
                }
                else if (!string.IsNullOrEmpty(new Regex(CableType.Electric_MultiWire).Match(loopName).Value))
                {
                    AddOtherWire(sourceName, specRegex, numberRegex, itemName, count, groupName, loopName, "多股软线", remark, "", laying, summary, tableKey);
                }
                else AddOtherCable(sourceName, itemName, count, groupName, loopName, "其他", remark, "", laying, summary, tableKey);
            }
        }

        /// <summary>
        /// Records a wire entry in summary list 1, with one item per conductor size. A spec with a
        /// second size, such as a neutral or earth of another area, also produces items for that
        /// second area.
        /// </summary>
        private static void AddWire(string sourceName, Regex specRegex, Regex numberRegex, Regex voltageRegex, string itemName, int count, string groupName, string loopName, string wireType, string remark, string spare, string laying, Dictionary<int, List<ElectSumType>> summary, string tableKey)
        {
            if (!string.IsNullOrEmpty(loopName))
            {
                // The list is created lazily, so key 1 exists only once a wire entry has been
                // seen.
                if (!summary.ContainsKey(1))
                {
                    summary.Add(1, new List<ElectSumType>());
                }
                int loopScale = Helper.GetLoopScale(ref loopName);
                int specIndex = 0;
                // CutLoopSpecification also returns the start position of the specification through specIndex, and
                // that position is used below to cut the name prefix. An empty result aborts the
                // whole entry with an exception rather than a notice.
                string specification = CutLoopSpecification(loopName, ref specIndex);
                if (string.IsNullOrEmpty(specification))
                {
                    throw new Exception("当前规格截取有误");
                }
                int firstCores;
                double firstArea;
                int secondCores;
                double secondArea;
                // Splits the specification into two groups of core count and area. When the spec
                // has no second group, the second values come back as zero, and the checks below
                // depend on that.
                PBFunc.OutSpeficif(numberRegex, specification, out firstCores, out firstArea, out secondCores, out secondArea);
                AddSlotting(sourceName, itemName, count, groupName, laying, summary);
                AddConduit(sourceName, itemName, count, groupName, remark, laying, summary, tableKey);
                // The text before the specification, with spaces and dashes trimmed, becomes the
                // item name prefix. For example, a prefix "ZR-BV" and a first area of 2.5 give
                // items named "ZR-BV-2.5".
                string prefix = loopName.Substring(0, specIndex).ToString().Trim(new char[] { ' ', '-' });
                // The flag is passed on so that AddWireItem can give the item name the pipe-only suffix.
                bool pipeOnly = loopName.IndexOf("只计配管") > -1;
                // A laying containing the trunking marker is split by CutValue. parts[0] is
                // recorded under "线槽配线" and parts[1] under wireType, or under "动力配线" when wireType
                // is empty. Each size therefore gets two items.
                if (laying.IndexOf("[线槽配线]") > -1)
                {
                    string[] parts = PBFunc.CutValue(laying, "[线槽配线]");
                    if (parts != null)
                    {
                        AddWireItem(sourceName, itemName, count, groupName, string.Format("{0}-{1}", prefix, firstArea), "线槽配线", specification, firstArea, firstCores, parts[0], summary[1], pipeOnly, tableKey);
                        AddWireItem(sourceName, itemName, count, groupName, string.Format("{0}-{1}", prefix, firstArea), string.IsNullOrEmpty(wireType) ? "动力配线" : wireType, specification, firstArea, firstCores, parts[1], summary[1], pipeOnly, tableKey);
                        // A second group is recorded only when both its area and its core count
                        // are positive, so a spec with one size adds no empty items.
                        if (secondArea > 0 && secondCores > 0)
                        {
                            AddWireItem(sourceName, itemName, count, groupName, string.Format("{0}-{1}", prefix, secondArea), "线槽配线", specification, secondArea, secondCores, parts[0], summary[1], pipeOnly, tableKey);
                            AddWireItem(sourceName, itemName, count, groupName, string.Format("{0}-{1}", prefix, secondArea), string.IsNullOrEmpty(wireType) ? "动力配线" : wireType, specification, secondArea, secondCores, parts[1], summary[1], pipeOnly, tableKey);
                        }
                    }
                    else
                    {
                        // A split that fails only shows a notice. AddSlotting and AddConduit have already run, so
                        // the entry is partly recorded.
                        NoticeBox.ShowBox("当前数据截取有误");
                    }
                }
                else
                {
                    // Without the trunking marker the whole laying string goes to a single item
                    // per size under the wire type.
                    AddWireItem(sourceName, itemName, count, groupName, string.Format("{0}-{1}", prefix, firstArea), string.IsNullOrEmpty(wireType) ? "动力配线" : wireType, specification, firstArea, firstCores, laying, summary[1], pipeOnly, tableKey);
                    if (secondArea > 0 && secondCores > 0)
                    {
                        AddWireItem(sourceName, itemName, count, groupName, string.Format("{0}-{1}", prefix, secondArea), string.IsNullOrEmpty(wireType) ? "动力配线" : wireType, specification, secondArea, secondCores, laying, summary[1], pipeOnly, tableKey);
                    }
                }
            }
            else
                NoticeBox.ShowBox("当前数据回路名称为空");
        }

        /// <summary>
        /// Finds or creates the wire item with this name and type in items and then passes the
        /// entry's figures to AddCalc. Repeat calls with the same name and type therefore build up
        /// on one item instead of adding duplicates.
        /// </summary>
        private static void AddWireItem(string sourceName, string itemName, int count, string groupName, string name, string type, string specification, double area, int cores, string laying, List<ElectSumType> items, bool pipeOnly, string tableKey)
        {
            // The suffix is added before the lookup, so pipe-only entries build up on their own
            // separate item and never merge with normal ones of the same size.
            if (pipeOnly) name = name + " 只计配管(此线缆工程量无效，请删除)";
            ElectSumType item = items.FirstOrDefault(existing => existing.Name == name && existing.Type == type);
            if (item == null)
            {
                item = new ElectSumType(name, type, "1芯", specification, area.ToString());
                // Column 2 of the wire cost table is compared with the area. The rows are sorted
                // from smallest to largest and the first with a value at or above the area is
                // taken, which is the smallest such row. With sizes 2.5, 4 and 6 and an area of 4,
                // this gives the row for 4. If no row qualifies, Code and Price stay unset.
                DataRow priceRow = CommunalTabledics[tableKey].electricTable.Electric_Wire_Table
                    .AsEnumerable().OrderBy(row => double.Parse(row[2].ToString()))
                    .FirstOrDefault(row => Convert.ToDouble(row[2]) >= area);
                if (priceRow != null)
                {
                    item.Code = priceRow["Code"] == null ? "" : priceRow["Code"].ToString();
                    item.Price = priceRow["Price"] == null ? "" : priceRow["Price"].ToString();
                }
                items.Add(item);
            }
            // cores is passed with each entry, so a four-core run adds its figures to the same
            // single-core item with a multiplier of four.
            item.AddCalc(sourceName, laying, groupName, itemName, cores, count, null);
        }

        /// <summary>
        /// Records a copper, aluminium or branch cable in summary list 2. Unlike wires, the whole
        /// cable becomes one item named by its full specification, and not one item per conductor
        /// size.
        /// </summary>
        private static void AddCable(string sourceName, Regex specRegex, Regex numberRegex, string itemName, int count, string groupName, string loopName, string cableType, string remark, string spare, string laying, Dictionary<int, List<ElectSumType>> summary, string tableKey)
        {
            if (string.IsNullOrEmpty(loopName))
            {
                NoticeBox.ShowBox("当前数据回路名称为空");
            }
            else
            {
                // Created lazily, like list 1, and shared by all three cable kinds. Items are told
                // apart by name together with cableType.
                if (!summary.ContainsKey(2))
                {
                    summary.Add(2, new List<ElectSumType>());
                }
                int loopScale = Helper.GetLoopScale(ref loopName);
                int specIndex = 0;
                string specification = CutLoopSpecification(loopName, ref specIndex);
                if (string.IsNullOrEmpty(specification))
                {
                    throw new Exception("当前规格截取有误");
                }
                PBFunc.OutSpeficif(numberRegex, specification, out int firstCores, out double firstArea, out int secondCores, out double secondArea);
                AddSlotting(sourceName, itemName, count, groupName, laying, summary);
                AddConduit(sourceName, itemName, count, groupName, remark, laying, summary, tableKey);
                // The name is the prefix, a dash and the specification. The Replace collapses the
                // double dash produced when the prefix already ends with one, so "YJV-" and "4x35"
                // become "YJV-4x35" and not "YJV--4x35".
                string newName = loopName.IndexOf("只计配管") > -1 ? (loopName.Substring(0, specIndex).ToString() + "-" + specification).Replace("--", "-") + " 只计配管(此线缆工程量无效，请删除)" : (loopName.Substring(0, specIndex).ToString() + "-" + specification).Replace("--", "-");
                // Gives a core label such as "4+1芯" for firstCores 4 and secondCores 1. When
                // secondCores is 0, "4+0芯" becomes "4芯".
                string newSpecific = (firstCores.ToString() + "+" + secondCores + "芯").Replace("+0", "");
                // The total core count, for example 5 for a 4+1 cable, is stored on the item as
                // text.
                string totalCores = (firstCores + secondCores).ToString();
                ElectSumType item = summary[2].FirstOrDefault(existing => existing.Name == newName && existing.Type == cableType);
                if (item == null)
                {
                    item = new ElectSumType(newName, cableType, totalCores, newSpecific, firstArea.ToString());
                    DataRow priceRow = null;
                    // The price lookup uses column 1 of the table for the given kind and the first
                    // area only, with the same smallest-qualifying-row rule as AddWireItem. Any other
                    // cableType leaves priceRow null and the item without a code or price.
                    if (cableType == "铜芯电缆")
                    {
                        priceRow = CommunalTabledics[tableKey].electricTable.Copper_Cable_Table
                            .AsEnumerable().OrderBy(row => double.Parse(row[1].ToString()))
                            .FirstOrDefault(row => Convert.ToDouble(row[1]) >= firstArea);
                    }
                    else if (cableType == "铝芯电缆")
                    {
                        priceRow = CommunalTabledics[tableKey].electricTable.Aluminium_Cable_Table
                            .AsEnumerable().OrderBy(row => double.Parse(row[1].ToString()))
                            .FirstOrDefault(row => Convert.ToDouble(row[1]) >= firstArea);
                    }
                    else if (cableType == "预分支主干电缆")
                    {
                        priceRow = CommunalTabledics[tableKey].electricTable.Branch_Cable_Table
                            .AsEnumerable().OrderBy(row => double.Parse(row[1].ToString()))
                            .FirstOrDefault(row => Convert.ToDouble(row[1]) >= firstArea);
                    }
                    if (priceRow != null)
                    {
                        item.Code = priceRow["Code"] == null ? "" : priceRow["Code"].ToString();
                        item.Price = priceRow["Price"] == null ? "" : priceRow["Price"].ToString();
                    }
                    summary[2].Add(item);
                }
                // Each cable entry counts as one run, so the multiplier passed to AddCalc is 1,
                // where wires pass the core count.
                item.AddCalc(sourceName, laying, groupName, itemName, 1, count, null);
            }
        }

        /// <summary>
        /// Records a mineral insulated cable in summary list 3. The CableType settings CalcByOre,
        /// CalcByOre_VH and Cable decide whether the cable is split by conductor size and whether
        /// vertical and horizontal runs are separated. Each item is then passed to AddMineralCableItem.
        /// </summary>
        private static void AddMineralCable(string sourceName, Regex specRegex, Regex numberRegex, string itemName, int count, string groupName, string loopName, string cableType, string remark, string spare, string laying, Dictionary<int, List<ElectSumType>> summary, string tableKey)
        {
            if (string.IsNullOrEmpty(loopName))
            {
                NoticeBox.ShowBox("当前数据回路名称为空");
            }
            else
            {
                // Created lazily, like the other lists.
                if (!summary.ContainsKey(3))
                {
                    summary.Add(3, new List<ElectSumType>());
                }
                int loopScale = Helper.GetLoopScale(ref loopName);
                int specIndex = 0;
                string specification = CutLoopSpecification(loopName, ref specIndex);
                if (string.IsNullOrEmpty(specification))
                {
                    throw new Exception("当前规格截取有误");
                }
                PBFunc.OutSpeficif(numberRegex, specification, out int firstCores, out double firstArea, out int secondCores, out double secondArea);
                AddSlotting(sourceName, itemName, count, groupName, laying, summary);
                AddConduit(sourceName, itemName, count, groupName, remark, laying, summary, tableKey);
                // With CalcByOre "否" the cable is recorded by conductor size. Vertical and
                // horizontal runs are told apart only when CalcByOre_VH is "是"; otherwise the
                // whole laying is recorded as horizontal. The settings are compared as exact
                // strings.
                if (CableType.CalcByOre == "否")
                {
                    // Built the same way as in AddCable, with the prefix, a dash and the
                    // specification, the double dash collapsed and the pipe-only suffix added
                    // when the name contains the marker.
                    string newName = loopName.IndexOf("只计配管") > -1 ? (loopName.Substring(0, specIndex).ToString() + "-" + specification).Replace("--", "-") + " 只计配管(此线缆工程量无效，请删除)" : (loopName.Substring(0, specIndex).ToString() + "-" + specification).Replace("--", "-");
                    // CableType.Cable is parsed on every call and must hold a number, or
                    // double.Parse throws.
                    double threshold = double.Parse(CableType.Cable);
                    // With CalcByOre_VH "是" and the vertical marker, CutValue splits the laying.
                    // parts[0] goes to "矿物垂直" and parts[1] to "矿物水平".
                    if (CableType.CalcByOre_VH == "是" && laying.IndexOf("[矿物垂直]") > -1)
                    {
                        string[] parts = PBFunc.CutValue(laying, "[矿物垂直]");
                        if (parts != null)
                        {
                            // If either conductor size reaches the threshold, each size is
                            // recorded on its own with its own core count and the flag true.
                            // For example, with a threshold of 10, a spec of 3x16+1x10 gives
                            // separate calls for 16 with 3 cores and 10 with 1 core.
                            if (firstArea >= threshold || secondArea >= threshold)
                            {
                                AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物垂直", specification, firstArea, firstCores, parts[0], true, summary[3], tableKey, "");
                                AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物垂直", specification, secondArea, secondCores, parts[0], true, summary[3], tableKey, "");
                                AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物水平", specification, firstArea, firstCores, parts[1], true, summary[3], tableKey, "");
                                AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物水平", specification, secondArea, secondCores, parts[1], true, summary[3], tableKey, "");
                            }
                            else
                            {
                                // Below the threshold the cable is recorded once, under the
                                // first area with the combined core count, the flag false and
                                // the original loopName passed on to AddMineralCableItem.
                                AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物垂直", specification, firstArea, firstCores + secondCores, parts[0], false, summary[3], tableKey, loopName);
                                AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物水平", specification, firstArea, firstCores + secondCores, parts[1], false, summary[3], tableKey, loopName);
                            }
                        }
                        else
                        {
                            NoticeBox.ShowBox("当前数据截取有误");
                        }
                    }
                    else
                    {
                        // Otherwise the whole laying goes to "矿物水平", with the same threshold
                        // rule for splitting by size.
                        if (firstArea >= threshold || secondArea >= threshold)
                        {
                            AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物水平", specification, firstArea, firstCores, laying, true, summary[3], tableKey, "");
                            AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物水平", specification, secondArea, secondCores, laying, true, summary[3], tableKey, "");
                        }
                        else
                        {
                            AddMineralCableItem(sourceName, itemName, count, groupName, newName, "矿物水平", specification, firstArea, firstCores + secondCores, laying, false, summary[3], tableKey, loopName);
                        }
                    }
                }
                else
                {
                    string newName = loopName.Substring(0, specIndex).Trim(new char[] { ' ', '-' }) + "-" + specification;
                    string newSpecific = (firstCores.ToString() + "+" + secondCores + "芯").Replace("+0", "");
                    string totalCores = (firstCores + secondCores).ToString();
                    ElectSumType item = summary[3].FirstOrDefault(existing => existing.Name == newName && existing.Type == cableType);
                    // Otherwise the cable is recorded whole, as AddCable records a copper cable,
                    // with the code and price of the smallest mineral cable row that reaches the
                    // first area.
                    if (item == null)
                    {
                        item = new ElectSumType(newName, cableType, totalCores, newSpecific, firstArea.ToString());
                        DataRow priceRow = CommunalTabledics[tableKey].electricTable.Mineral_Insulated_Cable_Table
                            .AsEnumerable().OrderBy(row => double.Parse(row[1].ToString()))
                            .FirstOrDefault(row => double.Parse(row[1].ToString()) >= firstArea);
                        if (priceRow != null)
                        {
                            item.Code = priceRow["Code"] == null ? "" : priceRow["Code"].ToString();
                            item.Price = priceRow["Price"] == null ? "" : priceRow["Price"].ToString();
                        }
                        summary[3].Add(item);
                    }
                    item.AddCalc(sourceName, laying, groupName, itemName, 1, count, null);
                }
            }
        }
    }
}
