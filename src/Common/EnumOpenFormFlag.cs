namespace Obneza.Generic
{
    /// <summary>
    /// What a dialog was opened for.
    /// </summary>
    public enum EnumOpenFormFlag
    {
        新增,
        修改,
        删除,
        查询
    }
}
