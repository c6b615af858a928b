namespace Obneza.Common
{
    /// <summary>
    /// What a maintenance dialog is opened for.
    /// </summary>
    public enum EnumOpenFormFlag
    {
        查询,
        新增,
        修改,
        删除
    }
}
