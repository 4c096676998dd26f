/*
 * Checks the calculator and the data layer without opening any window. It calls the static
 * Calculator.GetCalc, the BLL singletons under BllInstance, a few DAL methods on new SummaryDal
 * objects, and SqliteHelper.Instance. Every data test starts with Open, because
 * SqliteHelper.Instance is one shared object whose data source path decides which file all later
 * BLL and DAL calls read and write. Without it, those calls would work on whatever file the last
 * test selected. Each test then saves rows, edits or deletes some, reads them back and compares
 * tuples of the stored fields, so a field lost in a round trip shows up as a tuple mismatch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using ALRELIN._0._1;
using Xunit;

namespace Enterprise.Tests.ALRELIN01
{
    /// <summary>
    /// The rules the jobs rest on, through the program's own classes in the test's domain: the take-off formulas,
    /// the DAL/BLL round trips on a new project file, and the data source's table checks and bulk insert.
    /// </summary>
    public class RulesTests
    {
        /// <summary>Points the shared data source at a new project file copied from the template.</summary>
        static string Open()
        {
            // Each test gets its own file here, so rows saved by one test are not in the file
            // another test opens.
            string file = ProgramFixture.NewProjectFile();
            SqliteHelper.Instance.SetDataSourcePath(file);
            // The path is returned so the data-source test can build a second file in the same
            // directory.
            return file;
        }

        /// <summary>
        /// Each case gives a formula, whether GetCalc should succeed, and the text it should
        /// return. Bracketed remarks are dropped before evaluation, so ([1AL→WL1]3.5+2*1.2)*2[倍]
        /// becomes (3.5+2.4)*2 = 11.8. Precedence holds: 1+2*3-4/2 is 1+6-2 = 5. Results are plain
        /// decimal text, never in exponent form, so 0.3-0.1-0.2 must read 0 and 1/100000 must read
        /// 0.00001. On any failure the input text itself comes back.
        /// </summary>
        [Theory]
        [InlineData("1+2*3-4/2", true, "5")]                                  // precedence
        [InlineData("-(3+4)*+3", true, "-21")]                                // brackets and signs
        [InlineData("([1AL→WL1]3.5+2*1.2)*2[倍]", true, "11.8")]              // [remarks] dropped; 15 significant digits
        [InlineData("[走配管部分]([配管水平]12+[垂直引上]1.5)", true, "13.5")]   // the text SetDetectedResult builds
        [InlineData("200*PI/1000*(3)", true, "1.88495559215388")]             // PI, as Frm_ConfigCalc writes it
        [InlineData("0.3-0.1-0.2", true, "0")]                                // a rounding residue is no exponent …
        [InlineData("1/100000", true, "0.00001")]                             // … nor a small value: sums read results back
        [InlineData("2*(3+", false, "2*(3+")]                                 // syntax error: ok false, the text back
        [InlineData("[埋地水平14+6", false, "[埋地水平14+6")]                   // remark left open
        [InlineData("2×3", false, "2×3")]                                     // text left over
        [InlineData("1/(2-2)", false, "1/(2-2)")]                             // division by zero
        public void GetCalc_evaluates_take_off_formulas(string formula, bool ok, string value)
        {
            // result starts as the opposite of the expected flag, so the second assertion passes
            // only if GetCalc writes the ref argument in every case.
            bool result = !ok;
            Assert.Equal(value, Calculator.Calculator.GetCalc(formula, ref result));
            Assert.Equal(ok, result);
        }

        /// <summary>
        /// Saving a water row returns whether anything was written. New rows are numbered by
        /// position in save order, an unchanged row writes nothing, a changed formula updates in
        /// place, and a blank formula deletes the row.
        /// </summary>
        [Fact]
        public void Water_rows_are_numbered_updated_when_changed_deleted_when_blank_and_read_back()
        {
            Open();
            // 给水系统 has to be a system of the template file, or First throws.
            var system = BllInstance.Systembll.GetSet().First(s => s.name == "给水系统");
            // The project's Multiple "2+1" is read back as it is on the row, and GetDetailSet
            // wraps it in brackets.
            var project = new ProjectModel { ID = Guid.NewGuid().ToString(), name = "一层", SystemID = system.ID, Unit = "m", Multiple = "2+1" };
            BllInstance.Projectbll.Save(project, false);
            string texture = BllInstance.Texturebll.GetModel("给排水", "供水", "镀锌钢管(螺纹)").ID;   // shipped in the template
            // SaveSpecificationsID returns the ID the size is stored under. The two rows below
            // differ only in size, formula, position code, location and sign.
            string dn25 = BllInstance.Specificationsbll.SaveSpecificationsID(new SpecificationsModel { name = "DN25", TextureID = texture });
            string dn32 = BllInstance.Specificationsbll.SaveSpecificationsID(new SpecificationsModel { name = "DN32", TextureID = texture });
            var a = new WaterModel("一层", system.ID, texture, dn25, "g1", "埋地水平", "[埋地水平]14+6", null, "1.1.1.0", new byte[] { 1, 2, 3 }, Sign.分标段2);
            var b = new WaterModel("一层", system.ID, texture, dn32, "g1", "立管", "3.5", null, "1.1.2.0", null, Sign.分标段1);
            Assert.True(BllInstance.Waterbll.Save(a));
            Assert.True(BllInstance.Waterbll.Save(b));
            Assert.False(BllInstance.Waterbll.Save(a));   // unchanged: nothing written
            a.calc = "[埋地水平]14+8";
            // Only the formula changed, so this save updates a rather than adding a third row; the
            // read-back below has two rows.
            Assert.True(BllInstance.Waterbll.Save(a));

            // GetSet with a system ID and a project name returns that project's rows. They are
            // sorted by positionindex before comparing, so the order GetSet returns them in does
            // not matter.
            var saved = BllInstance.Waterbll.GetSet(system.ID, "一层").OrderBy(w => w.positionindex).ToList();
            // a was saved first and keeps position 1 after its update; b has position 2.
            // SpecificationsName is filled from the size's stored name, because the test never
            // sets it on the model.
            Assert.Equal(new[] { (a.ID, 1, "[埋地水平]14+8", "DN25"), (b.ID, 2, "3.5", "DN32") }, saved.Select(w => (w.ID, w.positionindex.Value, w.calc, w.SpecificationsName)));
            // The location bytes 1,2,3 come back unchanged. TextureName comes from the texture
            // row, and ProjectID and Multiple come from the project.
            Assert.Equal(("埋地水平", "镀锌钢管(螺纹)", project.ID, "2+1", Sign.分标段2, "1,2,3"), (saved[0].name, saved[0].TextureName, saved[0].ProjectID, saved[0].Multiple, saved[0].sign, string.Join(",", saved[0].location)));
            // GetDetailSet adds the system and project names to each row and gives the project
            // multiple as "(2+1)".
            var detail = BllInstance.Waterbll.GetDetailSet(system.ID, "一层");
            Assert.Equal(new[] { (a.ID, "给水系统", "一层", "镀锌钢管(螺纹)", "DN25", "[埋地水平]14+8", "(2+1)", Sign.分标段2), (b.ID, "给水系统", "一层", "镀锌钢管(螺纹)", "DN32", "3.5", "(2+1)", Sign.分标段1) },
                detail.Select(d => (d.ID, d.SystemName, d.ProjectName, d.TextureName, d.SpecificationsName, d.ExtCalc, d.multiple, d.sign)));

            // A formula of only a space counts as blank: the save returns true and removes b.
            b.calc = " ";
            Assert.True(BllInstance.Waterbll.Save(b));
            // The one-argument GetSet reads the whole system, so b is gone from every project of
            // it.
            Assert.Equal(new[] { a.ID }, BllInstance.Waterbll.GetSet(system.ID).Select(w => w.ID));
        }

        /// <summary>
        /// SaveBoxLoops writes a box's whole list of circuits, replacing what the box had. Save on
        /// a single model updates the box's row with the same OrderID, or adds one if there is
        /// none.
        /// </summary>
        [Fact]
        public void Electrical_circuits_of_a_box_are_replaced_saved_by_order_and_read_back()
        {
            Open();
            string box = Guid.NewGuid().ToString(), system = Guid.NewGuid().ToString();
            Func<string, string, ElectricalModel> circuit = (order, calc) => new ElectricalModel { loop = "WL" + order, specifications = "BV-3*2.5", endload = "照明", Multiple = "2", ExtName = "配线", ExtCalc = calc, OrderID = order, type = "照明配线", oprationType = "AutoMatic", sign = Sign.分标段2, lines = new byte[] { 7 } };
            BllInstance.Electricalbll.SaveBoxLoops(box, new List<ElectricalModel> { circuit("1", "[WL1]12.5+3"), circuit("2", "4") }, system);
            // After this second call the box still holds only orders 1 and 2, and order 2's
            // formula is 5.
            BllInstance.Electricalbll.SaveBoxLoops(box, new List<ElectricalModel> { circuit("1", "[WL1]12.5+3"), circuit("2", "5") }, system);   // the box's rows are replaced
            var edited = circuit("2", "[WL2]6");
            // Save finds the box through the model's ID, so the ID is set to the box's ID, not to
            // a row ID.
            edited.ID = box;
            Assert.True(BllInstance.Electricalbll.Save(edited));   // the box's row of that order is updated …
            // The same model with OrderID 3 finds no row of that order and adds a third one with
            // WL2 and [WL2]6.
            edited.OrderID = "3";
            Assert.True(BllInstance.Electricalbll.Save(edited));   // … or added

            var rows = BllInstance.Electricalbll.GetList(box).OrderBy(e => e.OrderID).ToList();
            Assert.Equal(new[] { ("1", "WL1", "[WL1]12.5+3"), ("2", "WL2", "[WL2]6"), ("3", "WL2", "[WL2]6") }, rows.Select(e => (e.OrderID, e.loop, e.ExtCalc)));
            // Every row keeps the box's ID as ProjectID and the single byte 7 in lines.
            Assert.All(rows, e => Assert.Equal((box, "BV-3*2.5", "照明", "2", "配线", "照明配线", Sign.分标段2, "7"), (e.ProjectID, e.specifications, e.endload, e.Multiple, e.ExtName, e.type, e.sign, string.Join(",", e.lines))));
            // Only the first row, written by SaveBoxLoops, is checked for the system ID, since the
            // models given to Save carry none.
            Assert.Equal(system, rows[0].SystemID);
            // GetSetByProjectIDs reads the same rows through the box's ID.
            Assert.Equal(rows.Select(e => e.ID), BllInstance.Electricalbll.GetSetByProjectIDs(box).OrderBy(e => e.OrderID).Select(e => e.ID));
        }

        /// <summary>
        /// UpdateSpecificationName renames a size only on rows whose basic row matches both the
        /// system and the texture. The RVS-2*1.5 row under elsewhere shares the texture but not the
        /// system, so it keeps its name.
        /// </summary>
        [Fact]
        public void Weak_current_specification_is_renamed_in_its_system_and_texture_only()
        {
            Open();
            string system = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString(), texture = Guid.NewGuid().ToString();
            var basic = new WeakCurrentBasicModel { ID = Guid.NewGuid().ToString(), systemid = system, TextureID = texture };
            var elsewhere = new WeakCurrentBasicModel { ID = Guid.NewGuid().ToString(), systemid = other, TextureID = texture };
            BllInstance.Weakcurrentbasicbll.Save(basic);
            BllInstance.Weakcurrentbasicbll.Save(elsewhere);
            Func<string, string, WeakCurrentModel> row = (basicid, spec) => new WeakCurrentModel { ID = Guid.NewGuid().ToString(), basicid = basicid, loop = "1", specifications = spec, ExtCalc = "12.5", oprationType = "AutoMatic", sign = Sign.分标段1 };
            // BulkCopy writes the three rows in one call, with IDs made by the test.
            BllInstance.Weakcurrentbll.BulkCopy(new List<WeakCurrentModel> { row(basic.ID, "RVS-2*1.5"), row(basic.ID, "RVV-4*1.0"), row(elsewhere.ID, "RVS-2*1.5") });

            // The call returns true when it renamed something. The RVV row under basic has another
            // size and is left as it was.
            Assert.True(BllInstance.Weakcurrentbll.UpdateSpecificationName(system, texture, "RVS-2*1.5", "RVS-2*2.5"));
            Assert.Equal(new[] { "RVS-2*2.5", "RVV-4*1.0" }, BllInstance.Weakcurrentbll.GetWeakCurrentSetBybasicID(basic.ID).Select(w => w.specifications).OrderBy(s => s));
            Assert.Equal(new[] { "RVS-2*1.5" }, BllInstance.Weakcurrentbll.GetWeakCurrentSetBybasicID(elsewhere.ID).Select(w => w.specifications));
        }

        [Fact]
        public void Weak_current_rows_of_a_system_move_to_another_texture_with_their_basic_rows()
        {
            Open();
            string system = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString(), texture = Guid.NewGuid().ToString(), moved = Guid.NewGuid().ToString();
            var basic = new WeakCurrentBasicModel { ID = Guid.NewGuid().ToString(), systemid = system, TextureID = texture };
            var elsewhere = new WeakCurrentBasicModel { ID = Guid.NewGuid().ToString(), systemid = other, TextureID = texture };
            BllInstance.Weakcurrentbasicbll.Save(basic);
            BllInstance.Weakcurrentbasicbll.Save(elsewhere);
            Func<string, WeakCurrentModel> row = basicid => new WeakCurrentModel { ID = Guid.NewGuid().ToString(), basicid = basicid, loop = "1", specifications = "RVS-2*1.5", ExtCalc = "12.5", oprationType = "Manual", sign = Sign.分标段1 };
            BllInstance.Weakcurrentbll.BulkCopy(new List<WeakCurrentModel> { row(basic.ID), row(elsewhere.ID) });

            // as 弱电智能化计算窗口's TransferTextureAction moves a material of a system
            BllInstance.Weakcurrentbasicbll.UpdateTexture(system, texture, moved);
            // The weak-current rows are moved after their basic rows, with the same system and
            // texture arguments. Only rows whose basic row is in system end up with moved.
            BllInstance.Weakcurrentbll.UpdateTexture(system, texture, moved);
            // Both sides are sorted by basic ID because GetSet has no set order.
            Assert.Equal(new[] { (basic.ID, moved), (elsewhere.ID, texture) }.OrderBy(r => r.Item1), BllInstance.Weakcurrentbll.GetSet().Select(w => (w.basicid, w.TextureID)).OrderBy(r => r.Item1));
        }

        /// <summary>
        /// A summary row keeps its calc parts, system IDs and data source IDs. UpdateSummary writes
        /// a changed name and price, and DeleteRenamedCorrespondences removes the rows that match a
        /// system ID and a name of its map.
        /// </summary>
        [Fact]
        public void Summary_rows_are_added_updated_deleted_by_system_and_name_and_read_back()
        {
            Open();
            Func<string, string, SummaryModel> row = (name, systems) =>
            {
                var m = new SummaryModel { ID = Guid.NewGuid().ToString(), orderid = "1", originalorderid = "1", originalname = name, summaryname = name, code = "031001001", systemtype = "给排水", datatype = "WaterModel", sign = Sign.分标段2 };
                // AddCalc takes formula parts. [一层]14+6 counts 20 once its remark is dropped, and
                // 3.5 brings it to 23.5, the engineeringquantity read back.
                m.AddCalc("[一层]14+6", "3.5");
                // The system IDs are given as one comma-separated string and read back in the same
                // form.
                m.AddSystemid(systems);
                m.AddDataSourceID("w1", "w2");
                return m;
            };
            SummaryModel pipe = row("镀锌钢管 DN25", "s1,s2"), riser = row("立管", "s1");
            BllInstance.Summarybll.AddSummary(pipe);
            BllInstance.Summarybll.AddSummary(riser);
            pipe.summaryname = "镀锌钢管 DN25 埋地";
            pipe.price = "12.5";
            BllInstance.Summarybll.UpdateSummary(pipe);
            // s1 with 立管 removes riser. s9 matches no row, so pipe, which is in s1 and s2, stays.
            BllInstance.Summarybll.DeleteRenamedCorrespondences(new Dictionary<string, List<string>> { { "s1", new List<string> { "立管" } }, { "s9", new List<string> { "镀锌钢管 DN25" } } });

            // Single fails unless pipe is the only row left.
            var read = Assert.Single(BllInstance.Summarybll.GetList());
            Assert.Equal((pipe.ID, "镀锌钢管 DN25 埋地", "031001001", "12.5", "23.5", "s1,s2", "w1,w2", (Sign?)Sign.分标段2, "WaterModel"),
                (read.ID, read.summaryname, read.code, read.price, read.engineeringquantity, read.systemids, read.datasourceids, read.sign, read.datatype));
        }

        /// <summary>
        /// Getthisorderidsandthatorderids returns a two-column table: each row's orderid as
        /// thisorderid and its reconciliationotherorderid as thatorderid, both as text.
        /// </summary>
        [Fact]
        public void Summary_rows_give_their_own_order_numbers_beside_the_other_units()
        {
            Open();
            BllInstance.Summarybll.AddSummary(new SummaryModel { ID = Guid.NewGuid().ToString(), orderid = "3", originalorderid = "3", summaryname = "镀锌钢管 DN25", reconciliationotherorderid = "5" });
            var read = new SummaryDal().Getthisorderidsandthatorderids();
            Assert.Equal(new[] { "thisorderid", "thatorderid" }, read.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "3", "5" }, Assert.Single(read.Rows.Cast<DataRow>()).ItemArray);
        }

        [Fact]
        public void Summary_order_numbers_from_a_given_one_on_are_shifted_by_number()
        {
            Open();
            // Orders 3 to 12 include 10 to 12, which sort before 4 when compared as text. The
            // expected shift of those rows shows the comparison is numeric.
            for (int order = 3; order <= 12; order++)
                BllInstance.Summarybll.AddSummary(new SummaryModel { ID = Guid.NewGuid().ToString(), orderid = order.ToString(), originalorderid = order.ToString(), summaryname = "管" + order });
            // Every order from 4 on moves up by one: 3 stays, and 4 to 12 become 5 to 13, which
            // Enumerable.Range(5, 9) lists.
            new SummaryDal().UpdateOrderID("4");
            var read = BllInstance.Summarybll.GetList().OrderBy(m => int.Parse(m.originalorderid)).ToList();
            Assert.Equal(new[] { "3" }.Concat(Enumerable.Range(5, 9).Select(n => n.ToString())), read.Select(m => m.originalorderid));
            // orderid and originalorderid are shifted together.
            Assert.Equal(read.Select(m => m.originalorderid), read.Select(m => m.orderid));
        }

        /// <summary>
        /// DeleteSystem removes the rows whose system list holds the ID as a whole entry, not as
        /// part of another entry.
        /// </summary>
        [Fact]
        public void Summary_rows_of_a_system_are_deleted_by_whole_system_ids()
        {
            Open();
            foreach (var systems in new[] { "12", "3,12,5", "120", "1,2", "312" })
            {
                var m = new SummaryModel { ID = Guid.NewGuid().ToString(), summaryname = systems };
                m.AddSystemid(systems);
                BllInstance.Summarybll.AddSummary(m);
            }
            // "12" and "3,12,5" hold 12 and are deleted. "120" and "312" only contain the digits,
            // and in "1,2" the comma splits them apart.
            Assert.True(new SummaryDal().DeleteSystem("12"));
            // Ordinal order puts "1,2" before "120" because the comma sorts below the digit 2.
            Assert.Equal(new[] { "1,2", "120", "312" }, BllInstance.Summarybll.GetList().Select(m => m.systemids).OrderBy(s => s, StringComparer.Ordinal));
        }

        /// <summary>
        /// SqlBulkCopy runs a list of statements as one unit, so a failure in any of them leaves
        /// none of its rows. IsExists, GetAllTables and GetColumns read whichever file the data
        /// source currently points at.
        /// </summary>
        [Fact]
        public void Data_source_checks_tables_and_columns_and_bulk_inserts_all_or_nothing()
        {
            string file = Open();
            var helper = SqliteHelper.Instance;
            var water = BllInstance.Waterbll;   // its table is created in each file the data source opens
            // The statements bind their parameters in another letter case than they spell them, as the DALs do.
            Func<string, string, SqliteHelper.SqlAndParameter> insert = (id, name) =>
                new SqliteHelper.SqlAndParameter("insert into tb_Test values(@ID,@Name)", new List<SQLiteParameter> { new SQLiteParameter("@id", id), new SQLiteParameter("@NAME", name) });
            // One call can mix a create table with inserts into the new table.
            helper.SqlBulkCopy(new List<SqliteHelper.SqlAndParameter> { new SqliteHelper.SqlAndParameter("create table tb_Test(ID INTEGER primary key autoincrement,Name varchar(20))"), insert("1", "a"), insert("2", "b") });
            // The second statement fails on a missing table. The insert of 3 before it must be
            // undone, which the read below checks by finding only a and b.
            Assert.Throws<SQLiteException>(() => helper.SqlBulkCopy(new List<SqliteHelper.SqlAndParameter> { insert("3", "c"), new SqliteHelper.SqlAndParameter("insert into tb_None values(1)") }));
            Assert.Equal("a,b", string.Join(",", helper.GetSet("select Name from tb_Test order by ID").Tables[0].AsEnumerable().Select(r => r[0])));

            Assert.True(helper.IsExists("tb_Test"));
            Assert.True(helper.IsExists(SqliteHelper.enum_TableName.tb_Water));
            Assert.False(helper.IsExists("tb_None"));
            var tables = helper.GetAllTables();
            Assert.Contains("tb_Test", tables);
            Assert.Contains("tb_System", tables);
            Assert.DoesNotContain(tables, t => t.StartsWith("sqlite_"));   // the autoincrement's sqlite_sequence
            // GetColumns numbers the columns from 0 in cid and gives each declared type as written
            // in the create table.
            Assert.Equal(new[] { "0 ID INTEGER", "1 Name varchar(20)" }, helper.GetColumns("tb_Test").AsEnumerable().Select(r => r["cid"] + " " + r["name"] + " " + r["type"]));

            // Another file: the checks follow the data source, and the DALs create their tables in it.
            helper.SetDataSourcePath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), "empty.ccza"));
            // tb_Test was created in the first file only, so false here shows the check reads the
            // new path.
            Assert.False(helper.IsExists("tb_Test"));
            // The enum overload finds tb_Water in the new file as well.
            Assert.True(helper.IsExists(SqliteHelper.enum_TableName.tb_Water));
        }
    }
}
