namespace Obneza.Common
{
    /// <summary>
    /// The business module a department belongs to (Departments.BusinessType).
    /// </summary>
    public enum EnumDepartmentBusinessType
    {
        MealDepartments
    }
}
