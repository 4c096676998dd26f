namespace CADLocation
{
    ///<summary>
    ///30度补偿
    ///</summary>
    [System.Serializable]
    public class DefineBool
    {
        ///<summary>
        ///标记
        ///</summary>
        public bool Flag
        { get; set; }
        ///<summary>
        ///状态
        ///</summary>
        public int State
        { get; set; }
    }
}
