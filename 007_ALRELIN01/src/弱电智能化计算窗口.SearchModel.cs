/*
 * Nested model that stores a search object and a list of string IDs behind property accessors,
 * plus two single-argument delegate types.
 */
namespace ALRELIN._0._1
{
  using CADLocation;
  using System.Collections.Generic;
  using System.Windows.Forms;

  public partial class 弱电智能化计算窗口 : Form, IMessageFilter
  {
    private partial class SearchObjctTexturetypeModel
    {
      public SearchObject SearchObjct
      {
        get { return this._Search; }
        set { this._Search = value; }
      }

      /// <summary>
      /// Write-only: this property only assigns the list and offers no way to read it back.
      /// </summary>
      public List<string> WeakCurrentBasicIDs
      {
        set { this._Namelist = value; }
      }
    }

    private delegate void GetLoopNameDelegate(object obj);

    private delegate void SetDetectedValueDelegate(object obj);
  }
}
