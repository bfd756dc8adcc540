namespace BrateLix.Scene.Common
{
    /// <summary>
    /// 场景对象标识：对象类型 + 类型内的编号
    /// </summary>
    public struct ObjectGuid
    {
        public int Type;
        public int Id;
    }
}
