// Plays the program's (007's) side of Transfer for a demonstration of the add-in in the AutoCAD
// stand-in host: publishes a Transfer at ipc://TestChannel/RemoteObject.rem as 007's IPCServer.Load
// does and stages the input of RegistEvent (colours and display settings), GetCount (name,
// material, unit, place), MeasureWaterLength (the label) and SplitLayer (the floor), each after the
// previous command's reply, printing every reply (GetSelectLayer's needs no input). Ends on Enter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

class Program
{
    static void Main(string[] args)
    {
        var provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
        ChannelServices.RegisterChannel(new IpcServerChannel(new Hashtable { ["portName"] = "TestChannel" }, provider), false);
        var t = new Transfer.Transfer();
        RemotingServices.Marshal(t, "RemoteObject.rem");
        var c = new Transfer.ColorAttr();
        var grey = new Transfer.DefineColor(new[] { 128, 128, 128 });
        c.lineColor = new Transfer.DefineColor(new[] { 255, 0, 0 }); c.areaColor = grey; c.cblockColor = new Transfer.DefineColor(new[] { 0, 0, 255 });
        c.dblockColor = grey; c.textColor = grey; c.opontColor = grey; c.xpontColor = grey; c.wpontColor = grey; c.gapColor = grey; c.pipeColor = grey;
        var d = new Transfer.DFAttr(); d.SetAttr(1000, 30, 0.2, 20, 1, 1, 0, true, true);
        var floor = new Transfer.DescribeData(new Transfer.DfAttr("CCZA楼层专用图层", new[] { 0, 255, 0 }, 1000), null) { Obj_Other = new List<string> { "1F", "1", "3.0", "0" }, XDataName = "CCZA楼层数据" };
        object[] inputs = { new object[] { c, d }, new object[] { "喷头", "Q235", "个", "一层" }, "喷淋管", floor };
        int next = 0;
        t.SetInteropData(inputs[next++]);
        t.Replied += (key, o) =>
        {
            Console.WriteLine("reply: " + Show(o));
            if (next < inputs.Length) t.SetInteropData(inputs[next++]);
        };
        Console.WriteLine("Transfer published at ipc://TestChannel/RemoteObject.rem");
        Console.ReadLine();
    }

    static string Show(object o)
    {
        if (o is CADLocation.InteropLayer l) return "InteropLayer{" + l.Name + ", handle " + l.Handle + ", count " + l.Count + ", " + l.DocName + "}";
        if (o is CADLocation.DBResult r) return "DBResult{" + r.DocumentName + ", length " + r.Result + ", handles " + string.Join(",", r.Handles) + ", " + r.state + "}";
        if (o is IEnumerable e && !(o is string)) return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
        return o == null ? "null" : o.ToString();
    }
}
